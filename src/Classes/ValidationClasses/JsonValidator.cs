using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NJsonSchema;
using NJsonSchema.Validation;
using GodsEye.Classes;

namespace GodsEye.Classes.ValidationClasses
{
    public class JsonValidator
    {
        #region Public Methods

        /// <summary>
        /// Validates a json string against the schema generated from the given Type
        /// </summary>
        /// <param name="json">
        /// Json string to be validated
        /// </param>
        /// <param name="properType">
        /// The type whose schema the json is validated against
        /// </param>
        /// <returns>
        /// Boolean indicating if the json json string is valid. It is the responsibility of the caller to make sense of this bool. 
        /// Also, it is assumed that the caller has performed a null check on the json string.
        /// </returns>
        public static bool IsValidJSON(string json, Type properType, ErrorLogger logger)
        {
            bool isValid = false;
            string errors = string.Empty;
            try
            {
                // The schema is generated from the type again on every call.
                JsonSchema scheme = JsonSchema.FromType(properType);
                string schema = scheme.ToJson();
                // Malformed JSON makes Validate throw. It lands in the catch below, which logs a
                // Warning and returns false.
                var validationErrors = scheme.Validate(json);
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    List<string> errorList = new List<string>();
                    // Wrapper errors are flattened so that only the text of leaf errors is
                    // reported.
                    foreach (var error in validationErrors)
                    {
                        // we recursion this object depending on its discriminator type
                        GetAllErrors(error, logger, ref errorList);
                    }

                    foreach (var item in errorList)
                    {
                        // Each leaf error is followed by ",\n", and all of them are logged as a
                        // single Warning. The caller only receives the bool.
                        errors += item + ",\n";
                    }

                    logger.Log(null, errors, LogSeverity.Warning);
                }
                else
                {
                    isValid = true;
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex, null, LogSeverity.Warning);
            }

            return isValid;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Walks child schema and multi type validation errors recursively and collects the text of every other error.
        /// See https://github.com/RicoSuter/NJsonSchema/wiki/JSON-Schema-Validation#object-validation
        /// </summary>
        private static void GetAllErrors(ValidationError validationError, ErrorLogger logger, ref List<string> errorsList)
        {
            try
            {
                // Child-schema and multi-type errors only wrap nested errors, so they are walked
                // instead of being added themselves.
                if (validationError is ChildSchemaValidationError csvError)
                {
                    if (csvError.Errors != null && csvError.Errors.Count > 0)
                    {
                        foreach (var verr in csvError.Errors.Values)
                        {
                            foreach (var error in verr)
                            {
                                GetAllErrors(error,logger, ref errorsList);
                            }
                        }
                    }
                }
                else if (validationError is MultiTypeValidationError mtsError)
                {
                    if (mtsError.Errors != null && mtsError.Errors.Count > 0)
                    {
                        foreach (var verr in mtsError.Errors.Values)
                        {
                            foreach (var error in verr)
                            {
                                GetAllErrors(error, logger, ref errorsList);
                            }
                        }
                    }
                }
                else
                {
                    errorsList.Add(validationError.ToString());
                }
            }
            catch (Exception ex)
            {
                // An exception abandons the rest of this error's children. The caller's loop still
                // continues with the next sibling.
                logger.Log(ex, null, LogSeverity.Warning);
            }
        }

        #endregion
    }
}
