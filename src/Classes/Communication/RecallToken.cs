/*
 * Fills in one message token for a recall by calling, through reflection, the public Recall method
 * the token names and turning its result into text. Errors are logged when a logger exists and
 * give an empty string.
 */
using System;
using System.Reflection;
using GodsEye.Models;
using GodsEye.Classes.Enumerations;
using GodsEye.Classes;

namespace GodsEye.Classes.Communication
{
    internal class RecallToken : CommunicationToken
    {
        public RecallToken(string name, string description, string methodName, CommunicationTokenEnum tokenType) : base(name, description, methodName, CommunicationTokenTypeSpecialCase.None, tokenType) { }

        public override string GetValue(CommunicationEntity entity, ErrorLogger logger, Language language, SendMethod sendMethod)
        {
            string value = string.Empty;

            // Only the language is passed, so the named Recall method must take a single Language
            // parameter, whereas appointment tokens also pass the send method.
            object[] args = { language };

            try
            {
                if (entity.GetType() == typeof(Recall))
                {
                    Recall recall = (Recall)entity;
                }
                else
                {
                    throw new Exception(ERROR_INVALID_ENTITY);
                }

                // If no public method has this name, the value stays empty; an overloaded name
                // makes GetMethod throw, and that is logged.
                MethodInfo method = typeof(Recall).GetMethod(MethodName);

                if (method != null)
                {
                    //setting value to the output of the acquisition method, passing in various parameters including the CommunicationEntity
                    value = method.Invoke(entity, args)?.ToString();
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.Log(ex, ERROR_GET_TOKEN_VALUE);
                }
            }

            return value;
        }
    }
}
