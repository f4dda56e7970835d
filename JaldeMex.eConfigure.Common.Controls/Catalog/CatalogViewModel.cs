using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Common.Controls.Catalog
{
    /// <summary>
    /// Base view model of the catalogs: its products, the combo and checkbox filters and the search keyword.
    /// The derived class gives the products (<see cref="InitializeProducts"/>) and the filters (<see cref="InitializeFilters"/>).
    /// </summary>
    public abstract class CatalogViewModel : NotifyPropertyChangedBase
    {
        #region variable declarations
        private readonly Installation installation;
        private IEnumerable<CatalogProduct> coreCatalogProducts;
        private IEnumerable<Product> coreProducts;
        private ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> comboFilters;
        private ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>> checkboxFilters;
        private ObservableCollection<CatalogProductViewModel> products;
        private CatalogProductViewModel selectedCatalogItem;
        private string searchString;
        #endregion

        #region constructor
        /// <summary>
        /// Loads the products and the filters of the catalog, then filters it.
        /// </summary>
        /// <param name="installation">The installation the catalog is used for.</param>
        protected CatalogViewModel(Installation installation)
        {
            this.installation = installation;
            products = new ObservableCollection<CatalogProductViewModel>();
            AllProducts = new List<CatalogProductViewModel>();
            ActivatedFilters = new ObservableCollection<FilterActivated<CatalogProductViewModel>>();

            InitializeProducts();
            InitializeFilters();
            ApplyFilters();
        }
        #endregion

        #region properties
        /// <summary>
        /// Products shown (after filtering).
        /// </summary>
        public ObservableCollection<CatalogProductViewModel> Products
        {
            get { return products; }
        }

        /// <summary>
        /// Every product of the catalog (before filtering).
        /// </summary>
        public List<CatalogProductViewModel> AllProducts { get; set; }

        /// <summary>
        /// Devices of the library making the catalog: each becomes a product of the catalog.
        /// </summary>
        public IEnumerable<CatalogProduct> CoreCatalogProducts
        {
            get { return coreCatalogProducts; }
            set
            {
                coreCatalogProducts = value;
                SetProducts(value?.Select(p => new CatalogProductViewModel(p)));
            }
        }

        /// <summary>
        /// Loads (power products) of the library making the catalog: each becomes a product of the catalog.
        /// </summary>
        public IEnumerable<Product> CoreProducts
        {
            get { return coreProducts; }
            set
            {
                coreProducts = value;
                SetProducts(value?.Select(p => new CatalogProductViewModel(p)));
            }
        }

        /// <summary>
        /// Combo filters of the catalog; each change of their selection filters the catalog again.
        /// </summary>
        public ObservableCollection<CatalogComboFilter<CatalogProductViewModel>> ComboFilters
        {
            get { return comboFilters; }
            set
            {
                comboFilters = value;
                JoinFilters(value);
                OnPropertyChanged("ComboFilters");
            }
        }

        /// <summary>
        /// Checkbox filters of the catalog; each change filters the catalog again.
        /// </summary>
        public ObservableCollection<CatalogCheckboxFilter<CatalogProductViewModel>> CheckboxFilters
        {
            get { return checkboxFilters; }
            set
            {
                checkboxFilters = value;
                JoinFilters(value);
                OnPropertyChanged("CheckboxFilters");
            }
        }

        /// <summary>
        /// The filters that actually filtered the catalog.
        /// </summary>
        public ObservableCollection<FilterActivated<CatalogProductViewModel>> ActivatedFilters { get; }

        /// <summary>
        /// Keyword searched in the label, model and small label of the products.
        /// </summary>
        public string SearchString
        {
            get { return searchString; }
            set
            {
                searchString = value;
                OnPropertyChanged("SearchString");
                ApplyFilters();
            }
        }

        /// <summary>
        /// The product selected in the catalog.
        /// </summary>
        public CatalogProductViewModel SelectedCatalogItem
        {
            get { return selectedCatalogItem; }
            set { selectedCatalogItem = value; OnPropertyChanged("SelectedCatalogItem"); }
        }

        /// <summary>
        /// Resets every filter and the search keyword, then shows every product.
        /// </summary>
        public ICommand ResetFiltersCommand => resetFiltersCommand ?? (resetFiltersCommand = new DelegateCommand(ResetFilters));
        private ICommand resetFiltersCommand;

        private void ResetFilters()
        {
            foreach (var filter in AllFilters)
            {
                filter.ResetFilter();
            }
            searchString = null;
            OnPropertyChanged("SearchString");
            ApplyFilters();
        }
        #endregion

        #region abstract methods
        /// <summary>
        /// Fills the products of the catalog.
        /// </summary>
        public abstract void InitializeProducts();

        /// <summary>
        /// Sets the filters of the catalog.
        /// </summary>
        protected abstract void InitializeFilters();
        #endregion

        #region filtering
        /// <summary>
        /// Filters every product of the catalog through the combo filters, the checkbox filters and the search keyword.
        /// </summary>
        public void ApplyFilters()
        {
            ActivatedFilters.Clear();
            IEnumerable<CatalogProductViewModel> filtered = AllProducts;

            foreach (var filter in AllFilters)
            {
                filtered = filter.FilterCatalog(filtered, ActivatedFilters) ?? filtered;
            }

            if (!string.IsNullOrWhiteSpace(searchString))
            {
                string keyword = searchString.Trim();
                filtered = filtered.Where(p => Matches(p.Label, keyword) || Matches(p.Model, keyword) || Matches(p.SmallLabel, keyword));
            }

            ShowProducts(filtered.ToList());
        }

        /// <summary>
        /// The combo filters then the checkbox filters of the catalog.
        /// </summary>
        private IEnumerable<CatalogFilter<CatalogProductViewModel>> AllFilters =>
            (comboFilters ?? Enumerable.Empty<CatalogFilter<CatalogProductViewModel>>())
                .Concat(checkboxFilters ?? Enumerable.Empty<CatalogFilter<CatalogProductViewModel>>());

        private static bool Matches(string text, string keyword)
        {
            return text != null && text.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private void SetProducts(IEnumerable<CatalogProductViewModel> catalogProducts)
        {
            AllProducts = catalogProducts?.ToList() ?? new List<CatalogProductViewModel>();
            ShowProducts(AllProducts);
        }

        private void ShowProducts(IEnumerable<CatalogProductViewModel> shown)
        {
            products.Clear();
            foreach (var product in shown)
            {
                products.Add(product);
            }
        }

        private void JoinFilters(IEnumerable<CatalogFilter<CatalogProductViewModel>> filters)
        {
            if (filters == null)
            {
                return;
            }

            foreach (var filter in filters)
            {
                filter.InitFilter(AllProducts, installation);
                filter.PropertyChanged += Filter_PropertyChanged;
            }
        }

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem" || e.PropertyName == "IsChecked")
            {
                ApplyFilters();
            }
        }
        #endregion
    }
}
