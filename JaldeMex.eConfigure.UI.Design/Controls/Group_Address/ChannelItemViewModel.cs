/*
 * Builds the view model for one function row on the group address screen. When the function's
 * device is a BusDevice, the constructor fills the product image, location, names and labels from
 * it. It then collects this function's group addresses from the parent and creates one
 * DatapointViewModel per datapoint. The order inside the constructor matters. Function,
 * ParentViewModel and FunctionGroupAddresses are read by each DatapointViewModel constructor, so
 * they are assigned before the datapoint view models are built. Each settable property raises a
 * change notification under its own name.
 */
namespace JaldeMex.Omega.UI.Design.Controls.Group_Address
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using JaldeMex.Omega.Common.Toolkit;
    using Catalog;
    using Welsaria.Omega.Core.Design;
    using Welsaria.Omega.Core.Library.ChannelTypes;
    using Welsaria.Omega.Core.Library.Products;
    using Welsaria.Omega.Core.Model;
    using Strings = Welsaria.Omega.Core.Design.Strings;

    public class ChannelItemViewModel : NotifyPropertyChangedBase
    {
        private System.Windows.Media.Imaging.BitmapImage productImage;
        private string productLabel;
        private string productLocation;
        private string referenceLabel;
        private string referenceModel;
        private string channelLabel;

        private ObservableCollection<DatapointViewModel> gaViewModels;

        public System.Windows.Media.Imaging.BitmapImage ProductImage
        {
            get
            {
                return this.productImage;
            }

            set
            {
                this.productImage = value;
                this.OnPropertyChanged("ProductImage");
            }
        }

        public string ProductLabel
        {
            get
            {
                return this.productLabel;
            }

            set
            {
                this.productLabel = value;
                this.OnPropertyChanged("ProductLabel");
            }
        }

        public string ProductLocation
        {
            get
            {
                return this.productLocation;
            }

            set
            {
                this.productLocation = value;
                this.OnPropertyChanged("ProductLocation");
            }
        }

        public string ReferenceLabel
        {
            get
            {
                return this.referenceLabel;
            }

            set
            {
                this.referenceLabel = value;
                this.OnPropertyChanged("ReferenceLabel");
            }
        }

        public string ReferenceModel
        {
            get
            {
                return this.referenceModel;
            }

            set
            {
                this.referenceModel = value;
                this.OnPropertyChanged("ReferenceModel");
            }
        }

        public string ChannelLabel
        {
            get
            {
                return this.channelLabel;
            }

            set
            {
                this.channelLabel = value;
                this.OnPropertyChanged("ChannelLabel");
            }
        }

        public ObservableCollection<DatapointViewModel> DatapointsViewModels
        {
            get
            {
                return this.gaViewModels;
            }

            set
            {
                this.gaViewModels = value;
                this.OnPropertyChanged("DatapointsViewModels");
            }
        }
        /// <summary>
        /// Supplies the installation-wide address lists and the selected link, which the child
        /// datapoint view models read and, for forced addresses, change.
        /// </summary>
        public readonly GroupAddressManagementViewModel ParentViewModel;
        /// <summary>
        /// Holds this function's addresses on every link, not only the selected one.
        /// DatapointViewModel narrows them by link to find both the computed and the linked
        /// addresses.
        /// </summary>
        public readonly List<GroupAddress> FunctionGroupAddresses;
        public readonly IFunction Function;

        public ChannelItemViewModel(IFunction function, GroupAddressManagementViewModel parent)
        {
            this.ParentViewModel = parent;
            this.Function = function;

            // For any device that is not a BusDevice, the image, location, reference and product
            // labels stay null.
            var reference = function.Device as BusDevice;
            if (reference != null)
            {
                // The image comes from the product's first reference; First throws if the product
                // has no references.
                this.ProductImage = ProductImageHelper.LoadImage(reference.Product.References.First().Image, thumb: false);
                this.ProductLocation = reference.Domain.GetShortPath();
                this.ReferenceLabel = reference.Name;
                this.ReferenceModel = BusDeviceDesigner.Model(reference);
                this.ProductLabel = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.ShortLabel(reference.Product);
            }

            var datapoints = function.GetDatapoints();

            // Matches on FunctionId alone, against the parent's snapshot of installation addresses
            // taken when the parent was built.
            this.FunctionGroupAddresses = parent.InstallationGroupAddresses.Where(ga => ga.FunctionId == function.Id).ToList();

            this.DatapointsViewModels = new ObservableCollection<DatapointViewModel>();
            // Each datapoint view model receives this object as its parent, so it can reach the
            // function, these addresses and the grandparent's forced list.
            datapoints.ToList().ForEach(dp => this.DatapointsViewModels.Add(new DatapointViewModel(dp, this)));

            // Set for every function, whatever its device type.
            this.ChannelLabel = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.Label(function.Channel);
        }
    }
}
