/*
 * Writes a localized string into the en-US entry of a localization dictionary, and tidies text by
 * capitalizing its first character or flattening Windows line breaks.
 */
using Welsaria.Omega.Core.Library.Commons;
using System.Collections.Generic;

namespace Welsaria.Omega.Core.Library.Ets
{
    internal static class Utils
    {
        public static void SetL10N(IDictionary<string, AbstractL10N> locs, string item, string value)
        {
            const string EN = "en-US";
            AbstractL10N l10n;
            // The en-US entry is created on first use, and an existing key is overwritten.
            if (!locs.TryGetValue(EN, out l10n))
            {
                l10n = new SimpleL10N();
                locs.Add(EN, l10n);
            }
            l10n[item] = value;
        }

        public static string CapitalizeFirst(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;
            return input.Substring(0, 1).ToUpper() + input.Substring(1);
        }

        public static string ReplaceNewLine(this string input, string replacement = " ")
        {
            if (string.IsNullOrEmpty(input))
                return input;
            // The space-padded patterns go first so that " \r\n " collapses to one replacement: "a
            // \r\n b" becomes "a b", not "a   b". A lone "\n" is left as is.
            return input.Replace(" \r\n ", replacement)
                .Replace(" \r\n", replacement)
                .Replace("\r\n ", replacement)
                .Replace("\r\n", replacement);
        }
    }
}
