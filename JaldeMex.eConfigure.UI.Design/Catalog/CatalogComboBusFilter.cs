/*
 * Offers a bus-type choice for the product catalog and narrows the catalog to products whose
 * device model has that bus type. Each choice's tag is the bus type's enum name, so it can be
 * compared directly with the device model's bus type as text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.UI.Design.Resources;

namespace JaldeMex.Omega.UI.Design.Catalog
{
    public class CatalogComboBusFilter : CatalogComboFilter<CatalogProductViewModel>
    {

        /// <summary>
        /// The catalog and installation are not read, so the same five choices appear whatever
        /// products are shown.
        /// </summary>
        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog, Installation installation)
        {
            yield return new CatalogComboItem {Tag = "All", Label = Resources.Resources_Design.cmbAllBuses};
            yield return new CatalogComboItem {Tag = BusType.TP.ToString(), Label = BusType.TP.ToString()};
            yield return new CatalogComboItem {Tag = BusType.TP1_POWER_SUPPLY.ToString(), Label = BusType.TP1_POWER_SUPPLY.ToString()};
            yield return new CatalogComboItem {Tag = BusType.IP.ToString(), Label = BusType.IP.ToString()};
            yield return new CatalogComboItem { Tag = BusType.RS485.ToString(), Label = BusType.RS485.ToString() };
        }

        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog,
                                                                               ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {                
            // Choosing "All" returns the catalog unchanged and adds no activated-filter entry.
            if (SelectedItem.Tag != "All")
            {
                // Where is deferred and the lambda reads SelectedItem on each call, so the
                // selection in effect when the result is enumerated decides the match.
                catalog =
                    catalog.Where(
                        p => p.DeviceModel.BusType.ToString() == SelectedItem.Tag);
                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel>() {Filter = this, Label = SelectedItem.Label});
            }
            return catalog;
        }
    }
}
