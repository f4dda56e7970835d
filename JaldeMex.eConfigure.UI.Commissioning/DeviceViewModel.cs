using System;
using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using NLog;
using JaldeMex.Omega.UI.Commissioning.CommissionHelpers;
using JaldeMex.Omega.Services.Controllers;
using System.Threading;
using JaldeMex.Omega.Services.Controllers.DevelcoAM335.SoftwarePairing;
using JaldeMex.Omega.UI.Commissioning.Resources;
using Welsaria.Omega.Core.Design;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Services.Controllers.EnOceanECO200;

namespace JaldeMex.Omega.UI.Commissioning
{
    /// <summary>
    /// ViewModels for Load products, supporting drag-and-drop.
    /// </summary>
    public class DeviceViewModel : CatalogProductViewModel
    {
        /// <summary>
        /// Counter for the loads instanciations.
        /// </summary>
        protected static int id;

        string droppedLoadName;

        /// <summary>
        /// Name of the load the user dropped.
        /// </summary>
        public string DroppedLoadName
        {
            get { return droppedLoadName; }
            set
            {
                if (droppedLoadName != value)
                {
                    droppedLoadName = value;
                    OnPropertyChanged("DroppedLoadName");
                }
            }
        }

        string modelLabel;
        /// <summary>
        /// Model of the load the user dropped.
        /// </summary>
        public string ModelLabel
        {
            get { return modelLabel; }
            set
            {
                if (modelLabel != value)
                {
                    modelLabel = value;
                    OnPropertyChanged("ModelLabel");
                }
            }
        }

