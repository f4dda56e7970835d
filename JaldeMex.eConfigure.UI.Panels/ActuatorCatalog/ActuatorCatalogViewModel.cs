/*
 * Supplies the actuator catalog with its product list and combo filters by overriding two hooks of
 * the shared catalog base view model.
 */
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.UI.Panels.Actuators;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Model.Contracts;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.ActuatorCatalog
{
    public class ActuatorCatalogViewModel : CatalogViewModel
    {
        #region Constructor

        public ActuatorCatalogViewModel(Installation installation)
            : base(installation)
        {
        }

        #endregion

        #region Behaviours

        /// <summary>
        /// Keeps only products from the DIN list without obsolete entries whose bus type is TP, and
        /// drops line couplers and IP couplers.
        /// </summary>
        public override void InitializeProducts()
        {
            CoreCatalogProducts = CountryCatalog.Instance.CatalogDINWithoutObsolete
                .Where(p => p.BusType == BusType.TP
                && !p.IsLineCoupler() && !p.IsIpCoupler());
                
        }

        /// <summary>
        /// Takes its combo filters ready-made from CatalogFilterHelper instead of building them
        /// here.
        /// </summary>
        protected override void InitializeFilters()
        {
            ComboFilters = CatalogFilterHelper.GetCatalogDeviceComboFilters();
        }

        #endregion

    }
}
