/*
 * Hosts three catalog tabs, one each for devices, loads and virtual devices, all built for the
 * same installation.
 */
using System.Windows.Controls;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Design.Catalog
{
    public partial class CatalogView : UserControl
    {

        public CatalogView(Installation installation)
        {
            // The view models are set before InitializeComponent, so they already exist when the
            // markup is loaded.
            DeviceCatalog = new DeviceCatalogViewModel(installation);
            LoadCatalog = new LoadCatalogViewModel(installation);
            VirtualDeviceCatalog = new VirtualDeviceCatalogViewModel(installation);
            InitializeComponent();
            
        }

        public VirtualDeviceCatalogViewModel VirtualDeviceCatalog { get; }
        public DeviceCatalogViewModel DeviceCatalog { get; }
        public LoadCatalogViewModel LoadCatalog { get; }

        /// <summary>
        /// Runs each view model's reset command with a null parameter, clearing the filters on all
        /// three catalogs together.
        /// </summary>
        internal void ResetAllFilters()
        {
            DeviceCatalog.ResetFiltersCommand.Execute(null);
            LoadCatalog.ResetFiltersCommand.Execute(null);
            VirtualDeviceCatalog.ResetFiltersCommand.Execute(null);
        }

    }
}
