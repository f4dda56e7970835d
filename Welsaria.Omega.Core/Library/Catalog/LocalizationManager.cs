using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ConnectionCodes;
using Welsaria.Omega.Core.Library.ParameterTypes;
using Welsaria.Omega.Core.Library.Products;

namespace Welsaria.Omega.Core.Library.Catalog
{
    /// <summary>
    /// The language the library texts are given in.
    /// </summary>
    public class Locale
    {
        public const string Default = "en-US";

        public string Current { get; set; } = Default;
    }

    /// <summary>
    /// Gives the texts of the library items in the current language (else in English, else in any language given).
    /// </summary>
    public static class LocalizationManager
    {
        public static Locale Locale { get; } = new Locale();

        public static string Label(this LibraryItem item) => Text(item?.Localizations, "label");

        public static string Label(this ConnectionCode connectionCode) => Text(connectionCode?.Localizations, "label");

        public static string Label(this CatalogProduct product) => Label(product?.CatalogEntry) ?? Label(product?.Product);

        public static string ShortLabel(this Product product) => Text(product?.Localizations, "shortLabel") ?? Label(product?.CatalogEntries.FirstOrDefault());

        public static string ShortLabel(this CatalogProduct product) => ShortLabel(product?.Product);

        public static string BasicLabel(this LibraryItem item) => Text(item?.Localizations, "basicLabel");

        public static string Description(this LibraryItem item) => Text(item?.Localizations, "desc");

        public static string Description(this CatalogProduct product) => Description(product?.CatalogEntry) ?? Description(product?.Product);

        public static string Unit(this ParameterType type) => Text(type?.Localizations, "unit");

        public static string Color(this ProductReference reference) => Text(reference?.Localizations, "color");

        private static string Text(IDictionary<string, AbstractL10N> localizations, string key)
        {
            if (localizations == null)
                return null;
            foreach (var language in new[] { Locale.Current, Locale.Default })
            {
                if (language != null && localizations.TryGetValue(language, out AbstractL10N l10n) && l10n[key] != null)
                    return l10n[key];
            }
            return localizations.Values.Select(l => l[key]).FirstOrDefault(t => t != null);
        }
    }
}
