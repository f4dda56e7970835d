/*
 * Backs the parameter panel for one product, which is either a device or a load depending on
 * whether SelectedProduct.Load is set. The constructor builds an ActivationProcessor for that
 * model and fills AllProductParams with one device entry followed by one entry per visible channel
 * that has a function. It then picks a starting selection. The commands route UI changes to the
 * handlers in the other partial part. A handler on the product icon's PropertyChanged event
 * switches the selection back to the device entry, and UnsubscribeEvents removes it. Proc and
 * IsLoad are read by every fill and update call, so they must be set before AllProductParams is
 * filled.
 */
using NLog;
using Konami;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.KNX.Controls.OmegaProduct;
using JaldeMex.Omega.UI.Design.Common;
using JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview;
using JaldeMex.Omega.UI.Design.Controls.Services;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    public partial class ProductParametersViewModel : NotifyPropertyChangedBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public bool PreviewDeviceVisible
        {
            get { return previewDeviceVisible; }
            set
            {
                previewDeviceVisible = value; 
                OnPropertyChanged("PreviewDeviceVisible");
            }
        }

        private ProductViewModel selectedProduct;
        public ProductViewModel SelectedProduct
        {
            get { return selectedProduct; }
            set
            {
                selectedProduct = value;
                OnPropertyChanged("SelectedProduct");
            }
        }

        private FloorViewModel selectedFloor;
        public FloorViewModel SelectedFloor
        {
            get { return selectedFloor; }
            set
            {
                selectedFloor = value;
                OnPropertyChanged("SelectedFloor");
            }
        }
        private bool productDescription;

        private bool isLoad;
        public bool IsLoad
        {
            get { return isLoad; }
            set
            {
                // Notifies only when the value changes. The constructor sets the isLoad field
                // directly, so no notification is raised during construction.
                if (isLoad != value)
                {
                    isLoad = value;
                    OnPropertyChanged("IsLoad");
                }
            }
        }

        public bool ProductDescription
        {
            get { return productDescription; }
            set
            {
                if (productDescription != value)
                {
                    productDescription = value;
                    OnPropertyChanged("ProductDescription");
                }
            }
        }

        private ActivationProcessor proc;
        public ActivationProcessor Proc
        {
            get
            {
                return proc;
            }
            set
            {
                proc = value;
                OnPropertyChanged("Proc");
            }
        }

        private ChannelViewModel selectedChannel;
        public ChannelViewModel SelectedChannel
        {
            get { return selectedChannel; }
            set
            {
                selectedChannel = value;
                OnPropertyChanged("SelectedChannel");
            }
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to AllProductParams stay
        /// attached while the entries are cleared and refilled.
        /// </summary>
        private readonly ObservableCollection<ProductBasicParameters> allProductParams;
        public ObservableCollection<ProductBasicParameters> AllProductParams
        {
            get { return allProductParams; }
        }

        private ProductBasicParameters selectedBasicParameter;
        public ProductBasicParameters SelectedBasicParameter
        {
            get { return selectedBasicParameter; }
            set
            {
                selectedBasicParameter = value;
                OnPropertyChanged("SelectedBasicParameter");
            }
        }

        private bool previewDeviceVisible;
        /// <summary>
        /// A product id prefix used both to show the multitouch preview and to choose when a
        /// screen-name parameter renames a channel.
        /// </summary>
        private const string multitouchDeviceName = "MTN6215";

        #region Commands

        private ICommand paramSelectionChanged;
        public ICommand ParamSelectionChanged
        {
            get
            {
                // Each command is created the first time it is read and then reused.
                return paramSelectionChanged ??
                       (paramSelectionChanged = new DelegateCommand<ProductParameters>(ParamSelectionChangedExecute,
                                                                                       ParamSelectionChangedCanExecute));
            }
        }

        private ICommand presetSelectionChanged;
        public ICommand PresetSelectionChanged
        {
            get
            {
                return presetSelectionChanged ??
                       (presetSelectionChanged = new DelegateCommand<ComboItem>(PresetSelectionChangedExecute,
                                                                                PresetSelectionChangedCanExecute));
            }
        }
        private ICommand channelSelectionChanged;
        public ICommand ChannelSelectionChanged
        {
            get
            {
                return channelSelectionChanged ??
                       (channelSelectionChanged = new DelegateCommand<ChannelViewModel>(SelectedChannelChangedExecute,
                                                                                        SelectedChannelChangedCanExecute));
            }
        }

        private ICommand commissionExpress;
        public ICommand CommissionExpress
        {
            get
            {
                return commissionExpress ??
                       (commissionExpress = new DelegateCommand(CommissionExpressExecute));
            }
        }
        #endregion Commands

        private ICommand showPreview;
        public ICommand ShowPreview
        {
            get
            {
                return showPreview ?? (showPreview = new DelegateCommand(ShowPreviewExecute, ShowPreviewCanExecute));
            }
        }

        private bool ShowPreviewCanExecute()
        {
            return SelectedProduct != null;
        }

        private void ShowPreviewExecute()
        {
            var preview = new MultitouchPreview(SelectedProduct);
            var dlg = new ModalDialogWindow(Application.Current.MainWindow, preview, true, Resources_Design.multitouchModalTitle, DialogButtons.OK, DialogIcon.Information, "", "");
            dlg.ShowDialog(false);
        }

        public ProductParametersViewModel(ProductViewModel selectedProduct, FloorViewModel selectedFloor)
        {
            SelectedProduct = selectedProduct;
            SelectedFloor = selectedFloor;
            // A product counts as a load whenever Load is set. Every later choice between device
            // and load comes from this flag.
            isLoad = SelectedProduct.Load != null;

            ProductDescription = !isLoad && selectedProduct.Device.BusType != BusType.VIRTUAL;

            try
            {
                // If Device or CatalogProduct is null, .Value throws. The catch logs it and
                // previewDeviceVisible stays false.
                previewDeviceVisible = !isLoad && (SelectedProduct.Device?.CatalogProduct?.ProductId.StartsWith(multitouchDeviceName)).Value;
            }
            catch (Exception e)
            {
                logger.Error("could not show preview of multitouch" + e.ToString());
            }
            if (!isLoad)
            {
                // Proc wraps whichever model the panel edits. All parameter fills and updates are
                // passed this one instance.
                proc = new ActivationProcessor(SelectedProduct.Device);
            }
            else
            {
                proc = new ActivationProcessor(SelectedProduct.Load);
            }

            // The collection must exist before the fill calls below, because they add to
            // AllProductParams.
            allProductParams = new ObservableCollection<ProductBasicParameters>();
            FillProductParams();
            FillChannelParams();

            var firstParam = AllProductParams.FirstOrDefault(p => p.Parameters.Count > 0);
            // A load always starts on the first entry. A device starts on the first entry that has
            // basic parameters, for example the first channel entry when the device entry is
            // empty, and falls back to the first entry when none has any.
            SelectedBasicParameter = IsLoad || firstParam == null ? AllProductParams.First() : firstParam;
            if (firstParam != null && firstParam is ChannelBasicParams)
            {
                SelectedChannel = ((ChannelBasicParams)firstParam).Channel;
            }
            // The subscription keeps this view model reachable from the icon until
            // UnsubscribeEvents is called.
            SelectedProduct.IconRepresentation.PropertyChanged += IconRepresentation_PropertyChanged;
        }

        private void IconRepresentation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only reacts when the icon becomes selected. Selecting the device icon clears the
            // channel selection and shows the device entry.
            if (e.PropertyName == "IsSelected")
            {
                if (SelectedProduct.IconRepresentation.IsSelected)
                {
                    SelectedChannel = null;
                    SelectedBasicParameter = AllProductParams.FirstOrDefault(p => p is DeviceBasicParams);
                }
            }
        }

        public void UnsubscribeEvents()
        {
            if (SelectedProduct != null)
            {
                SelectedProduct.IconRepresentation.PropertyChanged -= IconRepresentation_PropertyChanged;
            }
        }

        /// <summary>
        /// Rebuilds all entries after parameters were edited elsewhere, keeping the current channel
        /// selected if it still has an entry.
        /// </summary>
        public void RefreshParamsFromAdvanced()
        {
            RefreshAllParams(SelectedChannel);
        }

        /// <summary>
        /// Adds nothing when SelectedProduct is null. Otherwise it adds a single entry holding the
        /// model's basic parameters and a preset combo built for the current admin state.
        /// </summary>
        private void FillProductParams()
        {
            if (SelectedProduct != null)
            {
                var deviceParam = new DeviceBasicParams(SelectedProduct);
                ProductParameterHelper.FillParams((IsLoad ? SelectedProduct.Load.GetParameters(true) : SelectedProduct.Device.GetParameters(true))
                    .Where(p => p.Definition != null && p.Definition.IsBasic).ToList(),
                    deviceParam.Parameters, Proc, IsLoad, false, true);
                deviceParam.Preset = ProductParameterHelper.InitPreset(SelectedProduct.Load, SelectedProduct.Device,
                    IsLoad, KonamiCode.Instance.IsAdmin);
                AllProductParams.Add(deviceParam);
            }
        }

        private void FillChannelParams()
        {
            foreach (var channel in SelectedProduct.Channels)
            {
                // Channels without a function or marked not visible get no entry, so they cannot
                // be selected from this list.
                if (channel.Function != null && channel.IsVisible)
                {
                    var channelParam = new ChannelBasicParams(channel);
                    // The fifth argument is true here and false in the device fills, which marks
                    // these parameters as channel parameters.
                    ProductParameterHelper.FillParams(channel.Function.GetParameters(true).Where(p => p.Definition != null && p.Definition.IsBasic).ToList(), channelParam.Parameters, Proc, IsLoad, true, true);
                    channelParam.Preset = ProductParameterHelper.InitChannelPreset(channel.BusFunction, IsLoad,
                        Konami.KonamiCode.Instance.IsAdmin);
                    // Every channel entry is created with its parameters enabled.
                    channelParam.IsParamsEnabled = true;
                    AllProductParams.Add(channelParam);
                }
            }
        }
    }
}
