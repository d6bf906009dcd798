/*
 * Fills in one message token for an appointment. The token names a public Appointment method,
 * which is found by reflection and called with the language and send method, and its result
 * becomes the text. Any error is logged when a logger is given and leaves an empty string.
 */
using GodsEye.Classes.Enumerations;
using GodsEye.Classes;
using GodsEye.Models;
using System;
using System.Reflection;

namespace GodsEye.Classes.Communication
{
    internal class AppointmentToken : CommunicationToken
    {
        public AppointmentToken(string name, string description, string methodName, CommunicationTokenEnum tokenType) : base(name, description, methodName, CommunicationTokenTypeSpecialCase.None, tokenType) { }

        public override string GetValue(CommunicationEntity entity, ErrorLogger logger, Language language, SendMethod sendMethod)
        {
            string value = string.Empty;
            // These arguments are passed by position, so the named method must take exactly a
            // Language and then a SendMethod. Any other signature makes Invoke throw, and the
            // token resolves to empty.
            object[] args = { language, sendMethod };
            try
            {
                // This is an exact type match, so a subclass of Appointment, or a null entity,
                // ends in the catch block.
                if (entity.GetType() == typeof(Appointment))
                {
                    Appointment appointment = (Appointment)entity;
                }
                else
                {
                    throw new Exception(ERROR_INVALID_ENTITY);
                }

                MethodInfo method = typeof(Appointment).GetMethod(MethodName);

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
