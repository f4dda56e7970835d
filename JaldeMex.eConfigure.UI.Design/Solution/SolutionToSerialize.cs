/*
 * Holds the data written to a solution file: identity, name and description, the category flags,
 * the device items, the creation date, the catalog localization, and the images as strings. The
 * parameterless constructor serves Json.NET, which then overwrites the fresh Id and the other
 * members from the file. The two constructors taking a SolutionInformationViewModel build a
 * solution from the information dialog. One mints a new Id and date, and the other keeps a given
 * Id for edits.
 */
using JaldeMex.Omega.UI.Design.Resources;
using JaldeMex.Omega.KNX;
using JaldeMex.Omega.Services.AppSettings;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using NLog;
using Welsaria.Omega.Core.Model;
using Newtonsoft.Json.Linq;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SolutionToSerialize
    {
        private string id;

        public string Id
        {
            get => this.id;
            set
            {
                if (value != this.id)
                {
                    this.id = value;
                }
            }
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsHeating { get; set; }

        public bool IsBlinds { get; set; }

        public bool IsCooling { get; set; }

        public bool IsShutters { get; set; }

        public bool IsVentilation { get; set; }

        public bool IsLighting { get; set; }

        public SProducts ItemsToSave { get; set; }

        public bool IsZallanexSolution { get; set; }

        public string Date { get; set; }

        [JsonProperty]
        public string CountryCatalogLocalization { get; private set; }

        /// <summary>
        /// The bitmap is not serialized. ImageForSerialization and IconForSerialization carry the
        /// images as strings instead, and the catalog view model turns them back into images.
        /// </summary>
        [JsonIgnore]
        public BitmapImage Image { get; set; }

        public string ImageForSerialization { get; set; }
        public string IconForSerialization { get; set; }


        public SolutionToSerialize()
        {
            this.Name = "";
            this.Description = "";
            // Format "N" gives 32 hex digits without hyphens. On deserialization, the Id setter
            // replaces this value with the stored one.
            this.id = System.Guid.NewGuid().ToString("N");
        }

        public SolutionToSerialize(SolutionInformationViewModel solutionInfoVm) {
            this.Name = solutionInfoVm.Name;
            this.Description = solutionInfoVm.Description;
            this.IsHeating = solutionInfoVm.IsHeating;
            this.IsBlinds = solutionInfoVm.IsBlinds;
            this.IsCooling = solutionInfoVm.IsCooling;
            this.IsShutters = solutionInfoVm.IsShutters;
            this.IsVentilation = solutionInfoVm.IsVentilation;
            this.IsLighting = solutionInfoVm.IsLighting;
            this.id = System.Guid.NewGuid().ToString("N");
            this.Image = solutionInfoVm.ThumbnailPreview;
            this.ImageForSerialization = solutionInfoVm.StringThumbnailForSerialization;
            this.IconForSerialization = solutionInfoVm.StringIconForSerialization;
            // Day/month/year with two-digit day and month, taken from the local clock.
            this.Date = DateTime.Now.ToString("dd/MM/yyyy");
            // Records the catalog localization in effect when the solution is created.
            this.CountryCatalogLocalization = CountryCatalog.Instance.CatalogLocalization.ToString();
        }

        public SolutionToSerialize(SolutionInformationViewModel solutionInfoVm, string id) {

            this.Name = solutionInfoVm.Name;
            this.Description = solutionInfoVm.Description;
            this.IsHeating = solutionInfoVm.IsHeating;
            this.IsBlinds = solutionInfoVm.IsBlinds;
            this.IsCooling = solutionInfoVm.IsCooling;
            this.IsShutters = solutionInfoVm.IsShutters;
            this.IsVentilation = solutionInfoVm.IsVentilation;
            this.IsLighting = solutionInfoVm.IsLighting;
            this.Image = solutionInfoVm.ThumbnailPreview;
            this.ImageForSerialization = solutionInfoVm.StringThumbnailForSerialization;
            this.IconForSerialization = solutionInfoVm.StringIconForSerialization;
            // Keeps the caller's Id so the edit command writes the updated solution under the same
            // identity; Date is not set by this constructor.
            this.id = id;
            this.CountryCatalogLocalization = CountryCatalog.Instance.CatalogLocalization.ToString();
        }
    }
}
