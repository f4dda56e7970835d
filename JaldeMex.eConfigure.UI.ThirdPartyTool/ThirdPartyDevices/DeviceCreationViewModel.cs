using Knx.Ets.Sdk.Project;
using NLog;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.KNX;
using JaldeMex.Omega.Modules.Import;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices
{
    /// <summary>
    /// The view model of the <see cref="DeviceCreationView"/>.
    /// </summary>
    /// <seealso cref="JaldeMex.Omega.Common.Toolkit.NotifyPropertyChangedBase" />
    /// <seealso cref="System.ComponentModel.IDataErrorInfo" />
    public class DeviceCreationViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        /// The maximum length allow for Label.
        /// </summary>
        private const int LabelMaxLength = 250;

        /// <summary>
        /// The maximum length allow for ShortLabel.
        /// </summary>
        private const int ShortLabelMaxLength = 25;

        /// <summary>
        /// The maximum length allow for Description.
        /// </summary>
        private const int DescriptionMaxLength = 500;

        /// <summary>
        /// The maximum length allow for Model.
        /// </summary>
        private const int ModelMaxLength = 250;

        /// <summary>
        /// The maximum length allow for Manufacturer.
        /// </summary>
        private const int ManufacturerMaxLength = 250;

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The bus devices.
        /// </summary>
        private List<Device> busDevices;

        /// <summary>
        /// The selected device.
        /// </summary>
        private Device selectedDevice;

        /// <summary>
        /// The selected categories.
        /// </summary>
        private string selectedCategories;

        /// <summary>
        /// The din size.
        /// </summary>
        private string dinSize;

        /// <summary>
        /// The consumption.
        /// </summary>
        private string consumption;

        /// <summary>
        /// Boolean if project is Ets or not
        /// </summary>
        private bool isEtsProject;

        /// <summary>
        /// The messages.
        /// </summary>
        private readonly Dictionary<string, string> messages;

        /// <summary>
        /// Gets or sets the bus devices.
        /// </summary>
        /// <value>
        /// The bus devices.
        /// </value>
        public List<Device> BusDevices
        {
            get
            {
                return busDevices;
            }

            set
            {
                busDevices = value;
                OnPropertyChanged("BusDevices");
            }
        }

        /// <summary>
        /// Gets or sets the selected device.
        /// </summary>
        /// <value>
        /// The selected device.
        /// </value>
        public Device SelectedDevice
        {
            get
            {
                return selectedDevice;
            }

            set
            {
                selectedDevice = value;
                OnPropertyChanged("SelectedDevice");
            }
        }

        /// <summary>
        /// Gets the available mountings.
        /// </summary>
        /// <value>
        /// The available mountings.
        /// </value>
        public Dictionary<Mounting, string> Mountings { get; } = new Dictionary<Mounting, string>()
        {
            {
               Mounting.Ambient, Resources.Resources_ThirdPartyTool.txtMountingAmbient
            },
            {
               Mounting.Din, Resources.Resources_ThirdPartyTool.txtMountingDin
            }
        };

        /// <summary>
        /// Gets or sets the mounting.
        /// </summary>
        /// <value>
        /// The mounting.
        /// </value>
        public Mounting Mounting
        {
            get
            {
                return ThirdPartyDevice.Mounting;
            }

            set
            {
                ThirdPartyDevice.Mounting = value;
                OnPropertyChanged("Mounting");
                OnPropertyChanged("DinSize");
            }
        }

        /// <summary>
        /// Gets the available categories.
        /// </summary>
        /// <value>
        /// The available categories.
        /// </value>
        public ObservableCollection<CategoryViewModel> Categories { get; }

        /// <summary>
        /// Gets or sets the selected categories.
        /// </summary>
        /// <value>
        /// The selected categories.
        /// </value>
        public string SelectedCategories
        {
            get
            {
                return selectedCategories;
            }

            set
            {
                if (value != typeof(CategoryViewModel).FullName)
                {
                    selectedCategories = value;
                    OnPropertyChanged("SelectedCategories");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ThirdPartyDevice.
        /// </summary>
        /// <value>
        /// The ThirdPartyDevice.
        /// </value>
        public ThirdPartyDevice ThirdPartyDevice { get; }

        /// <summary>
        /// Gets or sets the short label.
        /// </summary>
        /// <value>
        /// The short label.
        /// </value>
        public string ShortLabel
        {
            get
            {
                return ThirdPartyDevice.ShortLabel;
            }

            set
            {
                if (ThirdPartyDevice.ShortLabel != value)
                {
                    ThirdPartyDevice.ShortLabel = value;
                    OnPropertyChanged("ShortLabel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return ThirdPartyDevice.Description;
            }

            set
            {
                if (ThirdPartyDevice.Description != value)
                {
                    ThirdPartyDevice.Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get
            {
                return ThirdPartyDevice.Label;
            }
            set
            {
                if (ThirdPartyDevice.Label != value)
                {
                    ThirdPartyDevice.Label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        /// <summary>
        /// Gets or sets the consumption.
        /// </summary>
        /// <value>
        /// The consumption.
        /// </value>
        public string Consumption
        {
            get
            {
                return consumption;
            }

            set
            {
                if (consumption != value)
                {
                    consumption = value;
                    OnPropertyChanged("Consumption");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DIN size.
        /// </summary>
        /// <value>
        /// The DIN size.
        /// </value>
        public string DinSize
        {
            get
            {
                return dinSize;
            }

            set
            {
                dinSize = value;
                OnPropertyChanged("DinSize");
            }
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public string Model
        {
            get
            {
                return ThirdPartyDevice.Model;
            }

            set
            {
                if (ThirdPartyDevice.Model != value)
                {
                    ThirdPartyDevice.Model = value;
                    OnPropertyChanged("Model");
                }
            }
        }

        /// <summary>
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        public string Manufacturer
        {
            get
            {
                return ThirdPartyDevice.Manufacturer;
            }
            set
            {
                if (ThirdPartyDevice.Manufacturer != value)
                {
                    ThirdPartyDevice.Manufacturer = value;
                    OnPropertyChanged("Manufacturer");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ETS project.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is ETS project; otherwise, <c>false</c>.
        /// </value>
        public bool IsEtsProject
        {
            get
            {
                return isEtsProject;
            }
            set
            {
                isEtsProject = value;
                OnPropertyChanged("IsEtsProject");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceCreationViewModel"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="createFrom">if set to <c>true</c> [create from].</param>
        public DeviceCreationViewModel(ThirdPartyDevice device, bool createFrom = false)
        {
            messages = new Dictionary<string, string>();
            Categories = new ObservableCollection<CategoryViewModel>(LibraryManager.Categories.Select(c => new CategoryViewModel(LocalizationManager.Label(c), c.Id)));
            Categories.ToList().ForEach(c => c.IsChecked = device.Categories.Contains(c.CategoryId));

            ThirdPartyDevice = device;

            if (!createFrom)
            {
                IsEtsProject = true;
                var deviceList = EtsProjectStaticClass.EtsProject?.DefaultInstallation?.AllDevices;
                BusDevices = new List<Device>();
                if (deviceList != null)
                {
                    foreach (Device busDevice in deviceList)
                    {
                        BusDevices.Add(busDevice);
                    }
                }

                if (SelectedDevice == null)
                {
                    if (ThirdPartyDevice.Device != null)
                    {
                        SelectedDevice = ThirdPartyDevice.Device;
                        DinSize = ThirdPartyDevice.DinSize.ToString(CultureInfo.CurrentCulture);
                        Consumption = ThirdPartyDevice.Consumption.ToString(CultureInfo.CurrentCulture);
                    }
                    else if (BusDevices.Any())
                    {
                        SelectedDevice = BusDevices[0];
                        InitializeThirdPartyDevice(SelectedDevice); // initialize
                    }
                }

                GetDefaultImages();
                PropertyChanged += DeviceCreationViewModel_PropertyChanged;
            }
            else
            {
                IsEtsProject = false;
                DinSize = ThirdPartyDevice.DinSize.ToString(CultureInfo.CurrentCulture);
                Consumption = ThirdPartyDevice.Consumption.ToString(CultureInfo.CurrentCulture);
            }

            CategoriesChanged();
            ThirdPartyDevice.PropertyChanged += ThirdPartyDevice_PropertyChanged;
        }

        /// <summary>
        /// Updates the selected categories.
        /// </summary>
        public void CategoriesChanged()
        {
            var selectedCategoryList = Categories.Where(c => c.IsChecked).ToList();
            System.Collections.Generic.IEnumerable<string> selectedCategoryNames = selectedCategoryList.Select(c => c.Category);
            System.Collections.Generic.IEnumerable<string> selectedCategoryId = selectedCategoryList.Select(c => c.CategoryId);
            ThirdPartyDevice.Categories = new ObservableCollection<string>(selectedCategoryId);
            SelectedCategories = string.Empty;

            bool first = true;
            foreach (string c in selectedCategoryNames)
            {
                if (first)
                {
                    SelectedCategories = c;
                }
                else
                {
                    SelectedCategories = SelectedCategories + ", " + c;
                }

                first = false;
            }
        }

        /// <summary>
        /// Devices the creation view model property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void DeviceCreationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SelectedDevice"))
            {
                InitializeThirdPartyDevice(selectedDevice);
            }
        }

        /// <summary>
        /// Thirds the party device property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void ThirdPartyDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Label":
                case "ShortLabel":
                case "Description":
                case "Mounting":
                case "Manufacturer":
                case "Model":
                    {
                        OnPropertyChanged(e.PropertyName);
                        break;
                    }
            }
        }

        /// <summary>
        /// Initializes the ThirdPartyDevice.
        /// </summary>
        /// <param name="device">The device.</param>
        private void InitializeThirdPartyDevice(Device device)
        {
            ThirdPartyDevice.Initialize(device);
            DinSize = ThirdPartyDevice.DinSize.ToString(CultureInfo.CurrentCulture);
            Consumption = ThirdPartyDevice.Consumption.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <value>
        /// The error message for the property with the given name.
        /// </value>
        public string this[string columnName]
        {
            get
            {
                string error = string.Empty;

                switch (columnName)
                {
                    case "SelectedDevice":
                        if (IsEtsProject && SelectedDevice == null)
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageSelectedDevice;
                            AddErrorMessage("SelectedDevice", error);
                        }
                        else
                        {
                            RemoveErrorMessage("SelectedDevice");
                        }

                        break;
                    case "Consumption":
                        try
                        {
                            if (string.IsNullOrWhiteSpace(Consumption))
                            {
                                error = Resources.Resources_ThirdPartyTool.txtValidationMessageConsumption;
                                AddErrorMessage("Consumption", error);
                            }
                            else
                            {
                                var consumptionValue = float.Parse(Consumption);

                                RemoveErrorMessage("Consumption");

                                if (consumptionValue <= 0)
                                {
                                    error = Resources.Resources_ThirdPartyTool.txtValidationMessageConsumptionUnsigned;
                                    AddErrorMessage("Consumption", error);
                                }
                                else
                                {
                                    RemoveErrorMessage("Consumption");
                                }

                                ThirdPartyDevice.Consumption = consumptionValue;
                            }
                        }
                        catch (FormatException)
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageConsumptionDecimal;
                            AddErrorMessage("Consumption", error);
                        }

                        break;
                    case "DinSize":
                        try
                        {
                            if (Mounting != Mounting.Din)
                            {
                                RemoveErrorMessage("DinSize");
                                break;
                            }

                            if (string.IsNullOrWhiteSpace(DinSize))
                            {
                                error = Resources.Resources_ThirdPartyTool.txtValidationMessageDinSize;
                                AddErrorMessage("DinSize", error);
                            }
                            else
                            {
                                var dinSizeValue = double.Parse(DinSize);

                                RemoveErrorMessage("DinSize");

                                if (dinSizeValue <= 0)
                                {
                                    error = Resources.Resources_ThirdPartyTool.txtValidationMessageDinSizeUnsigned;
                                    AddErrorMessage("DinSize", error);
                                }
                                else
                                {
                                    RemoveErrorMessage("DinSize");
                                    ThirdPartyDevice.DinSize = dinSizeValue;
                                }
                            }
                        }
                        catch (FormatException)
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageDinSizeDecimal;
                            AddErrorMessage("DinSize", error);
                        }

                        break;
                    case "Label":
                        if (string.IsNullOrWhiteSpace(Label))
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageLabel;
                            AddErrorMessage("Label", error);
                        }
                        else
                        {
                            RemoveErrorMessage("Label");
                            var label = this.Label.Trim();
                            if (label.Length >= LabelMaxLength)
                            {
                                error = string.Format(Resources.Resources_ThirdPartyTool.txtValidationMessageMaxLength, Resources.Resources_ThirdPartyTool.txtLabel, LabelMaxLength);
                                AddErrorMessage("Label", error);
                            }
                            else
                            {
                                RemoveErrorMessage("Label");
                            }

                            if (!IsUniqueLabel(label))
                            {
                                error = Resources.Resources_ThirdPartyTool.txtValidationMessageLabelUnique;
                                AddErrorMessage("Label", error);
                            }
                            else if (label.Length < LabelMaxLength)
                            {
                                RemoveErrorMessage("Label");
                            }
                        }

                        break;
                    case "ShortLabel":
                        if (string.IsNullOrWhiteSpace(ShortLabel))
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageShortLabel;
                            AddErrorMessage("ShortLabel", error);
                            break;
                        }
                        else
                        {
                            RemoveErrorMessage("ShortLabel");
                        }

                        if (ShortLabel.Length >= ShortLabelMaxLength)
                        {
                            error = string.Format(Resources.Resources_ThirdPartyTool.txtValidationMessageMaxLength, Resources.Resources_ThirdPartyTool.txtShortLabel, ShortLabelMaxLength);
                            AddErrorMessage("ShortLabel", error);
                        }
                        else
                        {
                            RemoveErrorMessage("ShortLabel");
                        }

                        break;
                    case "Description":
                        if (Description == null)
                        {
                            RemoveErrorMessage("Description");
                            break;
                        }

                        if (Description.Length >= DescriptionMaxLength)
                        {
                            error = string.Format(Resources.Resources_ThirdPartyTool.txtValidationMessageMaxLength, Resources.Resources_ThirdPartyTool.txtDescription, DescriptionMaxLength);
                            AddErrorMessage("Description", error);
                        }
                        else
                        {
                            RemoveErrorMessage("Description");
                        }

                        break;
                    case "Model":
                        if (string.IsNullOrWhiteSpace(Model))
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageModel;
                            AddErrorMessage("Model", error);
                            break;
                        }
                        else
                        {
                            RemoveErrorMessage("Model");
                        }

                        if (Model.Length >= ModelMaxLength)
                        {
                            error = string.Format(Resources.Resources_ThirdPartyTool.txtValidationMessageMaxLength, Resources.Resources_ThirdPartyTool.txtModel, ModelMaxLength);
                            AddErrorMessage("Model", error);
                        }
                        else
                        {
                            RemoveErrorMessage("Model");
                        }

                        break;
                    case "Manufacturer":
                        if (string.IsNullOrWhiteSpace(Manufacturer))
                        {
                            error = Resources.Resources_ThirdPartyTool.txtValidationMessageManufacturer;
                            AddErrorMessage("Manufacturer", error);
                        }
                        else
                        {
                            RemoveErrorMessage("Manufacturer");
                            if (Manufacturer.Length >= ManufacturerMaxLength)
                            {
                                error = string.Format(Resources.Resources_ThirdPartyTool.txtValidationMessageMaxLength, Resources.Resources_ThirdPartyTool.txtManufacturer, ManufacturerMaxLength);
                                AddErrorMessage("Manufacturer", error);
                            }
                            else
                            {
                                RemoveErrorMessage("Manufacturer");
                            }
                        }

                        break;
                }

                return error;
            }
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <value>
        /// The messages.
        /// </value>
        public Dictionary<string, string> Messages
        {
            get
            {
                return messages;
            }
        }

        /// <summary>
        /// Determines whether the specified label is unique.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <returns>
        ///   <c>true</c> if the specified label is unique; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsUniqueLabel(string label)
        {
            return !LibraryManager.Catalog.Where(c => c.IsThirdParty).Select(d => LocalizationManager.Label(d).Trim(new[] { ' ' })).Contains(label);
        }

        /// <summary>
        /// Gets an error message indicating the reason the property with the given name is not valid.
        /// </summary>
        /// <value>
        /// An error message indicating the reason the property with the given name is not valid.
        /// </value>
        public string Error { get; }

        /// <summary>
        /// Gets the first message.
        /// </summary>
        /// <value>
        /// The first message.
        /// </value>
        public string Message
        {
            get
            {
                if (messages != null && messages.Any())
                {
                    return messages.FirstOrDefault().Value;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid()
        {
            return !messages.Any();
        }

        /// <summary>
        /// Adds the error message.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="error">The error.</param>
        private void AddErrorMessage(string field, string error)
        {
            if (!Messages.ContainsKey(field))
            {
                Messages.Add(field, error);
            }

            OnPropertyChanged("Messages");
            OnPropertyChanged("Message");
        }

        /// <summary>
        /// Removes the error message.
        /// </summary>
        /// <param name="field">The field.</param>
        private void RemoveErrorMessage(string field)
        {
            if (Messages.ContainsKey(field))
            {
                Messages.Remove(field);
            }

            OnPropertyChanged("Messages");
            OnPropertyChanged("Message");
        }

        /// <summary>
        /// Icons min import size.
        /// </summary>
        private const int iconMinImportSize = 44;

        /// <summary>
        /// Gets the icon minimum import size string.
        /// </summary>
        /// <value>
        /// The icon minimum import size string.
        /// </value>
        public string IconMinImportSizeString
        {
            get
            {
                return iconMinImportSize.ToString();
            }
        }

        /// <summary>
        /// Image size minimum import.
        /// </summary>
        private const int imageMinImportSize = 220;

        /// <summary>
        /// Gets the image minimum size import.
        /// </summary>
        public string ImageMinImportSize
        {
            get { return imageMinImportSize.ToString(); }
        }

        /// <summary>
        /// Size of Icon small shown in px
        /// </summary>
        private const int iconSizeSmallNb = 16;

        /// <summary>
        /// Size of Icon medium shown in px
        /// </summary>
        private const int iconSizeMediumNb = 32;

        /// <summary>
        /// Size of Icon large shown in px
        /// </summary>
        private const int iconSizeLargeNb = 44;

        /// <summary>
        /// Size of Image shown in px
        /// </summary>
        private const int imageSizeLargeNb = 220;

        /// <summary>
        /// Gets the size of the Icon Large
        /// </summary>
        public string IconSizeLargeNbString
        {
            get
            {
                return iconSizeLargeNb.ToString();
            }
        }

        /// <summary>
        /// Gets the size of the Icon Medium
        /// </summary>
        public string IconSizeMediumNbString
        {
            get
            {
                return iconSizeMediumNb.ToString();
            }
        }

        /// <summary>
        /// Gets the size of the Icon Small
        /// </summary>
        public string IconSizeSmallNbString
        {
            get
            {
                return iconSizeSmallNb.ToString();
            }
        }

        /// <summary>
        /// Gets the size of the image
        /// </summary>
        public string ImageSizeNbString
        {
            get
            {
                return imageSizeLargeNb.ToString();
            }
        }

        /// <summary>
        /// The select image command
        /// </summary>
        private ICommand selectImageCommand;

        /// <summary>
        /// The select icon command
        /// </summary>
        private ICommand selectIconCommand;
        
        /// <summary>
        /// Gets the select image command.
        /// </summary>
        /// <value>
        /// The select image command.
        /// </value>
        public ICommand SelectImageCommand => this.selectImageCommand ?? (this.selectImageCommand = new DelegateCommand(this.SelectImageExecute));

        /// <summary>
        /// Gets the select icon command.
        /// </summary>
        /// <value>
        /// The select icon command.
        /// </value>
        public ICommand SelectIconCommand => this.selectIconCommand ?? (this.selectIconCommand = new DelegateCommand(this.SelectIconExecute));

        /// <summary>
        /// Gets or sets the device image.
        /// </summary>
        /// <value>
        /// The device image.
        /// </value>
        public BitmapImage DeviceImage
        {
            get
            {
                return this.ThirdPartyDevice.DeviceImage;
            }

            set
            {
                this.ThirdPartyDevice.DeviceImage = value;
                OnPropertyChanged("DeviceImage");
            }
        }

        /// <summary>
        /// Gets or sets the device icon small.
        /// </summary>
        /// <value>
        /// The device icon small.
        /// </value>
        public BitmapImage DeviceIconSmall
        {
            get
            {
                return this.ThirdPartyDevice.DeviceImageSmall;
            }

            set
            {
                this.ThirdPartyDevice.DeviceImageSmall = value;
                OnPropertyChanged("DeviceIconSmall");
            }
        }

        /// <summary>
        /// Gets or sets the device icon medium.
        /// </summary>
        /// <value>
        /// The device icon medium.
        /// </value>
        public BitmapImage DeviceIconMedium
        {
            get
            {
                return this.ThirdPartyDevice.DeviceImageMedium;
            }

            set
            {
                this.ThirdPartyDevice.DeviceImageMedium = value;
                OnPropertyChanged("DeviceIconMedium");
            }
        }

        /// <summary>
        /// Gets or sets the device icon large.
        /// </summary>
        /// <value>
        /// The device icon large.
        /// </value>
        public BitmapImage DeviceIconLarge
        {
            get
            {
                return this.ThirdPartyDevice.DeviceImageLarge;
            }

            set
            {
                this.ThirdPartyDevice.DeviceImageLarge = value;
                OnPropertyChanged("DeviceIconLarge");
            }
        }

        /// <summary>
        /// Gets the default images.
        /// </summary>
        private void GetDefaultImages()
        {
            if (this.DeviceImage == null)
            {
                this.DeviceImage = ProductImageHelper.GetDefaultImage(false, ImageSize.Large);
            }

            if (this.DeviceIconLarge == null)
            {
                this.DeviceIconLarge = ProductImageHelper.GetDefaultImage(true, ImageSize.Large);
            }

            if (this.DeviceIconMedium == null)
            {
                this.DeviceIconMedium = ProductImageHelper.GetDefaultImage(true, ImageSize.Medium);
            }

            if (this.DeviceIconSmall == null)
            {
                this.DeviceIconSmall = ProductImageHelper.GetDefaultImage(true, ImageSize.Small);
            }
        }

        /// <summary>
        /// Execution for Select Image command
        /// </summary>
        private void SelectImageExecute()
        {
            try
            {
                var importedFile = Import.SelectImportImage();
                if (string.IsNullOrEmpty(importedFile))
                {
                    return;
                }

                var bitmap = ProductImageHelper.ConvertToBitmap(importedFile);
                if (bitmap.Width < imageMinImportSize || bitmap.Height < imageMinImportSize)
                {
                    var stringMessage = string.Format(Resources.Resources_ThirdPartyTool.txtImageSizeError, imageMinImportSize);
                    ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, stringMessage, true, Resources.Resources_ThirdPartyTool.titleImageError, DialogButtons.Ok, DialogIcon.Warning);
                    return;
                }

                var scaledImage = ProductImageHelper.ScaleBitmap(bitmap, imageSizeLargeNb, imageSizeLargeNb);

                DeviceImage = ProductImageHelper.ToBitmapImage(scaledImage);
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error while importing image: {0}", exception);
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, Resources.Resources_ThirdPartyTool.txtImageImportError, true, Resources.Resources_ThirdPartyTool.titleImageError, DialogButtons.Ok, DialogIcon.Warning);
            }
        }

        /// <summary>
        /// Execution for Select Icon command
        /// </summary>
        private void SelectIconExecute()
        {
            try
            {
                var importedFile = Import.SelectImportImage();
                if (string.IsNullOrWhiteSpace(importedFile))
                {
                    return;
                }

                var bitmap = ProductImageHelper.ConvertToBitmap(importedFile);
                if (bitmap.Width < iconMinImportSize || bitmap.Height < iconMinImportSize)
                {
                    var stringMessage = string.Format(Resources.Resources_ThirdPartyTool.txtImageSizeError, iconMinImportSize);
                    ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, stringMessage, true, Resources.Resources_ThirdPartyTool.titleImageError, DialogButtons.Ok, DialogIcon.Warning);
                    return;
                }

                var scaledImageSmall = ProductImageHelper.ScaleBitmap(bitmap, iconSizeSmallNb, iconSizeSmallNb);
                var scaledImageMedium = ProductImageHelper.ScaleBitmap(bitmap, iconSizeMediumNb, iconSizeMediumNb);
                var scaledImagelarge = ProductImageHelper.ScaleBitmap(bitmap, iconSizeLargeNb, iconSizeLargeNb);

                DeviceIconSmall = ProductImageHelper.ToBitmapImage(scaledImageSmall);
                DeviceIconMedium = ProductImageHelper.ToBitmapImage(scaledImageMedium);
                DeviceIconLarge = ProductImageHelper.ToBitmapImage(scaledImagelarge);
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error while importing icon: {0}", exception);
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, Resources.Resources_ThirdPartyTool.txtImageImportError, true, Resources.Resources_ThirdPartyTool.titleImageError, DialogButtons.Ok, DialogIcon.Warning);
            }
        }
    }
}
