using GodsEye.Models;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text.RegularExpressions;

namespace GodsEye.Classes.Communication
{
	/// <summary>
	/// Token type used to represent data that will be replaced with a certain value, useful for communications that all require the basic same information but must be tailored to each recipient/sender.
	/// <para>  Case 1: Sender is Patient, Recipient is Doctor - Doctor should see Patient's name on the notice.</para>
	/// <para>  Case 2: Sender is Therapist, Recipient is Patient - Patient should see Therapist's name on the notice.</para>
	/// </summary>
	public class CommunicationToken
	{
		#region Variables
		protected const string ERROR_GET_TOKEN_VALUE = "CommunicationToken - ERROR - Failed to get Token value.  The Method (by name) my not exist, or may be incorrect.";
		protected const string ERROR_INVALID_ENTITY = "CommunicationToken - ERROR - Failed to get Token value.  The provided Entity Type does not match the Token Type (e.g. An Appointment Entity is used by Appointment Tokens).";
		/// <summary>
		/// Unique Token ID.
		/// </summary>
		public Guid? TokenId { get; set; }
		/// <summary>
		/// Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.
		/// <para>Example: "BLANK_FIRSTNAME" could represent the Facilities' Name.</para>
		/// </summary>
		[StringLength(20)]
		[JsonProperty("name")]
		public string Name { get; set; } = string.Empty;
		/// <summary>
		/// Brief description of the purpose of this CommunicationToken
		/// </summary>
		[StringLength(50)]
		[JsonProperty("description")]
		public string Description { get; set; } = string.Empty;
		/// <summary>
		/// The name of the function to retrieve the value for this type of Token.  Method names can be found in <see cref="GodsEye.Models.CommunicationEntity"/>
		/// </summary>
		[StringLength(20)]
		[JsonProperty("MethodName")]
		public string MethodName { get; set; } = string.Empty;

