using System.Collections.Generic;

namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// Base of the library items: an identifier and its localized texts by language ("en-US", ...).
    /// </summary>
    public abstract class LibraryItem
    {
        public string Id { get; set; }

        public IDictionary<string, AbstractL10N> Localizations { get; set; } = new Dictionary<string, AbstractL10N>();
    }
}
