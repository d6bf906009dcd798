/*
 * Models a clinic branch for both JSON and the database. Newtonsoft attributes fix the camelCase
 * wire names, and data annotations choose the key and leave one list out of the table mapping.
 * Each address part has a plain and an Alt form. BranchAssignments holds the BranchAssignment
 * records whose BranchId matches this branch.
 */
using System;
using System.Collections.Generic;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    public class Branch
    {
        /// <summary>
        /// [Key] makes BranchId the key even though it is nullable, so a JSON body without branchId
        /// leaves it null.
        /// </summary>
        [JsonProperty("branchId")][Key] public Guid? BranchId { get; set; }
        [JsonProperty("clinicId")] public Guid? ClinicId { get; set; }
        /// <summary>
        /// null! only silences the nullable warning, so a payload with no name still leaves Name
        /// null at runtime.
        /// </summary>
        [JsonProperty("name")] public string Name { get; set; } = null!;
        [JsonProperty("address")] public string? Address { get; set; }
        [JsonProperty("addressAlt")] public string? AddressAlt { get; set; }
        [JsonProperty("city")] public string? City { get; set; }
        [JsonProperty("cityAlt")] public string? CityAlt { get; set; }
        [JsonProperty("provinceOrState")] public string? ProvinceOrState { get; set; }
        [JsonProperty("provinceOrStateAlt")] public string? ProvinceOrStateAlt { get; set; }
        [JsonProperty("country")] public string? Country { get; set; }
        [JsonProperty("countryAlt")] public string? CountryAlt { get; set; }
        [JsonProperty("postalOrZipCode")] public string? PostalOrZipCode { get; set; }
        [JsonProperty("postalOrZipCodeAlt")] public string? PostalOrZipCodeAlt { get; set; }
        [JsonProperty("imageUrl")] public string? ImageUrl { get; set; }
        [JsonProperty("notes")] public string? Notes { get; set; }
        [JsonProperty("isDeleted")] public bool IsDeleted { get; set; }
        [JsonProperty("dateCreated")] public DateTime? DateCreated { get; set; }
        [JsonProperty("dateLastModified")] public DateTime? DateLastModified { get; set; }
        /// <summary>
        /// NotMapped keeps FormsOfContact out of the database mapping, but it is still read and
        /// written as JSON.
        /// </summary>
        [JsonProperty("formsOfContact")][NotMapped] public List<FocBroker>? FormsOfContact { get; set; }

        #region Relational Properties

        [JsonProperty("branchAssignments")] public List<BranchAssignment>? BranchAssignments { get; set; }
        [JsonProperty("region")] public Region Region { get; set; }
        #endregion
    }
}
