/*
 * Wraps Amazon S3 for two jobs: issuing a pre-signed URL for one object and deleting one object.
 * Each public method looks up the access key and secret in configuration using the names passed
 * in. It then builds a client for the Canada Central region, passes it to a private helper and
 * disposes it when done. S3 errors are written to the console and become a null URL or a false
 * result rather than being thrown.
 */
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.Extensions.Configuration;
using System;
using HttpVerb = Amazon.S3.HttpVerb;

namespace GodsEye.Services.AWS
{
    public class S3Service
    {
        private IConfiguration _config;
        public S3Service(IConfiguration config)
        {
            _config = config;
        }

        /// <summary>
        /// awsKey and awsSecret are configuration key names, not the credentials themselves. The
        /// IConfiguration indexer returns null for a name that is missing.
        /// </summary>
        public string GetPreSignedUrl(string bucketName, string objectKey, string awsKey, string awsSecret, 
            HttpVerb httpVerb = HttpVerb.PUT)
        {
            string urlString = null;

            try
            {
                // The URL lifetime is in minutes and the helper adds it to UtcNow. For example, a
                // URL made at 10:00 UTC expires at 10:15 UTC.
                double duration = 15; //15 minute

                using IAmazonS3 client = new AmazonS3Client(_config[awsKey], _config[awsSecret], Amazon.RegionEndpoint.CACentral1);

                // The URL is a finished string, so it stays usable after the client is disposed at
                // the end of this method.
                urlString = GeneratePreSignedURL(client, bucketName, objectKey, duration, httpVerb);
            }
            catch (AmazonS3Exception amazonS3Exception)
            {
                Console.WriteLine(amazonS3Exception.Message);
            }

            return urlString;
        }

        /// <summary>
        /// Returns true only when the delete call completes without an AmazonS3Exception, and false
        /// when S3 reports an error.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DeleteFromS3Bucket(string bucketName, string objectKey, string awsKey, string awsSecret)
        {
            bool retval = false;

            try
            {
                using IAmazonS3 client = new AmazonS3Client(_config[awsKey], _config[awsSecret], Amazon.RegionEndpoint.CACentral1);

                retval = await DeleteObject(client, bucketName, objectKey);
            }
            catch (AmazonS3Exception amazonS3Exception)
            {
                Console.WriteLine(amazonS3Exception.Message);
            }

            return retval;
        }

        /// <summary>
        /// This helper catches every exception, so any failure while building or signing yields
        /// null and the outer catch never sees it.
        /// </summary>
        private string GeneratePreSignedURL(IAmazonS3 client, string bucketName, string objectKey, double duration, HttpVerb httpVerb)
        {
            string urlString = null;

            try
            {
                GetPreSignedUrlRequest request = new GetPreSignedUrlRequest
                {
                    BucketName = bucketName,
                    Key = objectKey,
                    Verb = httpVerb,
                    Expires = DateTime.UtcNow.AddMinutes(duration)
                };

                urlString = client.GetPreSignedURL(request);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return urlString;
        }

        private async System.Threading.Tasks.Task<bool> DeleteObject(IAmazonS3 client, string bucketName, string keyName)
        {
            bool retval = false;
            try
            {
                DeleteObjectRequest request = new DeleteObjectRequest
                {
                    BucketName = bucketName,
                    Key = keyName
                };

                Console.WriteLine("Deleting object: " + keyName);
                // The call is awaited before the success message and retval = true, so true is
                // reported only after S3 has answered.
                await client.DeleteObjectAsync(request);
                Console.WriteLine($"Object: {keyName} deleted from {bucketName}.");
                retval = true;
            }
            catch (AmazonS3Exception amazonS3Exception)
            {
                Console.WriteLine("Error encountered on server. Message:'" + amazonS3Exception.Message + "' when deleting an object.");
            }

            return retval;
        }
    }
}
