/*
 * Backs a dialog that shows a KNX device's area and line and lets the user edit its individual
 * address number. The constructor reads the area, line and current address from the device's
 * SModeDevice. WPF validation then queries the IDataErrorInfo indexer, which checks the typed
 * Address and, as side effects, sets ErrorMessage and IsValid. The Ok command's CanExecute reads
 * IsValid, so the Ok button follows the last validation result. Ok and Cancel both store a
 * DialogResult in ButtonResult and then call CloseModal.
 */
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.KnxTopology.Models;
using JaldeMex.Omega.UI.Panels.Resources;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Panels.KnxTopology
{
    public class DevicePhysicalAddressViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        #region Private Properties

        /// <summary>
        /// Source of all address data; both the indexer and GetPhysicalAddress reach its
        /// BusDevice.PhysicalDevice as an SModeDevice.
        /// </summary>
        private KnxDevice device;
        private string address;
        private string errorMessage;
        private bool isValid;
        private ICommand ok;
        private ICommand cancel;

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Filled once by GetPhysicalAddress; setting Area or Line later raises no change
        /// notification.
        /// </summary>
        public string Area { get; set; }

        public string Line { get; set; }

        public KnxDevice Device
        {
            get { return device; }
            set
            {
                device = value;
                OnPropertyChanged("Device");
            }
        }

        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                if (address != value)
                {
                    address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        /// <summary>
        /// Always null, because errors are reported only per property, through the indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Runs each time the binding validates a property, and it changes ErrorMessage and IsValid
        /// as it goes.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Check all the rules on the address
                if (columnName == "Address")
                {
                    // This local hides the field of the same name; its Line is the line on which
                    // the free-address check looks.
                    SModeDevice device = this.device.BusDevice.PhysicalDevice as SModeDevice;

                    // Not empty rule
                    if (Address.Trim() == string.Empty)
                    {
                        IsValid = false;
                        ErrorMessage = Resources_Panel.txtErrorNotEmpty;
                        return ErrorMessage;
                    }
                    else
                    {
                        // Address has sense? 
                        try
                        {
                            // "12" gives 12, while text such as "abc", or a number too large for
                            // Int32, throws and is caught below.
                            int intAddress = Convert.ToInt32(Address);

                            // A nonzero result means the number is already taken on the device's
                            // line. This test runs before the range test, so a value such as 300
                            // is checked for being free first and only then rejected as out of
                            // range.
                            if (SModeDeviceDesigner.CheckAddressFree(this.device.BusDevice, device.Line, intAddress) != 0)
                            {
                                ErrorMessage = Resources_Panel.txtErrorPhysicalAddress;
                                IsValid = false;
                                return ErrorMessage;
                            }
                            else if (intAddress < 0 || intAddress > 255)
                            {
                                ErrorMessage = Resources_Panel.txtErrorPhysicalAddressRange;
                                IsValid = false;
                                return ErrorMessage;
                            }

                        }
                        catch (Exception)
                        {
                            // Every exception raised inside the try block ends here with this
                            // message, not only a format error.
                            ErrorMessage = Resources_Panel.txtErrorPhysicalAddressNotNumber;
                            IsValid = false;
                            return ErrorMessage;
                        }
                    }
                }

                // If there is not error
                ErrorMessage = string.Empty;
                // Reached when Address passes every check, and also for any other column name,
                // which likewise clears the error and sets IsValid true.
                IsValid = true;
                return null;
            }
        }


        #endregion Public Properties

        #region Commands

        /// <summary>
        /// Gets the Ok command.
        /// </summary>
        public ICommand Ok
        {
            // Built once on first access and then reused; OkCanExecute links the button's enabled
            // state to IsValid.
            get { return ok ?? (ok = new DelegateCommand(OkExecute, OkCanExecute)); }
        }

        /// <summary>
        /// Gets the Cancel command.
        /// </summary>
        public ICommand Cancel
        {
            get { return cancel ?? (cancel = new DelegateCommand(CancelExecute)); }
        }

        #endregion Commands

        #region Public Properties

        public DialogResult ButtonResult { get; set; }

        /// <summary>
        /// The owner must assign this before Ok or Cancel runs, because both commands invoke it
        /// directly.
        /// </summary>
        public Action CloseModal { get; set; }

        #endregion Public Properties

        #region Constructor
        public DevicePhysicalAddressViewModel(KnxDevice device)
        {
            this.device = device;
            // Address gets its value here, so the first validation sees the device's current
            // number.
            GetPhysicalAddress();
            
        }
        #endregion Constructor

        #region Private method


        private void GetPhysicalAddress()
        {
            // The line address string is split at '.': for "1.2", Area becomes "1" and Line
            // becomes "2". The cast throws if the physical device is not an SModeDevice.
            string[] physicalAddress = LineDesigner.AddressToString(((SModeDevice)device.BusDevice.PhysicalDevice).Line.Address).Split('.');
            Area = physicalAddress[0];
            Line = physicalAddress[1];
            // Ia is written as decimal text, which is the same form the indexer parses back.
            Address = ((SModeDevice)device.BusDevice.PhysicalDevice).Ia.ToString();
        }
        #endregion Private method

        #region OkCommand

        private void OkExecute()
        {
            ButtonResult = DialogResult.Ok;
            CloseModal();
        }

        private bool OkCanExecute()
        {
            return IsValid;
        }

        #endregion OkCommand

        #region CancelCommand

        private void CancelExecute()
        {
            ButtonResult = DialogResult.Cancel;
            CloseModal();
        }

        #endregion CancelCommand
    }
}