        System.Windows.Media.ImageSource icon;
        /// <summary>
        /// Icon of the load the user dropped.
        /// </summary>
        public System.Windows.Media.ImageSource Icon
        {
            get { return icon; }
            set
            {
                if (value != icon)
                {
                    icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        /// <summary>
        /// Identifier of the load the user dropped.
        /// </summary>
        public int Id { get; set; }

        Product loadModel;
        /// <summary>
        /// Load model the user dropped.
        /// </summary>
        public Product LoadModel
        {
            get { return loadModel; }
            set
            {
                if (loadModel != value)
                {
                    loadModel = value;
                    OnPropertyChanged("LoadModel");
                }
            }
        }

        Welsaria.Omega.Core.Model.Domain parent;
        /// <summary>
        /// Domain containing the load the user dropped.
        /// </summary>
        public Welsaria.Omega.Core.Model.Domain Parent
        {
            get { return parent; }
            set
            {
                if (parent != value)
                {
                    parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }

        /// <summary>
        /// Domain containing the load, set without change notification.
        /// </summary>
        public Welsaria.Omega.Core.Model.Domain Parent1
        {
            get { return parent; }
            set { parent = value; }
        }

        string parentName;
        /// <summary>
        /// Domain containing the load the user dropped.
        /// </summary>
        public string ParentName
        {
            get { return parentName; }
            set
            {
                if (parentName != value)
                {
                    parentName = value;
                    OnPropertyChanged("ParentName");
                }
            }
        }

        /// <summary>
        /// Indicates whether the device has been placed by user action.
        /// </summary>
        public bool ForUnload { get; set; }
        private static Int32 m_Counter = 0;

        private int floorNb;
        private bool isSelected;
        private bool isCommissioned;

        /// <summary>
        /// Indicates whether the load should be selected.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                this.OnPropertyChanged("IsSelected");
                if (commissioningViewModel != null)
                {
                    commissioningViewModel.OnPropertyChanged("NbOfSelectedDevices");
                }
            }
        }

        /// <summary>
        /// Floor number to which the DeviceView is associated.
        /// </summary>
        public int FloorNb
        {
            get { return floorNb; }
            set { floorNb = value; }
        }

        /// <summary>
        /// Indicates whether the device is commissionned.
        /// </summary>
        public bool IsCommissioned
        {
            get { return isCommissioned; }
            set { isCommissioned = value; }
        }

        /// <summary>
        /// Reference of the device.
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Address of the device.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// For programming, internal index.
        /// </summary>
        public int IndexForCommissioning { get; internal set; }

        /// <summary>
        /// Action Text to display, binding with a Textbox input of the view.
        /// </summary>
        private string actionText;

        /// <summary>
        /// Gets/Sets the Action Text property value.
        /// </summary>
        public string ActionText
        {
            get
            {
                return actionText;
            }
            set
            {
                if (actionText != value)
                {
                    actionText = value;
                    base.OnPropertyChanged("ActionText");
                }
            }
        }

        /// <summary>
        /// Action Text Hyperlink, binding with an hyperlink on the view.
        /// </summary>
        private bool hyperlinkVisible;

        /// <summary>
        /// Gets/Sets the HyperLink Visibilty property value.
        /// </summary>
        public bool HyperlinkVisible
        {
            get { return hyperlinkVisible; }
            set
            {
                if (hyperlinkVisible != value)
                {
                    hyperlinkVisible = value;
                    base.OnPropertyChanged("HyperlinkVisible");
                }
            }
        }

        /// <summary>
        /// Action Text 2 to display, binding with a hyperlink on the view.
        /// </summary>
        private string actionText2;

        /// <summary>
        /// Gets/Sets the Action Text property value for hyperlink.
        /// </summary>
        public string ActionText2
        {
            get
            {
                return actionText2;
            }
            set
            {
                if (actionText2 != value)
                {
                    actionText2 = value;
                    base.OnPropertyChanged("ActionText2");
                }
            }
        }

        /// <summary>
        /// Configuration status of the device.
        /// </summary>
        private string configurationStatus;

        /// <summary>
        /// Gets/Sets the Configuration Status property value.
        /// </summary>
        public string ConfigurationStatus
        {
            get
            {
                return configurationStatus;
            }
            set
            {
                configurationStatus = value;
                base.OnPropertyChanged("ConfigurationStatus");
            }
        }

        /// <summary>
        /// Boolean value indicating whether the device is currently being commissioned or not.
        /// </summary>
        private bool isBeingCommissioned;

        /// <summary>
        /// Gets/Sets the bool status of the device being commissioned.
        /// </summary>
        public bool IsBeingCommissioned
        {
            get
            {
                return isBeingCommissioned;
            }
            set
            {
                isBeingCommissioned = value;
                base.OnPropertyChanged("IsBeingCommissioned");
            }
        }

        /// <summary>
        /// Progress bar actions to perform. Binding with progress bar on the view.
        /// </summary>
        private readonly SortedList<Int32, string> actions;

        public SortedList<Int32, string> Actions { get { return actions; } }

        /// <summary>
        /// Commands to perform on the device.
        /// </summary>
        private ICommand moveActionTextForward;
        private ICommand moveActionTextPrevious;
        private ICommand retryCommissioning;
        private ICommand cancelCommissioning;
        private ICommand cancelAllCommissioning;

        /// <summary>
        /// Gets the Move Action Text Forward Command property.
        /// </summary>
        public ICommand MoveActionTextForward
        {
            get { return moveActionTextForward ?? (moveActionTextForward = new DelegateCommand<String>(MoveActionTextForwardExecute, MoveActionTextNextCanExecute)); }
        }

        /// <summary>
        /// Gets the Move Action Text Previous Command property.
        /// </summary>
        public ICommand MoveActionTextPrevious
        {
            get { return moveActionTextPrevious ?? (moveActionTextPrevious = new DelegateCommand<String>(MoveActionTextPreviousExecute, MoveActionTextPreviousCanExecute)); }
        }

        /// <summary>
        /// Gets the Retry Commissioning Command property.
        /// </summary>
        public ICommand RetryCommissioning
        {
            get { return retryCommissioning ?? (retryCommissioning = new DelegateCommand(RetryCommissioningExecute, RetryCommissioningCanExecute)); }
        }

        /// <summary>
        /// Gets the Cancel Commissioning Command property.
        /// </summary>
        public ICommand CancelCommissioning
        {
            get { return cancelCommissioning ?? (cancelCommissioning = new DelegateCommand(CancelCommissioningExecute, CancelCommissioningCanExecute)); }
        }

        /// <summary>
        /// Gets the Cancel All Commissioning Command property.
        /// </summary>
        public ICommand CancelAllCommissioning
        {
            get { return cancelAllCommissioning ?? (cancelAllCommissioning = new DelegateCommand(CancelAllCommissioningExecute)); }
        }

        /// <summary>
        /// Cancellation token for the commissioning tasks.
        /// </summary>
        private CancellationTokenSource cancellationToken;

        /// <summary>
        /// Gets/Sets the Cancellation Token property value.
        /// </summary>
        public CancellationTokenSource CancellationToken
        {
            get { return cancellationToken; }
            set
            {
                cancellationToken = value;
            }
        }

        /// <summary>
        /// Progress value of the device commissioning.
        /// </summary>
        private int progress;

        /// <summary>
        /// Gets/Sets progress value on the device commissioning.
        /// </summary>
        public int Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
                base.OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Progress color of the device commissioning.
        /// </summary>
        private Brush progressColor;
        /// <summary>
        /// Gets/Sets progress bar color of the device commissioning.
        /// </summary>
        public Brush ProgressColor
        {
            get { return progressColor; }
            set
            {
                if (progressColor != value)
                {
                    progressColor = value;
                    base.OnPropertyChanged("ProgressColor");
                }
            }
        }

        private readonly CommissioningViewModel commissioningViewModel;
        private const string ZallanexGrey = "#FF9FA0A4";
        private const string ZallanexGreen = "#FF4FA600";
        private const string ZallanexOrange = "#FFF4A100";
        private const string ZallanexRed = "#FFEB5B25";

        /// <summary>
        /// Applys the start state for device.
        /// </summary>
        public void ApplyStartStateForDevice()
        {
            Progress = 1;
            ProgressColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(DeviceViewModel.ZallanexOrange));
            ConfigurationStatus = JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.pending;
        }

        /// <summary>
        /// Indicates if the device is addressed or not.
        /// </summary>
        public bool AddressOnly { get; set; }

        /// <summary>
        /// Gets/Sets the IsAddressedButNotCommissioned value.
        /// </summary>
        private bool isAddressedButNotCommissioned;
        public bool IsAddressedButNotCommissioned
        {
            get
            {
                return isAddressedButNotCommissioned;
            }
            set
            {
                isAddressedButNotCommissioned = value;
                base.OnPropertyChanged("IsAddressedButNotCommissioned");
            }
        }

        /// <summary>
        /// Gets/Sets the FlagAllCommissioningCancelled value.
        /// </summary>
        public bool FlagAllCommissioningCancelled { get; set; }


        /// <summary>
        /// Cancel commissions being done on the device.
        /// </summary>
        public void CancelCommissions()
        {
            if (CancellationToken != null)
            {
                CancellationToken.Cancel();
                IsBeingCommissioned = false;
            }
        }

        /// <summary>
        /// Apply unconfigure procedure.
        /// </summary>
        public void ApplyUnconfigure()
        {
            BusDeviceDesigner.SetBusState(welsariaDevice, BusDeviceBusState.Unconfigured, true);
            if (ControllerData != null)
            {
                welsariaDevice.Save();
            }
            IsAddressedButNotCommissioned = false;
        }

        /// <summary>
        /// Gets/Sets the IsControllerCommissioned value.
        /// </summary>
        public bool IsControllerCommissioned { get; set; }

        /// <summary>
        /// Gets/Sets the Welsaria BusDevice value.
        /// </summary>
        private BusDevice welsariaDevice;

        public BusDevice WelsariaDevice
        {
            get { return welsariaDevice; }
            set { welsariaDevice = value; }
        }

        /// <summary>
        /// Gets the ControllerData value.
        /// </summary>
        public Controller ControllerData { get; internal set; }

        /// <summary>
        /// Gets/Sets the ControllerGroupAddresses value.
        /// </summary>
        private List<GroupAddress> controllerGroupAddresses;

        public List<GroupAddress> ControllerGroupAddresses
        {
            get { return controllerGroupAddresses; }
            set { controllerGroupAddresses = value; }
        }

        private readonly Installation installation;
        public DeviceViewModel(CommissioningViewModel commissioningVM, SortedList<Int32, string> _actions, Installation installation)
        {
            Id = Interlocked.Increment(ref m_Counter);
            this.installation = installation;
            this.commissioningViewModel = commissioningVM;
            this.ConfigurationStatus = JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.notConfigured;

            Color color = (Color)ColorConverter.ConvertFromString(DeviceViewModel.ZallanexGrey);
            this.ProgressColor = new SolidColorBrush(color);

            this.HyperlinkVisible = false;
            this.actions = _actions;
            ActionText = Actions[0];
        }

        /// <summary>
        /// Event handler for user action to move the Action Text forwards.
        /// This will be called when user wants to move ahead the ActionText.
        /// </summary>
        /// <param name="currentAction"></param>
        private void MoveActionTextForwardExecute(string currentAction)
        {
            int index = Actions.IndexOfValue(currentAction);
            if (Actions.ContainsKey(index + 1))
            {
                ActionText = Actions.Values[index + 1];
                if (this.ActionText2 != string.Empty)
                {
                    this.HyperlinkVisible = false;
                }
            }
        }

        /// <summary>
        /// Event handler for user action to move the Action Text Behind.
        /// This will be called when user wants to move back the ActionText.
        /// </summary>
        /// <param name="currentAction"></param>
        private void MoveActionTextPreviousExecute(string currentAction)
        {
            int index = Actions.IndexOfValue(currentAction);
            if (Actions.ContainsKey(index - 1))
            {
                ActionText = Actions.Values[index - 1];
                if (this.ActionText2 != string.Empty)
                {
                    this.HyperlinkVisible = false;
                }
            }
        }

        /// <summary>
        /// Condition check performed before user can move the action text back.
        /// </summary>
        /// <param name="currentAction"></param>
        /// <returns></returns>
        private bool MoveActionTextPreviousCanExecute(string currentAction)
        {
            bool result = false;
            //Check if actions is not null and key value exist
            if (Actions != null && Actions.ContainsValue(currentAction))
            {
                int index = Actions.IndexOfValue(currentAction);
                if (Actions.ContainsKey(index - 1)) { result = true; }
            }
            return result;
        }

        /// <summary>
        /// Condition check performed before user can move the action text ahead.
        /// </summary>
        /// <param name="currentAction"></param>
        /// <returns></returns>
        private bool MoveActionTextNextCanExecute(string currentAction)
        {
            bool result = false;
            if (Actions != null && Actions.ContainsValue(currentAction))
            {
                int index = Actions.IndexOfValue(currentAction);
                if (Actions.ContainsKey(index + 1)) { result = true; }
            }
            return result;
        }

        /// <summary>
        /// Performs Application Action for retrying commission for the device.
        /// </summary>
        private bool RetryCommissioningCanExecute()
        {
            return !this.IsBeingCommissioned && !this.IsCommissioned && this.Progress != 100;
        }

        /// <summary>
        /// Performs Application Action for retrying commission for the device.
        /// </summary>
        private async void RetryCommissioningExecute()
        {
            if (this.ControllerData != null)
            {
                bool status = await ControllerHelper.CommissionControllerAsync(this.ControllerData, this, installation);
                if (status)
                {
                    this.commissioningViewModel.ApplyDeviceIsCommissioned(this);
                }

                return;
            }

            await CommissionHelpers.KnxDeviceHelper.CommissionDeviceAsync(commissioningViewModel, this, this.installation, !(this.AddressOnly),
                false, false, this.ForUnload, true);
        }

        /// <summary>
        /// Can the selected device be cancelled
        /// </summary>
        /// <returns></returns>
        private bool CancelCommissioningCanExecute()
        {
            //Verify the following Device are not being cancelled:
            // LSS100 and 36170-00.REG
            return this.IsBeingCommissioned && (!Reference.Contains("LSS100") && !Reference.Equals("36170-00.REG"));
        }

        /// <summary>
        /// Performs Cancel Commissioning.
        /// </summary>
        private void CancelCommissioningExecute()
        {
            this.CancelCommissions();
        }

        /// <summary>
        /// Performs Cancel Commission Action.
        /// </summary>
        private void CancelAllCommissioningExecute()
        {
            this.CancelCommissions();
            this.FlagAllCommissioningCancelled = true;
            this.commissioningViewModel.AddressingModal.Close();
        }
    }
}
