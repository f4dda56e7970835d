/*
 * Converts between the forms a catalog country takes: CountryCode enum values, two-letter id
 * strings such as "DE", Country display-name constants, and culture names such as "fr-CH". Each
 * conversion is a switch whose default is a catch-all (CountryCode.ALL, the id "ALL", or the name
 * AllCountries), so an unrecognised value falls back to the catch-all rather than throwing.
 * GetCatalogIdFromCountry chains the private name-to-code switch into GetId. ReloadCatalog turns
 * the current project's stored catalog id into a code with GetCatalogFromId, rebuilds the
 * libraries from the configured folders, and then passes that code to the country catalog reload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Welsaria.Omega.Core.Library.Catalog;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;

namespace JaldeMex.Omega.Services.AppSettings
{
    public class CatalogHelper
    {
        /// <summary>
        /// Catch-all country name, returned by the name-producing lookups for any culture or id
        /// they do not recognise, and used as the display value of CountryCode.ALL in
        /// GetCatalogCountries.
        /// </summary>
        public const string AllCountries = "-";

        /// <summary>
        /// Get the list of countries available in the catalog, sorted by name
        /// </summary>
        /// <returns></returns>
        public static Dictionary<CountryCode, string> GetCatalogCountries()
        {
            // Holds CountryCode.ALL plus 18 countries. CH and AU are mapped by the other lookups
            // but have no entry here.
            var list = new Dictionary<CountryCode, string>()
            {
                {CountryCode.ALL, AllCountries },
                {CountryCode.DE, Country.Germany},
                {CountryCode.AT, Country.Austria},
                {CountryCode.FR, Country.France},
                {CountryCode.IT, Country.Italy},
                {CountryCode.DK, Country.Denmark},
                {CountryCode.SE, Country.Sweden},
                {CountryCode.NO, Country.Norway},
                {CountryCode.TR, Country.Turkey},
                {CountryCode.PL, Country.Poland},
                {CountryCode.FI, Country.Finland},
                {CountryCode.RU, Country.Russia},
                {CountryCode.PT, Country.Portugal},
                {CountryCode.ES, Country.Spain},
                {CountryCode.CL, Country.Chile},
                {CountryCode.BE, Country.Belgium},
                {CountryCode.MX, Country.Mexico},
                {CountryCode.CO, Country.Columbia},
                {CountryCode.BR, Country.Brazil}
            };

            // Sorts by display name using the default string comparison. Where the "-" entry for
            // ALL lands depends on the Country constant values.
            var result = list.OrderBy(pair => pair.Value);
            // The keys come from a dictionary, so they are unique and ToDictionary cannot hit a
            // duplicate. The pairs are inserted in sorted order.
            return result.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Get Country from Culture
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetCountryFromCulture(string language)
        {
            // The match is exact and case-sensitive, so "de-de" or a bare "de" falls to the
            // default. A null language also reaches the default rather than throwing.
            switch (language)
            {
                case "de-DE":
                    return Country.Germany;
                case "de-AT":
                    return Country.Austria;
                // All three Swiss cultures share one country. Finland (fi-FI, sv-FI) and Belgium
                // (nl-BE, fr-BE) are handled the same way below.
                case "fr-CH":
                case "de-CH":
                case "it-CH":
                    return Country.Switzerland;
                case "fr-FR":
                    return Country.France;
                case "it-IT":
                    return Country.Italy;
                case "da-DK":
                    return Country.Denmark;
                case "sv-SE":
                    return Country.Sweden;
                case "nb-NO":
                    return Country.Norway;
                case "tr-TR":
                    return Country.Turkey;
                case "pl-PL":
                    return Country.Poland;
                case "fi-FI":
                // GetCatalogLocalizationFromCulture has no "sv-FI" case, so for that culture the
                // two methods disagree: Finland here, CountryCode.ALL there.
                case "sv-FI":
                    return Country.Finland;
                case "ru-RU":
                    return Country.Russia;
                case "pt-PT":
                    return Country.Portugal;
                case "es-ES":
                    return Country.Spain;
                case "en-AU":
                    return Country.Australia;
                case "es-CL":
                    return Country.Chile;
                case "es-MX":
					return Country.Mexico;
				case "es-CO":
					return Country.Columbia;
				case "pt-BR":
					return Country.Brazil;
				case "nl-BE":
                case "fr-BE":
                    return Country.Belgium;                    
                default:
                    // Any culture not listed above, for example "en-US", gives "-".
                    return CatalogHelper.AllCountries;
            }
        }

        /// <summary>
        /// Reverse of GetCountryFromCatalogId, but it yields the enum value instead of the id
        /// string. The case labels must be compile-time constants, so the Country members are const
        /// strings. Any name not listed, including AllCountries, gives CountryCode.ALL.
        /// </summary>
        private static CountryCode GetIdFromCountry(string country)
        {
            switch (country)
            {
                case Country.Germany:
                    return CountryCode.DE;
                case Country.Austria:
                    return CountryCode.AT;
                case Country.Switzerland:
                    return CountryCode.CH;
                case Country.France:
                    return CountryCode.FR;
                case Country.Italy:
                    return CountryCode.IT;
                case Country.Denmark:
                    return CountryCode.DK;
                case Country.Sweden:
                    return CountryCode.SE;
                case Country.Norway:
                    return CountryCode.NO;
                case Country.Turkey:
                    return CountryCode.TR;
                case Country.Poland:
                    return CountryCode.PL;
                case Country.Finland:
                    return CountryCode.FI;
                case Country.Russia:
                    return CountryCode.RU;
                case Country.Portugal:
                    return CountryCode.PT;
                case Country.Spain:
                    return CountryCode.ES;
                case Country.Chile:
                    return CountryCode.CL;
                case Country.Belgium:
                    return CountryCode.BE;
                case Country.Australia:
                    return CountryCode.AU;
                case Country.Mexico:
                    return CountryCode.MX;
				case Country.Columbia:
					return CountryCode.CO;
				case Country.Brazil:
					return CountryCode.BR;
				default:
                    return CountryCode.ALL;
            }

        }

        /// <summary>
        /// Get Country from catalog id
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetCountryFromCatalogId(string language)
        {
            // Expects an upper-case two-letter id as produced by GetId, not a culture name. "ALL",
            // lower-case ids and null all fall to the default "-".
            switch (language)
            {
                case "DE":
                    return Country.Germany;
                case "AT":
                    return Country.Austria;
                case "CH":
                    return Country.Switzerland;
                case "FR":
                    return Country.France;
                case "IT":
                    return Country.Italy;
                case "DK":
                    return Country.Denmark;
                case "SE":
                    return Country.Sweden;
                case "NO":
                    return Country.Norway;
                case "TR":
                    return Country.Turkey;
                case "PL":
                    return Country.Poland;
                case "FI":
                    return Country.Finland;
                case "RU":
                    return Country.Russia;
                case "PT":
                    return Country.Portugal;
                case "ES":
                    return Country.Spain;
                case "CL":
                    return Country.Chile;
                case "BE":
                    return Country.Belgium;
                case "AU":
                    return Country.Australia;
                case "MX":
					return Country.Mexico;
				case "CO":
					return Country.Columbia;
				case "BR":
					return Country.Brazil;
				default:
                    return CatalogHelper.AllCountries;
            }
        }

        /// <summary>
        /// Inverse of GetId for every code GetId names: GetCatalogFromId(GetId(CountryCode.BE))
        /// gives CountryCode.BE. The id "ALL" and any unknown id both give CountryCode.ALL.
        /// </summary>
        public static CountryCode GetCatalogFromId(string id)
        {
            switch (id)
            {
                case "DE":
                    return CountryCode.DE;
                case "AT":
                    return CountryCode.AT;
                case "CH":
                    return CountryCode.CH;
                case "FR":
                    return CountryCode.FR;
                case "IT":
                    return CountryCode.IT;
                case "DK":
                    return CountryCode.DK;
                case "SE":
                    return CountryCode.SE;
                case "NO":
                    return CountryCode.NO;
                case "TR":
                    return CountryCode.TR;
                case "PL":
                    return CountryCode.PL;
                case "FI":
                    return CountryCode.FI;
                case "RU":
                    return CountryCode.RU;
                case "PT":
                    return CountryCode.PT;
                case "ES":
                    return CountryCode.ES;
                case "CL":
                    return CountryCode.CL;
                case "BE":
                    return CountryCode.BE;
                case "AU":
                    return CountryCode.AU;
                case "MX":
					return CountryCode.MX;
				case "CO":
					return CountryCode.CO;
				case "BR":
					return CountryCode.BR;
				default:
                    return CountryCode.ALL;
            }
        }

        /// <summary>
        /// Get catalog localization from culture parameter
        /// </summary>
        /// <param name="culture"></param>
        public static CountryCode GetCatalogLocalizationFromCulture(CultureInfo culture)
        {    
            // A null culture throws here because TextInfo is read unconditionally. Example: new
            // CultureInfo("fr-CH") has CultureName "fr-CH" and maps to CountryCode.CH.
            switch (culture.TextInfo.CultureName)
			{
				case "de-DE":
					return CountryCode.DE;
				case "de-AT":
					return CountryCode.AT;
				case "it-CH":
				case "de-CH":
				case "fr-CH":
					return CountryCode.CH;
				case "fr-FR":
					return CountryCode.FR;
				case "it-IT":
					return CountryCode.IT;
				case "da-DK":
					return CountryCode.DK;
				case "sv-SE":
					return CountryCode.SE;
				case "nb-NO":
				// Accepts the "no-NO" culture name as well as "nb-NO"; GetCountryFromCulture only
				// accepts "nb-NO".
				case "no-NO":
					return CountryCode.NO;
				case "tr-TR":
					return CountryCode.TR;
				case "pl-PL":
					return CountryCode.PL;
				case "fi-FI":
					return CountryCode.FI;
				case "ru-RU":
					return CountryCode.RU;
				case "pt-PT":
					return CountryCode.PT;
				case "es-ES":
					return CountryCode.ES;
				case "es-CL":
					return CountryCode.CL;
				case "en-AU":
					return CountryCode.AU;
				case "fr-BE":
				case "nl-BE":
					return CountryCode.BE;
				case "es-MX":
					return CountryCode.MX;
				case "es-CO":
					return CountryCode.CO;
				case "pt-BR":
					return CountryCode.BR;
				default:
					return CountryCode.ALL;
            }
        }

        /// <summary>
        /// Retrieve Id from Country Name
        /// </summary>
        /// <param name="country"></param>
        /// <returns></returns>
        public static string GetCatalogIdFromCountry(string country)
        {
            // Example: Country.Austria → CountryCode.AT → "AT". For AllCountries the chain gives
            // CountryCode.ALL and then "ALL", not "-", so passing that result to
            // GetCountryFromCatalogId gives back "-".
            return GetId(GetIdFromCountry(country));
        }

        /// <summary>
        /// Retrieve Id from Catalog
        /// </summary>
        /// <param name="catalog"></param>
        /// <returns></returns>
        public static string GetId(CountryCode catalog)
        {
            // Produces the id strings that GetCatalogFromId and GetCountryFromCatalogId accept. An
            // enum value outside the listed cases, for example one cast from an integer, gives
            // "ALL", the same id as CountryCode.ALL.
            switch (catalog)
            {
                case CountryCode.ALL:
                return "ALL";
                case CountryCode.DE:
                    return "DE";
                case CountryCode.AT:
                    return "AT";
                case CountryCode.CH:
                    return "CH";
                case CountryCode.FR:
                    return "FR";
                case CountryCode.IT:
                    return "IT";
                case CountryCode.DK:
                    return "DK";
                case CountryCode.SE:
                    return "SE";
                case CountryCode.NO:
                    return "NO";
                case CountryCode.TR:
                    return "TR";
                case CountryCode.PL:
                    return "PL";
                case CountryCode.FI:
                    return "FI";
                case CountryCode.RU:
                    return "RU";
                case CountryCode.PT:
                    return "PT";
                case CountryCode.ES:
                    return "ES";
                case CountryCode.CL:
                    return "CL";
                case CountryCode.BE:
                    return "BE";
                case CountryCode.AU:
                    return "AU";
                case CountryCode.MX:
					return "MX";
				case CountryCode.CO:
					return "CO";
				case CountryCode.BR:
					return "BR";
				default:
                    return "ALL";
            }
        }

        /// <summary>
        /// Reload catalog
        /// </summary>
        public static void ReloadCatalog()
        {
            //get current project country
            CountryCode localization = ProjectManagerService.CurrentProject == null ? CountryCode.ALL : GetCatalogFromId(ProjectManagerService.CurrentProject.Project.ProjectPreferences.Catalog);

            // The localization is computed first, from the open project or ALL when none is open.
            // The library is then cleared so the directory loads below start from an empty library
            // instead of adding to the previous catalog. Devices load before the global load
            // libraries, third-party data comes next, and the country catalog is reloaded last.
            LibraryManager.Clear();
            LibraryManager.LoadDirectory(ConfigSettings.ConfigSettings.DevicesCatalogFolderPath);
            LibraryManager.LoadGlobalLibraries(ConfigSettings.ConfigSettings.LoadsCatalogFolderPath);
            ThirdPartyCatalog.Initialize();
            // Receives the code derived from the project preference, so a project whose stored id
            // is unknown reloads with CountryCode.ALL.
            CountryCatalog.ReloadCatalogFromFile(localization);

        }
    }
}
