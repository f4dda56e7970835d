/*
 * Holds the editable description of a third-party device: labels, model, manufacturer, power
 * consumption, mounting, DIN size, categories, images, and its channels, parameters and data
 * points. The constructor gives it a fresh Guid. One of the two Initialize methods then fills it,
 * either from an ETS SDK Device or from a catalog product, and both overwrite the underlying
 * Product's Id with that Guid's string, tying the product to this device instance. The notifying
 * setters raise a change only when the value actually differs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Knx.Ets.Sdk.Project;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.Products;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    public class ThirdPartyDevice : NotifyPropertyChangedBase
    {
        public Device Device { get; private set; }
 
        public Guid Id { get; set; }

        private double consumption;
        private string label;
        private string shortLabel;
        private string description;
        private string model;
        private Mounting mounting;
        private double dinSize;
        private string manufacturer;

        public string Label
        {
            get => label;
            set
            {
                if (value != label)
                {
                    label = value;
                    OnPropertyChanged(nameof(Label));
                }
            }
        }

        public double Consumption
        {
            get => consumption;
            set
            {
                // double.Equals treats NaN as equal to NaN, so setting NaN twice raises no second
                // notification, unlike a == comparison.
                if (!value.Equals(consumption))
                {
                    consumption = value;
                    OnPropertyChanged(nameof(Consumption));
                }
            }
        }

        public string ShortLabel
        {
            get => shortLabel;
            set
            {
                if (value != shortLabel)
                {
                    shortLabel = value;
                    OnPropertyChanged(nameof(ShortLabel));
                }
            }
        }

        public string Description
        {
            get => description;
            set
            {
                if (value != description)
                {
                    description = value;
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        public string Model
        {
            get => model;
            set
            {
                if (value != model)
                {
                    model = value;
                    OnPropertyChanged(nameof(Model));
                }
            }
        }

        public Mounting Mounting
        {
            get => mounting;
            set
            {
                if (value != mounting)
                {
                    mounting = value;
                    OnPropertyChanged(nameof(Mounting));
                }
            }
        }

        public double DinSize
        {
            get => dinSize;
            set
            {
                if (!value.Equals(dinSize))
                {
                    dinSize = value;
                    OnPropertyChanged(nameof(DinSize));
                }
            }
        }

        public ObservableCollection<string> Categories { get; set; }

        public string Manufacturer
        {
            get => manufacturer;
            set
            {
                if (value != manufacturer)
                {
                    manufacturer = value;
                    OnPropertyChanged(nameof(Manufacturer));
                }
            }
        }

        public BitmapImage DeviceImage { get; set; }
        public BitmapImage DeviceImageSmall { get; set; }
        public BitmapImage DeviceImageMedium { get; set; }
        public BitmapImage DeviceImageLarge { get; set; }

        public ObservableCollection<Channel> Channels { get; set; }
        public ObservableCollection<Parameter> Parameters { get; set; }
        public ObservableCollection<DataPoint> DataPoints { get; set; }
        public Product Product { get; private set; }
        /// <summary>
        /// Channels and Categories start empty, while Parameters, DataPoints, Device and Product
        /// stay null until an Initialize method runs.
        /// </summary>
        public ThirdPartyDevice()
        {
            Id = Guid.NewGuid();
            Categories = new ObservableCollection<string>();
            Channels = new ObservableCollection<Channel>();
        }

        /// <summary>
        /// Builds the product from the ETS device. Labels, consumption and DIN size come from its
        /// first catalog entry, and model and manufacturer from its first reference; First and [0]
        /// throw if either list is empty. The cast throws InvalidCastException unless the entry's
        /// extension is an S-Mode catalog entry. Mounting is always set to DinRail here, and
        /// Channels is replaced with an empty collection, discarding channels from any earlier
        /// call.
        /// </summary>
        public void Initialize(Device device)
        {
            this.Device = device;
            Product product = EtsProductCreationHelper.CreateProduct(Device, false);
            Welsaria.Omega.Core.Library.Products.SMode.SModeCatalogEntry entry = (Welsaria.Omega.Core.Library.Products.SMode.SModeCatalogEntry) product.CatalogEntries.First().Extension;
            Product = product;
            Label = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.Label(product.CatalogEntries.First());
            Model = product.References[0].Model;
            Manufacturer = product.References[0].Manufacturer;
            Consumption = entry.Consumption;
            Description = Device.Description;
            // This must follow the assignment of Product above, since on a new device the property
            // is null before it.
            Product.Id = this.Id.ToString();
            DinSize = product.CatalogEntries.First().DinSize;
            Mounting = Mounting.DinRail;
            Categories = product.Categories;
            Parameters = new ObservableCollection<Parameter>(EtsProductCreationHelper.GetParameters(device).Select(p => new Parameter(p)));
            DataPoints = new ObservableCollection<DataPoint>(EtsProductCreationHelper.GetDatapoints(Device).Select(dp => new DataPoint(dp)));
            Channels = new ObservableCollection<Channel>();
        }

        /// <summary>
        /// Fills the device from a catalog entry, fetching the full Product by its ProductId and
        /// then overwriting that product's Id with this device's Guid. Parameters, DataPoints and
        /// Channels are not touched here, so they keep the values they held before. Consumption
        /// passes through float, so it is rounded to single precision before being stored as a
        /// double.
        /// </summary>
        public void Initialize(CatalogProduct product)
        {
            Product = LibraryManager.GetProduct(product.ProductId);
            Product.Id = Id.ToString();
            Label = LocalizationManager.Label(product);
            ShortLabel = LocalizationManager.ShortLabel(product);
            Description = LocalizationManager.Description(product);

            Model = product.Model;
            Manufacturer = product.References.First().Manufacturer;
            Consumption = (float) product.Consumption;
            Mounting = product.Mounting;
            DinSize = product.DinSize;
            Categories = new ObservableCollection<string>(product.Categories);

            // The main image comes from the first reference flagged as a template, and First
            // throws if no reference has that flag; the three icon sizes come from the product's
            // Icon.
            DeviceImage = ProductImageHelper.LoadImage(product.References.First(r => r.IsTemplate).Image, false, ImageSize.Medium);
            DeviceImageSmall = ProductImageHelper.LoadImage(product.Icon.ImageSmall, true, ImageSize.Small);
            DeviceImageLarge = ProductImageHelper.LoadImage(product.Icon.ImageLarge, true, ImageSize.Large);
            DeviceImageMedium = ProductImageHelper.LoadImage(product.Icon.ImageMedium, true, ImageSize.Medium);
        }
    }
}
