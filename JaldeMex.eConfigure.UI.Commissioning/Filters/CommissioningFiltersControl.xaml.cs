/*
 * Hosts the commissioning filter panel: the search box, combo and checkbox filter lists, the
 * activated-filter collection and the reset commands are exposed as dependency properties so the
 * hosting view can bind them. Searches typed in the box go straight to the data context, provided
 * it is a CommissioningViewModel, which receives the keyword together with the current
 * RightColumnCommissioned flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Catalog.Filters;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Commissioning.Filters
{
    /// <summary>
    /// Logique d'interaction pour CommissioningFiltersControl.xaml
    /// </summary>
    public partial class CommissioningFiltersControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// InitializeComponent must run first because it creates the SearchBox element from the
        /// XAML; subscribing before it would find no box to attach to.
        /// </summary>
        public CommissioningFiltersControl()
        {
            InitializeComponent();
            SearchBox.OnSearch += OnSearch;
        }

        /// <summary>
        /// Defaults to true, so the search box counts as visible unless a binding or setter turns
        /// it off.
        /// </summary>
        public static readonly DependencyProperty IsCommissioningSearchBoxVisibleProperty = DependencyProperty.Register(nameof(IsCommissioningSearchBoxVisible), typeof(bool), typeof(CommissioningFiltersControl), new PropertyMetadata(true));
        public bool IsCommissioningSearchBoxVisible
        {
            get { return (bool)GetValue(IsCommissioningSearchBoxVisibleProperty); }
            set { SetValue(IsCommissioningSearchBoxVisibleProperty, value); }
        }


        public static readonly DependencyProperty AreCommissioningFiltersVisibleProperty = DependencyProperty.Register(nameof(AreCommissioningFiltersVisible), typeof(bool), typeof(CommissioningFiltersControl), new PropertyMetadata(true));
        public bool AreCommissioningFiltersVisible
        {
            get { return (bool)GetValue(AreCommissioningFiltersVisibleProperty); }
            set { SetValue(AreCommissioningFiltersVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to true. Changing it triggers nothing by itself: its value is read only inside
        /// OnSearch, when it is copied to the view model.
        /// </summary>
        public static readonly DependencyProperty RightColumnCommissionedProperty = DependencyProperty.Register(nameof(RightColumnCommissioned), typeof(bool), typeof(CommissioningFiltersControl), new PropertyMetadata(true));
        public bool RightColumnCommissioned
        {
            get { return (bool)GetValue(RightColumnCommissionedProperty); }
            set { SetValue(RightColumnCommissionedProperty, value); }
        }

        /// <summary>
        /// The default list is created once, when the property is registered, and held by the
        /// metadata. Every control that never sets its own value shares that same instance, so
        /// adding to it in place affects all of them.
        /// </summary>
        public static readonly DependencyProperty CommissioningComboFiltersProperty = DependencyProperty.Register(nameof(CommissioningComboFilters), typeof(List<CatalogComboFilter<DeviceViewModel>>), typeof(CommissioningFiltersControl), new PropertyMetadata(new List<CatalogComboFilter<DeviceViewModel>>()));
        public List<CatalogComboFilter<DeviceViewModel>> CommissioningComboFilters
        {
            get { return (List<CatalogComboFilter<DeviceViewModel>>)GetValue(CommissioningComboFiltersProperty); }
            set { SetValue(CommissioningComboFiltersProperty, value); }
        }

        public static readonly DependencyProperty CommissioningCheckboxFiltersProperty = DependencyProperty.Register(nameof(CommissioningCheckboxFilters), typeof(List<CatalogCheckboxFilter<DeviceViewModel>>), typeof(CommissioningFiltersControl), new PropertyMetadata(new List<CatalogCheckboxFilter<DeviceViewModel>>()));
        public List<CatalogCheckboxFilter<DeviceViewModel>> CommissioningCheckboxFilters
        {
            get { return (List<CatalogCheckboxFilter<DeviceViewModel>>)GetValue(CommissioningCheckboxFiltersProperty); }
            set { SetValue(CommissioningCheckboxFiltersProperty, value); }
        }


        /// <summary>
        /// Like the filter lists, this default collection is a single instance shared by every
        /// control that leaves the property unset.
        /// </summary>
        public static readonly DependencyProperty CommissioningActivatedFiltersProperty = DependencyProperty.Register(nameof(CommissioningActivatedFilters), typeof(ObservableCollection<FilterActivated<DeviceViewModel>>), typeof(CommissioningFiltersControl), new PropertyMetadata(new ObservableCollection<FilterActivated<DeviceViewModel>>()));

        public ObservableCollection<FilterActivated<DeviceViewModel>> CommissioningActivatedFilters
        {
            get { return (ObservableCollection<FilterActivated<DeviceViewModel>>)GetValue(CommissioningActivatedFiltersProperty); }
            set { SetValue(CommissioningActivatedFiltersProperty, value); }
        }

        /// <summary>
        /// The default command object is created once at registration and shared by every instance
        /// until a binding replaces it.
        /// </summary>
        public static readonly DependencyProperty ResetFilterCommandProperty = DependencyProperty.Register(nameof(ResetFilterCommand), typeof(ICommand), typeof(CommissioningFiltersControl), new PropertyMetadata(new DelegateCommand()));
        public ICommand ResetFilterCommand
        {
            get { return (ICommand)GetValue(ResetFilterCommandProperty); }
            set { SetValue(ResetFilterCommandProperty, value); }
        }

        public static readonly DependencyProperty ResetFiltersCommandProperty = DependencyProperty.Register(nameof(ResetFiltersCommand), typeof(ICommand), typeof(CommissioningFiltersControl), new PropertyMetadata(new DelegateCommand()));
        public ICommand ResetFiltersCommand
        {
            get { return (ICommand)GetValue(ResetFiltersCommandProperty); }
            set { SetValue(ResetFiltersCommandProperty, value); }
        }

        /// <summary>
        /// Runs each time the search box raises OnSearch. It only writes to the view model and does
        /// not filter anything itself.
        /// </summary>
        private void OnSearch(object sender, RoutedEventArgs e)
        {
            // The direct cast throws InvalidCastException if the event arrives with any argument
            // type other than SearchEventArgs.
            var keyword = ((SearchEventArgs) e).Keyword;
            // A null keyword, or a data context of another type, makes the search a no-op. An
            // empty string is not null and is still passed on.
            if (this.DataContext is CommissioningViewModel model && keyword != null)
            {
                // The column flag is written before the keyword, so by the time SearchString
                // changes, the model already holds the current RightColumnCommissioned value.
                model.rightColumn = RightColumnCommissioned;
                model.SearchString = keyword;
            }
        }
    }
}
