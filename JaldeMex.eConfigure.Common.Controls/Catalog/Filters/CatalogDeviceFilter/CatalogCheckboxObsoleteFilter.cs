using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Resources;

namespace JaldeMex.Omega.Common.Controls.Catalog.Filters.CatalogDeviceFilter
{
    public class CatalogCheckboxObsoleteFilter : CatalogCheckboxFilter<CatalogProductViewModel>
    {
        /// <summary>
        /// A checkBox filter to filter out deprecated products.
        /// </summary>
        private readonly String filterLabel = Resources_Controls.txtShowObsoleteProducts;

        /// <summary>
        /// Filters products.
        /// </summary>
        /// <param name="catalog">a given catalog</param>
        /// <param name="activatedFiltersList">a list of activated filters</param>
        /// <returns>a filtered catalog</returns>
        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog, ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {
            try
            {
                if (catalog != null)
                {
                    // When checked, nothing is removed; the filter is only listed as active.
                    if (IsChecked)
                    {
                        activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel> { Filter = this, Label = "Obsolete Products" });
                    }
                    else
                    {
                        // All is true for an empty reference list, so products with no references
                        // are removed along with fully deprecated ones. The Where is deferred, so
                        // the predicate runs when the caller enumerates, outside this try.
                        catalog = catalog.Where((p => !p.DeviceModel.References.All(r => r.IsDeprecated)));
                    }
                }

                // A null catalog is returned as null.
                return catalog;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region Label

        /// <summary>
        /// Gets the filter label.
        /// </summary>
        /// <returns>the filter label.</returns>
        public override string getFilterLabel()
        {
            return filterLabel;
        }

        #endregion
    }
}