        /// <summary>
        /// SpecialCaseTokenType is not set by the two constructors that take only tokenType, so it
        /// stays at None there.
        /// </summary>
        [JsonProperty("specialCaseTokenType")]
		public Enumerations.CommunicationTokenTypeSpecialCase SpecialCaseTokenType { get; set; }
        [JsonProperty("communicationTokenEnum")]
		public Enumerations.CommunicationTokenEnum CommunicationTokenEnum { get; set; }
		[JsonProperty("communicationTokenType")]
		public Enumerations.CommunicationTokenType? CommunicationTokenType { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new instance of an out of the box object.
		/// </summary>
		public CommunicationToken()
		{
		}
		/// <summary>
		/// Creates a new instance of a minimal version of the object.
		/// </summary>
		/// <param name="name">Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.
		/// <para>Example: "BLANK_FIRSTNAME" could represent the Facilities' Name.</para> </param>
		/// <param name="description">Brief description of the purpose of this CommunicationToken</param>
		/// <param name="methodName">The name of the function to retrieve the value for this type of Token.  Method names can be found in <see cref="GodsEye.Models.CommunicationEntity"/></param>
		/// <param name="tokenType">>Token type, so communications will know which tokens exist, and which types of objects they contain.  <see cref="GodsEye.Models.CommunicationEntity"/></param>
		public CommunicationToken(string name, string description, string methodName, Enumerations.CommunicationTokenEnum tokenType)
		{
			Name = name;
			Description = description;
			MethodName = methodName;
			// None makes IsSpecialCaseToken false for tokens built this way.
			SpecialCaseTokenType = Enumerations.CommunicationTokenTypeSpecialCase.None;
			CommunicationTokenEnum = tokenType;

		}

		/// <summary>
		/// Creates a new instance of a minimal version of the object.
		/// </summary>
		/// <param name="name">Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.
		/// <para>Example: "BLANK_FIRSTNAME" could represent the Facilities' Name.</para> </param>
		/// <param name="description">Brief description of the purpose of this CommunicationToken</param>
		/// <param name="methodName">The name of the function to retrieve the value for this type of Token.  Method names can be found in <see cref="GodsEye.Models.CommunicationEntity"/></param>
		/// <param name="tokenType">>Token type, so communications will know which tokens exist, and which types of objects they contain.  <see cref="GodsEye.Models.CommunicationEntity"/></param>
		/// <param name="commTokenType">Enum representing whether a token is Type SMS, Type Email, or Type Both.</param>
		public CommunicationToken(string name, string description, string methodName, Enumerations.CommunicationTokenEnum tokenType, Enumerations.CommunicationTokenType commTokenType)
		{
			Name = name;
			Description = description;
			MethodName = methodName;
			SpecialCaseTokenType = Enumerations.CommunicationTokenTypeSpecialCase.None;
			CommunicationTokenEnum = tokenType;
			// Only this constructor sets CommunicationTokenType. Tokens built with the other
			// constructors leave it null.
			CommunicationTokenType = commTokenType;

		}
		/// <summary>
		/// Creates a new instance of a minimal version of the object.
		/// </summary>
		/// <param name="name">Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.
		/// <para>Example: "BLANK_FIRSTNAME" could represent the Facilities' Name.</para> </param>
		/// <param name="description">Brief description of the purpose of this CommunicationToken</param>
		/// <param name="methodName">The name of the function to retrieve the value for this type of Token.  Method names can be found in <see cref="GodsEye.Models.CommunicationEntity"/></param>
		/// <param name="specialCaseTokenType">The CommunicationTokenTypeSpecialCase of this token, which will determine what to do with it later.</param>
		/// <param name="tokenType">>Token type, so communications will know which tokens exist, and which types of objects they contain.  <see cref="GodsEye.Models.CommunicationEntity"/></param>
		public CommunicationToken(string name, string description, string methodName, Enumerations.CommunicationTokenTypeSpecialCase specialCaseTokenType, Enumerations.CommunicationTokenEnum  tokenType)
		{
			Name = name;
			Description = description;
			MethodName = methodName;
			SpecialCaseTokenType = specialCaseTokenType;
			CommunicationTokenEnum = tokenType;

		}
		/// <summary>
		/// Creates a new instance of a minimal version of the object.
		/// </summary>
		/// <param name="tokenId">The unique ID for this Communication Token</param>
		/// <param name="name">Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.
		/// <para>Example: "BLANK_FIRSTNAME" could represent the Facilities' Name.</para> </param>
		/// <param name="description">Brief description of the purpose of this CommunicationToken</param>
		/// <param name="methodName">The name of the function to retrieve the value for this type of Token.  Method names can be found in <see cref="GodsEye.Models.CommunicationEntity"/></param>
		/// <param name="specialCaseTokenType">The CommunicationTokenTypeSpecialCase of this token, which will determine what to do with it later.</param>
		/// <param name="tokenType">>Token type, so communications will know which tokens exist, and which types of objects they contain.  <see cref="GodsEye.Models.CommunicationEntity"/></param>
		public CommunicationToken(Guid? tokenId, string name, string description, string methodName, Enumerations.CommunicationTokenTypeSpecialCase specialCaseTokenType, Enumerations.CommunicationTokenEnum tokenType)
		{
			TokenId = tokenId;
			Name = name;
			Description = description;
			MethodName = methodName;
			SpecialCaseTokenType = specialCaseTokenType;
			CommunicationTokenEnum = tokenType;
		}
		#endregion

		#region METHODS
		/// <summary>
		/// Returns true if the communcation token type specified for this communication token is a special case.
		/// </summary>
		/// <returns>true if special case, otherwise false</returns>
		public bool IsSpecialCaseToken()
		{
			return SpecialCaseTokenType != Enumerations.CommunicationTokenTypeSpecialCase.None;
		}
		/// <summary>
		/// Returns true if the communcation token type is a special cases assigned to a confrimation link token.
		/// </summary>
		/// <returns>true if a confirmation link token, otherwise false</returns>
		public bool IsConfirmationLinkToken()
		{
			return SpecialCaseTokenType == Enumerations.CommunicationTokenTypeSpecialCase.ConfirmationLink;
		}
		/// <summary>
		/// Returns the Name of this Communcation Toke with DELIMETERs ($$) wrapped around it.
		/// <para>"SPACE(S) are Removed".  A "TOKEN NAME"  becomes "$$TOKENNAME$$"</para>
		/// </summary>
		/// <returns>Token name with removed spaces, wrapped in DELIMETERs</returns>
		public string DelimitedName()
		{
			// Removes all whitespace, including tabs, but keeps underscores. For example, "FIRST
			// NAME" becomes "$$FIRSTNAME$$".
			return string.Format("{0}{1}{0}", "$$", Regex.Replace(Name, @"\s+", ""));
		}

		/// <summary>
		/// Returns the Name of this Communcation Toke without any whitespace.
		/// <para>"SPACE(S) are Removed".  A "TOKEN NAME"  becomes "TOKENNAME", useful for comparing tokens to crusor location in a MassMessage.</para>
		/// </summary>
		/// <returns>Token name with removed spaces</returns>
		public string NameWithoutWhiteSpace()
		{
			return Regex.Replace(Name, @"\s+", "");
		}

		/// <summary>
		/// Returns the Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.
		/// <para>Example: "BLANK_FIRSTNAME" could represent the Facilities' Name.</para>
		/// </summary>
		/// <returns>The Name of this CommunicationToken - Used to represent the data in the UI, as well as when it is typed by the user.</returns>
		public override string ToString()
		{
			return this.Name;
		}
		/// <summary>
		/// Retrieves the actual value stored in the token, obtained by reflection on the Entity object provided. 
		/// </summary>
		/// <param name="entity">Communication entity, which can be a Patient, Employee, Referral, Facility, Client Wrapper, or Appointment Request</param>
		/// <param name="logger">A Logger object, useful to capture exceptions that may occur when a CommunicationToken is looking for a method with the method name it is using as a spec.</param>
		/// <param name="language">The language of the communication to which this entity will be referenced.  Tokens whose Value must be translated will be Translated and the translated value will be returned</param>
		/// <returns>string value of the this Token</returns>
		public virtual string GetValue(CommunicationEntity entity, ErrorLogger logger, Enumerations.Language language, Enumerations.SendMethod sendMethod)
		{
			var retVal = string.Empty;
			MethodInfo method = null;
			try
			{
				if (!string.IsNullOrEmpty(MethodName))
				{
					// Looks up a public instance method by its exact, case-sensitive name. An
					// unknown name gives an empty string without logging anything.
					method = typeof(CommunicationEntity).GetMethod(MethodName);
					if (method != null)
					{
						// Invoked with no arguments, so a method that needs parameters throws and
						// is logged. A null entity throws too, and a null return becomes null
						// rather than empty.
						retVal = method.Invoke(entity, null)?.ToString();
					}
				}
			}
			catch (Exception e)
			{
				//log an exception if a logger is provided.
				if (logger != null)
				{
					logger.Log(e, ERROR_GET_TOKEN_VALUE, LogSeverity.Warning);
				}
			}
			return retVal;
		}
		#endregion
	}
}
