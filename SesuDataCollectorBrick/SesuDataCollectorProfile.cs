using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;

namespace JaldeMex.SesuDataCollectorBrick
{
    public class SesuDataCollectorProfile
    {
        public const int MaxProfileDataValueLength = 2000;

        /// Hardware profile group.
        /// It contains static information about the PC where the product is being installed.
        private const string HardwareDataGroup = "HardwareData";

        /// General profile group.
        /// On the server, it may contains different blocks of data for the same ProductCode
        /// if the developer wants to notify several types of messages for the same product.
        private const string GeneralDataGroup = "GeneralData";

        /// SESU settings.
        private const string SesuSettingsDataGroup = "SesuSettings";

        /// SESU Product Code
        private const string SesuProductCode = "{5F8E992A-9492-471C-A412-684A0CAFAE44}";

        /// Registry key where the Server URL is hold.
        public const string FncUrlRegistryKeyName = @"Software\JaldeMex\Software Update\";

        /// Registry value where the Server URL is hold.
        public const string FncUrlRegistryValueName = "ServerURL";

        /// Production Server URL.
        public const string ProductionFncUrl = "https://www.update.jaldemex.com";

        private VelriVia.IConnect Connect { get; set; }
        private VelriVia.IProduct Product { get; set; }

        private string ProductCode { get; set; }
        private string ProductVersion { get; set; }

        private readonly Collection<string> _sesuProfileGroups = new Collection<string>()
        {
            HardwareDataGroup,
            GeneralDataGroup,
            SesuSettingsDataGroup
        };

        /// <summary>
        /// Profile of the product, through the connect client that SesuConnect uses (same identity and storage).
        /// </summary>
        public SesuDataCollectorProfile(Guid productCode, string productVersion)
            : this(VelriVia.ConnectFactory.GetConnect(VelriVia.IdentityClient.IdentityData, JaldeMex.SesuBrick.Constants.FncStoragePath),
                productCode, productVersion)
        {
        }

        internal SesuDataCollectorProfile(VelriVia.IConnect connect, Guid productCode,
            string productVersion)
        {
            // Upper case and Braces required.
            ProductCode = productCode.ToString("B").ToUpper(CultureInfo.InvariantCulture);
            ProductVersion = productVersion;
            Connect = connect;
            // Create the Product.
            RegisterProduct(ProductCode, ProductVersion);
        }

        private void RegisterProduct(string productCode, string productVersion)
        {
            if (Connect.GetProduct(productCode) != null)
            {
                // Remove already registered product for a new registration
                Connect.UnregisterProduct(Connect.GetProduct(productCode));
            }

            Product = Connect.RegisterProduct(productCode, productVersion, null, null);

            // Change NotificationServer from default to environment one if necessary.
            Product.NotificationServer = GetServer();
            Product.Comm.ProxyUseDefaultCredentials = true;
        }

        public string GetServer()
        {
            string server = ProductionFncUrl;
            try
            {
                using (RegistryKey localMachine =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey regKey = localMachine.OpenSubKey(FncUrlRegistryKeyName, false))
                {
                    if (regKey != null)
                    {
                        string urlValue = regKey.GetValue(FncUrlRegistryValueName, ProductionFncUrl).ToString();
                        server = urlValue;
                    }
                }
            }
            catch (Exception)
            {
                server = ProductionFncUrl;
            }

            return server;
        }

        /// <summary>
        /// Add(Only) the specified data to the profile.
        /// </summary>
        /// <param name="group">The section name in the ini file where the item will be added. </param>
        /// <param name="name">The name of the item to be added. </param>
        /// <param name="value">The value to add for the specified item name.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void CreateProfileData(string group, string name, string value)
        {
            CheckProfileGroupString(group);
            CheckProfileNameString(name);

            if (string.IsNullOrEmpty(value))
            {
                value = "#empty";
            }
            else if (value.Length > MaxProfileDataValueLength)
            {
                value = value.Substring(0, MaxProfileDataValueLength);
            }
            CreateProfileDataUnsafe(group, name, value);
        }

        /// <summary>
        /// Add(Only) the specified data to the profile.
        /// </summary>
        /// <param name="group">The section name in the ini file where the item will be added. </param>
        /// <param name="name">The name of the item to be added. </param>
        /// <param name="value">The value to add for the specified item name.</param>
        public void CreateProfileDataUnsafe(string group, string name, string value)
        {
            Product.Profile.SetItem(group, name, value);
        }

        /// <summary>
        /// Get an item value.
        /// </summary>
        /// <param name="group">The section name in the ini file. </param>
        /// <param name="name">The item name. </param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        public string GetProfileDataValue(string group, string name)
        {
            CheckProfileGroupString(group);
            CheckProfileNameString(name);

            return Product.Profile.GetItem(group, name);
        }

        /// <summary>
        /// Upload profile data for notification.
        /// </summary>
        public void UploadProfileData()
        {
            RegisterProduct(ProductCode, ProductVersion);
            Product.Profile.Upload(false);
        }

        /// <summary>
        /// Remove a data group.
        /// </summary>
        /// <param name="group">The group name to remove.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public void RemoveProfileDataGroup(string group)
        {
            CheckProfileGroupString(group);

            Product.Profile.RemoveGroup(group);
        }

        /// <summary>
        /// Remove a data item.
        /// </summary>
        /// <param name="group">The group name.</param>
        /// <param name="name">The data name to remove.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public void RemoveProfileDataValue(string group, string name)
        {
            CheckProfileGroupString(group);
            CheckProfileNameString(name);

            Product.Profile.RemoveItem(group, name);
        }
        
        private void CheckProfileGroupString(string stringToBeChecked)
        {
            if (string.IsNullOrEmpty(stringToBeChecked))
            {
                throw new ArgumentNullException("stringToBeChecked", "Arguments for profile data can not be null");
            }

            // Check conflict with SESU data.
            CheckConflictWithSesuData(stringToBeChecked);
        }

        private void CheckProfileNameString(string stringToBeChecked)
        {
            if (string.IsNullOrEmpty(stringToBeChecked))
            {
                throw new ArgumentNullException("stringToBeChecked", "Arguments for profile data can not be null");
            }
        }

        private void CheckConflictWithSesuData(string stringToBeChecked)
        {
            if (Product.Code != SesuProductCode &&
                _sesuProfileGroups.Any(x => x.Equals(stringToBeChecked, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException(
                    "This ProfileGroup is reserved for Sesu. ProductCode: " + SesuProductCode);
            }
        }
    }
}
