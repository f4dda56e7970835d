/*
 * Gives each tracked user and project two shapes: a Model kept in the local queue and a Dto whose
 * JsonProperty names set the field names on the wire. GetDtoFromModel copies the scalar fields
 * across; nested collections become new empty string lists and are not converted. DeviceDto serves
 * both as the nested device entry of a ProjectModel and as its own wire shape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace JaldeMex.Omega.Services.Tracking.Models
{
    #region User

    public class UserDto
    {
        [JsonProperty("_id")]
        public string UserGuid { get; set; }

        [JsonProperty("accountId")]
        public string UserAccountId { get; set; }

        [JsonProperty("country")]
        public string UserCountry { get; set; }

        [JsonProperty("software")]
        public string Software { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// Typed as strings, whereas UserModel holds ProjectModel objects.
        /// </summary>
        [JsonProperty("projects")]
        public List<string> UserProjects { get; set; }
    }

    public class UserModel
    {
        public string UserGuid { get; set; }
        public string UserAccountId { get; set; }
        public string UserCountry { get; set; }
        public string Software { get; set; }
        public string Version { get; set; }
        public List<ProjectModel> UserProjects { get; set; }

        /// <summary>
        /// Copies the five scalar fields; UserProjects on the result is always a new empty list,
        /// whatever the model holds.
        /// </summary>
        public UserDto GetDtoFromModel()
        {
            UserDto userToSend = new UserDto
            {
                Version = this.Version,
                UserGuid = this.UserGuid,
                Software = this.Software,
                UserAccountId = this.UserAccountId,
                UserCountry = this.UserCountry,
                UserProjects = new List<string>()
            };

            return userToSend;
        }
    }

    #endregion

    #region Project and Devices
    public class ProjectDto
    {
        [JsonProperty("_id")]
        public string ProjectGuid { get; set; }

        [JsonProperty("segment")]
        public string ProjectType { get; set; }

        [JsonProperty("country")]
        public string ProjectCountry { get; set; }

        [JsonProperty("countryCatalog")]
        public string ProjectCountryCatalog { get; set; }

        [JsonProperty("status")]
        public string ProjectStatus { get; set; }

        /// <summary>
        /// DefaultValue does not set the property on its own; Json.NET consults it only under a
        /// DefaultValueHandling setting, so a new ProjectDto still has a null ProjectName.
        /// </summary>
        [DefaultValue("No name project")]
        [JsonProperty("projectName")]
        public string ProjectName { get; set; }

        [JsonProperty("finalClientCity")]
        public string FinalClientCity { get; set; }

        /// <summary>
        /// A value type, so an unset surface or floor count serializes as 0, not null.
        /// </summary>
        [JsonProperty("surface")]
        public double ProjectSurface { get; set; }

        [JsonProperty("numberFloors")]
        public int NumberFloors { get; set; }

        [JsonProperty("devices")]
        public List<string> ProjectDevices { get; set; }
    }

    public class ProjectModel
    {
        public string ProjectGuid { get; set; }
        public string ProjectType { get; set; }
        public string ProjectCountry { get; set; }
        public string ProjectCountryCatalog { get; set; }
        public string ProjectStatus { get; set; }
        public string ProjectName { get; set; }
        public string FinalClientCity { get; set; }
        public double ProjectSurface { get; set; }
        public int NumberFloors { get; set; }

        /// <summary>
        /// StoredActionTypes in LocalTrackingService lists DeviceDto and List&lt;DeviceDto&gt;, so
        /// project payloads that carry devices pass its load check.
        /// </summary>
        public List<DeviceDto> ProjectDevices { get; set; }

        /// <summary>
        /// Copies every scalar field; ProjectDevices on the result is a new empty list, so the
        /// model's device entries are not carried over.
        /// </summary>
        public ProjectDto GetDtoFromModel()
        {
            ProjectDto projectDto = new ProjectDto
            {
                ProjectGuid = this.ProjectGuid,
                ProjectType = this.ProjectType,
                ProjectStatus = this.ProjectStatus,
                ProjectCountryCatalog = this.ProjectCountryCatalog,
                ProjectName = this.ProjectName,
                NumberFloors = this.NumberFloors,
                FinalClientCity = this.FinalClientCity,
                ProjectCountry = this.ProjectCountry,
                ProjectSurface = this.ProjectSurface,
                ProjectDevices = new List<string>()
            };

            return projectDto;
        }

    }

    #region DeviceObject
    public class DeviceDto
    {
        [JsonProperty("reference")]
        public string DeviceReference { get; set; }

        [JsonProperty("manufacturer")]
        public string DeviceManufacturer { get; set; }

        [JsonProperty("status")]
        public string DeviceStatus { get; set; }
    }
    #endregion

    #endregion
}
