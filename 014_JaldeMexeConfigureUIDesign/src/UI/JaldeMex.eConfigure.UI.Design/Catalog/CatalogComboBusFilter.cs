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

        public override IEnumerable<CatalogComboItem> InitFilterPossibleItems(IEnumerable<CatalogProductViewModel> catalog, Installation installation)
        {
            yield return new CatalogComboItem {Tag = "All", Label = Resources.Resources_Design.cmbAllBuses};
            yield return new CatalogComboItem {Tag = BusType.TP0.ToString(), Label = BusType.TP0.ToString()};
            yield return new CatalogComboItem {Tag = BusType.TP1.ToString(), Label = BusType.TP1.ToString()};
            yield return new CatalogComboItem {Tag = BusType.PL.ToString(), Label = BusType.PL.ToString()};
            yield return new CatalogComboItem { Tag = BusType.RF.ToString(), Label = BusType.RF.ToString() };
        }

        public override IEnumerable<CatalogProductViewModel> FilterCatalog(IEnumerable<CatalogProductViewModel> catalog,
                                                                               ObservableCollection<FilterActivated<CatalogProductViewModel>> activatedFiltersList)
        {                
            if (SelectedItem.Tag != "All")
            {
                catalog =
                    catalog.Where(
                        p => p.DeviceModel.BusType.ToString() == SelectedItem.Tag);
                activatedFiltersList.Add(new FilterActivated<CatalogProductViewModel>() {Filter = this, Label = SelectedItem.Label});
            }
            return catalog;
        }
    }
}
