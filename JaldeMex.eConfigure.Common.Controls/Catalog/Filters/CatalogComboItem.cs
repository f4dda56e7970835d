namespace JaldeMex.Omega.Common.Controls.Catalog.Filters
{
    /// <summary>
    /// Represents an item to be added to the CatalogFilterCombo
    /// </summary>
    public class CatalogComboItem
    {
        /// <summary>
        /// Filters compare this Tag. "All" marks the no-filtering entry, and category entries carry
        /// the category Id.
        /// </summary>
        public string Tag { get; set; }
        public string Label { get; set; }

        public CatalogComboItem() { }

        public CatalogComboItem(string tag, string label)
        {
            this.Tag = tag;
            this.Label = label;
        }
    }
}
