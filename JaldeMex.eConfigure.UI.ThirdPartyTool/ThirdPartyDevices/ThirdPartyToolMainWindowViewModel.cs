namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices
{
    #region Using Directives
    using ChannelCreation;
    using Common.Controls;
    using Common.Toolkit;
    using Models;
    using Modeler;
    using Newtonsoft.Json;
    using Resources;
    using Services.AppSettings.ConfigSettings;
    using Welsaria.Omega.Core.Library.Catalog;
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using Welsaria.Omega.Core.Library;
    using ThirdPartyParameters;
    #endregion Using Directives

    /// <summary>
    /// ThirdPartyToolMainWindowViewModel class
    /// </summary>
    public class ThirdPartyToolMainWindowViewModel : NotifyPropertyChangedBase
    {
        #region Members

        private int mainBarTabSelectedIndex;
        private ICommand testConfiguration;
        private ICommand commit;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the MainBarTabSelectedIndex which refers to which control should be shown in the MainWindow
        /// -> 0 = device creation
        /// -> 1 = channel creation
        /// -> 2 = parameters creation
        /// </summary>
        public int MainBarTabSelectedIndex
        {
            get => mainBarTabSelectedIndex;
            set
            {
                mainBarTabSelectedIndex = value;
                OnPropertyChanged(nameof(MainBarTabSelectedIndex));
            }
        }

        /// <summary>
        /// Gets the Device
        /// </summary>
        public ThirdPartyDevice Device { get; }

        /// <summary>
        /// Gets the deviceViewModel
        /// </summary>
        public DeviceCreationViewModel DeviceCreationViewModel
        {
            get;
        }

        /// <summary>
        /// Gets the channelCreationViewModel
        /// </summary>
        public ChannelCreationViewModel ChannelCreationViewModel
        {
            get;
        }

        /// <summary>
        /// Gets the ParametersViewModel
        /// </summary>
        public ParametersViewModel ParametersViewModel
        {
            get;
        }

        #endregion Properties

        #region ViewModel

        public ThirdPartyToolMainWindowViewModel(ThirdPartyDevice device)
        {
            ButtonResult = ThirdPartyDeviceDialogButtonResult.Cancel;
            Device = device;
            DeviceCreationViewModel = new DeviceCreationViewModel(device, false);
            ParametersViewModel = new ParametersViewModel(device);
            ChannelCreationViewModel = new ChannelCreationViewModel(device, this);
        }

        /// <summary>
        /// Constructor for the Third Party Tool opened from an existing device
        /// </summary>
        /// <param name="product"></param>
        public ThirdPartyToolMainWindowViewModel(CatalogProduct product)
        {
            string productFileName = product.ProductId + ".zip";

            var fileInfo = (ConfigSettings.ApplicationMode == ApplicationMode.DesignMode ? new DirectoryInfo(ConfigSettings.ThirdPartyDevicesFolderPath) : new DirectoryInfo(ConfigSettings.ThirdPartyDevicesDraftFolderPath)).GetFiles("*" + productFileName).FirstOrDefault();

            if (fileInfo == null)
            {
                return;
            }

            using (var archive = ZipFile.Open(fileInfo.FullName, ZipArchiveMode.Read))
            {
                var deviceFile = archive.GetEntry("ets_device.json");

                if (deviceFile == null)
                {
                    return;
                }

                ThirdPartyDevice thirdPartyDevice;
                using (var reader = new StreamReader(deviceFile.Open()))
                {
                    thirdPartyDevice = JsonConvert.DeserializeObject<ThirdPartyDeviceDto>(reader.ReadToEnd())
                        .DtoToObject();
                    thirdPartyDevice.Initialize(product);
                }

                Device = thirdPartyDevice;
                Device.Label = Regex.Replace(Device.Label, @"Draft_\d* - *", "");
                DeviceCreationViewModel = new DeviceCreationViewModel(thirdPartyDevice, true);
                ParametersViewModel = new ParametersViewModel(thirdPartyDevice);
                ChannelCreationViewModel = new ChannelCreationViewModel(thirdPartyDevice, this);
                ParametersViewModel.UpdateViewModel();
            }
        }

        #endregion ViewModel

        #region Commands

        /// <summary>
        /// Gets or sets the ButtonResult
        /// </summary>
        public ThirdPartyDeviceDialogButtonResult ButtonResult { get; set; }

        /// <summary>
        /// Gets or sets the actions to be performed to close the modal
        /// </summary>
        public Action CloseModal { get; set; }

        /// <summary>
        /// Gets the test configuration command
        /// </summary>
        public ICommand TestConfiguration
        {
            get
            {
                return testConfiguration ?? (testConfiguration =
                    new DelegateCommand(TestConfigurationExecute, TestConfigurationCanExecute));
            }
        }

        /// <summary>
        /// Gets the commit command
        /// </summary>
        public ICommand Commit
        {
            get { return commit ?? (commit = new DelegateCommand(CommitExecute, CommitCanExecute)); }
        }

        /// <summary>
        /// Returns if command TestConfigurationExecute is active
        /// </summary>
        /// <returns>True if the third party device is valid</returns>
        private bool TestConfigurationCanExecute()
        {
            return ThirdPartyDeviceIsValid();
        }

        /// <summary>
        /// Executes when TestConfiguration button is clicked
        /// </summary>
        private void TestConfigurationExecute()
        {
            ParametersViewModel.SaveToDevice();
            var path = ThirdPartyModeler.CreateModel(Device, true);
            if (path == null)
            {
                return;
            }

            LibraryManager.LoadFile(path);
            ButtonResult = ThirdPartyDeviceDialogButtonResult.Test;
            CloseModal();
        }

        /// <summary>
        /// Returns if command Commit is active
        /// </summary>
        /// <returns>True if the third party device is valid</returns>
        private bool CommitCanExecute()
        {
            return ThirdPartyDeviceIsValid();
        }

        /// <summary>
        /// Check if the third party device is valid
        /// </summary>
        private bool ThirdPartyDeviceIsValid()
        {
            return Device.Product != null && DeviceCreationViewModel.IsValid() &&
                   ChannelCreationViewModel.IsValid() &&
                   ParametersViewModel.IsValid();
        }

        /// <summary>
        /// Executes when Commit button is clicked
        /// </summary>
        private void CommitExecute()
        {
            //rise  confirmation message
            if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                    Resources_ThirdPartyTool.txtConfirmationMessageCommit, true,
                    Resources_ThirdPartyTool.txtConfirmationTitleCommit, DialogButtons.OkCancel,
                    DialogIcon.Question) != DialogButtonResult.Ok)
            {
                return;
            }

            ParametersViewModel.SaveToDevice();
            var path = ThirdPartyModeler.CreateModel(Device, false);
            if (path == null)
            {
                return;
            }

            ButtonResult = ThirdPartyDeviceDialogButtonResult.Commit;
            CloseModal();
        }

        #endregion Commands
    }
}
