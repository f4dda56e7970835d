using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JaldeMex.Omega.Services.AppSettings
{
    /// <summary>
    /// Languages the application can be shown in
    /// </summary>
    public enum LanguageLocalization
    {
        English,
        German,
        French,
        Italian,
        Spanish,
        Portuguese,
        Danish,
        Swedish,
        Norwegian,
        Finnish,
        Polish,
        Russian,
        Turkish
    }

    /// <summary>
    /// Names ("Français (French)") and culture ids ("fr-FR") of the application languages
    /// </summary>
    public static class LanguageHelper
    {
        private const string DefaultId = "en-US";

        private static readonly Dictionary<LanguageLocalization, KeyValuePair<string, string>> languages = new Dictionary<LanguageLocalization, KeyValuePair<string, string>>
        {
            { LanguageLocalization.English, new KeyValuePair<string, string>("en-US", "English (English)") },
            { LanguageLocalization.German, new KeyValuePair<string, string>("de-DE", "Deutsch (German)") },
            { LanguageLocalization.French, new KeyValuePair<string, string>("fr-FR", "Français (French)") },
            { LanguageLocalization.Italian, new KeyValuePair<string, string>("it-IT", "Italiano (Italian)") },
            { LanguageLocalization.Spanish, new KeyValuePair<string, string>("es-ES", "Español (Spanish)") },
            { LanguageLocalization.Portuguese, new KeyValuePair<string, string>("pt-PT", "Português (Portuguese)") },
            { LanguageLocalization.Danish, new KeyValuePair<string, string>("da-DK", "Dansk (Danish)") },
            { LanguageLocalization.Swedish, new KeyValuePair<string, string>("sv-SE", "Svenska (Swedish)") },
            { LanguageLocalization.Norwegian, new KeyValuePair<string, string>("nb-NO", "Norsk (Norwegian)") },
            { LanguageLocalization.Finnish, new KeyValuePair<string, string>("fi-FI", "Suomi (Finnish)") },
            { LanguageLocalization.Polish, new KeyValuePair<string, string>("pl-PL", "Polski (Polish)") },
            { LanguageLocalization.Russian, new KeyValuePair<string, string>("ru-RU", "Русский (Russian)") },
            { LanguageLocalization.Turkish, new KeyValuePair<string, string>("tr-TR", "Türkçe (Turkish)") }
        };

        /// <summary>
        /// Names of the languages, by language
        /// </summary>
        /// <returns></returns>
        public static Dictionary<LanguageLocalization, string> GetLanguageNames()
        {
            return languages.ToDictionary(l => l.Key, l => l.Value.Value);
        }

        /// <summary>
        /// Name of the language of a culture id ("fr-FR"), English when the application has not this language
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetLanguageNameFromString(string id)
        {
            return languages.Values.FirstOrDefault(l => l.Key == id).Value ?? GetLanguageNameFromString(DefaultId);
        }

        /// <summary>
        /// Name of the language of a culture, English when the application has not this language
        /// </summary>
        /// <param name="culture"></param>
        /// <returns></returns>
        public static string GetLanguageName(CultureInfo culture)
        {
            var language = languages.Values.FirstOrDefault(l => l.Key.StartsWith(culture.TwoLetterISOLanguageName + "-"));
            return language.Value ?? GetLanguageNameFromString(DefaultId);
        }

        /// <summary>
        /// Culture id of a language name, English when unknown
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetIdFromLanguageName(string name)
        {
            return languages.Values.FirstOrDefault(l => l.Value == name).Key ?? DefaultId;
        }
    }
}
