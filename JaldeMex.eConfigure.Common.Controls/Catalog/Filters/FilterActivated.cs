namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Represents the filter that was really activated, i.e: actually filtered the catalog.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FilterActivated<T>
    {
        /// <summary>
        /// Added by FilterCatalog only when a filter actually narrowed the catalog. Label is the
        /// selected item's label.
        /// </summary>
        public CatalogFilter<T> Filter { get; set; }
        public string Label { get; set; }
    }
}
