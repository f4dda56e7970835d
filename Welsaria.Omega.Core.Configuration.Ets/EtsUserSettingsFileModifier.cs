/*
 * Rewrites settings in an XML user settings file so the target application runs without its usual
 * prompts, and points its bus connection at the given interface. ApplyHiddenMode loads the file
 * into one XmlDocument, runs each setter on it in a fixed order, and saves it only once all of
 * them have returned. A missing required element throws KeyNotFoundException before the save, so
 * the user settings file on disk stays as it was. Connection parameters are built from XML
 * templates in the resources, filled with the interface values, and stored as escaped text in one
 * settings node. For IP tunnelling, a second file under CommonApplicationData is also overwritten.
 */
using Welsaria.Omega.Core.Configuration.Ets.Properties;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Applies ETS parameters in an XML file of a PC.
    /// /!\ Developed without an official ETS API, this class adapts the user settings XML file.
    /// This code could be required to be updated for new ETS version.
    /// </summary>
    internal class EtsUserSettingsFileModifier
    {
        /// <summary>
        /// Gets the path of the ETS user settings file.
        /// </summary>
        public string FilePath { get; }

        /// <summary>
        /// Instantiates a new object to update the ETS user settings.
        /// </summary>
        /// <param name="userSettingsFilePath">The path of the ETS user settings file.</param>
        public EtsUserSettingsFileModifier(string userSettingsFilePath)
        {
            FilePath = System.IO.Path.Combine(userSettingsFilePath, "user.settings");
        }

        /// <summary>
        /// Modifies ETS preferences to hide unnecessary dialogs.
        /// </summary>
        /// <param name="busInterface">The KNX bus interface to configure.</param>
        public void ApplyHiddenMode(EtsBusInterface busInterface)
        {
            XmlDocument doc = new XmlDocument();
            // Load throws if the file is missing or is not well-formed XML, and nothing is written
            // in that case.
            doc.Load(FilePath);

            // All setters edit the same in-memory document, so an exception in any of them skips
            // the Save below.
            SetSplashScreenMode(doc, false);
            SetAutomaticUpdate(doc, false);
            // An interface that is neither USB nor IP tunnelling leaves the connection node
            // unchanged, but the node must still exist or this call throws.
            SetFalconConnectionParameters(doc, busInterface);
            // Unlike the other setters, this one never throws when a setting is absent.
            SetTopologyCheck(doc, false);
            SetCompatibility(doc, compatible: true);

            // The whole document is written back, overwriting the original file.
            doc.Save(FilePath);
        }

        private void SetSplashScreenMode(XmlDocument userSettingsXmlDoc, bool showSplashScreen)
        {
            // SetBoolean returns false when the element is absent, which is turned into an
            // exception naming the path and the file.
            if (!SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/Presentation/ShowSplashScreen", showSplashScreen))
            {
                throw new KeyNotFoundException($"//EtsUserSettings/Presentation/ShowSplashScreen not found in {FilePath}");
            }
        }

        /// <summary>
        /// One flag drives three settings, checked in order; if a later one is missing, the earlier
        /// changes exist only in memory and are never saved.
        /// </summary>
        private void SetAutomaticUpdate(XmlDocument userSettingsXmlDoc, bool automatic)
        {
            if (!SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/Update/AutomaticSoftwareUpdates", automatic))
            {
                throw new KeyNotFoundException($"//EtsUserSettings/Update/AutomaticSoftwareUpdates not found in {FilePath}");
            }

            if (!SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ManagementData/CheckForUpdates", automatic))
            {
                throw new KeyNotFoundException($"//EtsUserSettings/ManagementData/CheckForUpdates not found in {FilePath}");
            }

            if (!SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/OnlineCatalog/EnableOnlineCatalog", automatic))
            {
                throw new KeyNotFoundException($"//EtsUserSettings/OnlineCatalog/EnableOnlineCatalog not found in {FilePath}");
            }
        }

        private void SetFalconConnectionParameters(XmlDocument userSettingsXmlDoc, EtsBusInterface busInterface)
        {
            // Only the first matching node is used if several exist.
            XmlNode connectionParameters = userSettingsXmlDoc.SelectSingleNode("//EtsUserSettings/Connection/FalconConnectionParametersForSerialization");
            if (connectionParameters == null)
            {
                throw new KeyNotFoundException($"//EtsUserSettings/Connection/FalconConnectionParametersForSerialization not found in {FilePath}");
            }

            if (busInterface is EtsUsbBusInterface)
            {
                SetUsbInterface(connectionParameters, (EtsUsbBusInterface)busInterface);
            }
            else if (busInterface is EtsIpTunnelingBusInterface)
            {
                SetIpTunnelingInterface(connectionParameters, (EtsIpTunnelingBusInterface)busInterface);
            }
        }

        private void SetUsbInterface(XmlNode connectionParameters, EtsUsbBusInterface intf)
        {
            // The new parameters come from a fresh template rather than from the node's current
            // content, so any earlier connection data is replaced entirely.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Resources.UsbParametersUser);

            XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
            // Binding the prefix lets XPath match the template elements that are in this
            // namespace; an unprefixed name would match only elements with no namespace.
            nsManager.AddNamespace("knxns", "http://schemas.datacontract.org/2004/07/Knx.Ets.ViewModel.OnlineOperations");

            XmlNode sParameters = doc.SelectSingleNode("//knxns:FalconOpenParameters.UserSettingsFalconParameters", nsManager);
            XmlNode sNode = sParameters.SelectSingleNode("knxns:IndividualAddress", nsManager);
            sNode.InnerText = intf.IndividualAddress;
            sNode = sParameters.SelectSingleNode("knxns:ManufacturerId", nsManager);
            // The manufacturer id is written twice, here and again inside Parameters below.
            sNode.InnerText = intf.ManufacturerId.ToString();

            sParameters = sParameters.SelectSingleNode("knxns:Parameters", nsManager);
            // These unprefixed names match only child elements with no namespace; if one is not
            // found, the next line throws NullReferenceException.
            sNode = sParameters.SelectSingleNode("Name", nsManager);
            sNode.InnerText = "Omega KNX/USB";
            sNode = sParameters.SelectSingleNode("DevicePath", nsManager);
            sNode.InnerText = intf.DevicePath;
            sNode = sParameters.SelectSingleNode("KnxManufacturerId", nsManager);
            sNode.InnerText = intf.ManufacturerId.ToString();

            // Assigning InnerText escapes the markup, so the settings node holds the serialized
            // template as text, e.g. "<" is stored as "&lt;".
            connectionParameters.InnerText = doc.OuterXml;
        }

        private void SetIpTunnelingInterface(XmlNode connectionParameters, EtsIpTunnelingBusInterface intf)
        {
            // The location is shared by all users of the machine, not per user like FilePath.
            string connectionPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "KNX\\ETS5\\BusConnections.xml");
            // CreateDirectory does nothing if the folder already exists, so this is safe to
            // repeat.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(connectionPath));
            // Any existing file is replaced by the template, discarding whatever connections it
            // held.
            System.IO.File.WriteAllText(connectionPath, Resources.IpTunnelingParametersGlobal);

            // Problem: ETS IP/Tunneling access modifies this file rather then the user settings...
            // So, first, a BusConnections file under ProgramData is modified
            XmlDocument globalDoc = new XmlDocument();
            // The template just written is read back from disk, edited and saved to the same path.
            globalDoc.Load(connectionPath);

            XmlNamespaceManager nsManager = new XmlNamespaceManager(globalDoc.NameTable);
            nsManager.AddNamespace("knx", "http://schemas.datacontract.org/2004/07/Knx.Ets.ViewModel.OnlineOperations");

            XmlNode sParameters = globalDoc.SelectSingleNode("//knx:ArrayOfFalconOpenParameters/knx:FalconOpenParameters", nsManager);
            XmlNode node = sParameters.SelectSingleNode("knx:IndividualAddress", nsManager);
            node.InnerText = intf.IndividualAddress;
            // Each address byte becomes two uppercase hex digits joined by colons, e.g. bytes
            // 0x00, 0x24, 0x6D, 0x01, 0x02, 0x0F give "00:24:6D:01:02:0F".
            string mac = string.Join(":", intf.MacAddress.GetAddressBytes().Select(b => b.ToString("X2")));
            node = sParameters.SelectSingleNode("knx:MacAddress", nsManager);
            node.InnerText = mac;

            sParameters = sParameters.SelectSingleNode("knx:Parameters", nsManager);
            // The same display name and MAC text are reused in both documents so the two entries
            // match.
            string name = "Omega KNX/IP";
            node = sParameters.SelectSingleNode("Name", nsManager);
            node.InnerText = name;
            node = sParameters.SelectSingleNode("IPAddress", nsManager);
            node.InnerText = intf.IpAddress.ToString();
            node = sParameters.SelectSingleNode("IPPort", nsManager);
            node.InnerText = intf.IpPort.ToString();

            // This file is saved immediately, so a later exception in ApplyHiddenMode does not
            // undo it even though the user settings file is then left unsaved.
            globalDoc.Save(connectionPath);

            // Second, Falcon access parameters are set
            XmlDocument doc = new XmlDocument();
            // A second template, with the same values as the shared file, is built for the user
            // settings node.
            doc.LoadXml(Resources.IpTunnelingParametersUser);

            nsManager = new XmlNamespaceManager(doc.NameTable);
            nsManager.AddNamespace("knx", "http://schemas.datacontract.org/2004/07/Knx.Ets.ViewModel.OnlineOperations");

            sParameters = doc.SelectSingleNode("//knx:FalconOpenParameters.UserSettingsFalconParameters", nsManager);
            node = sParameters.SelectSingleNode("knx:IndividualAddress", nsManager);
            node.InnerText = intf.IndividualAddress;
            node = sParameters.SelectSingleNode("knx:MacAddress", nsManager);
            node.InnerText = mac;

            sParameters = sParameters.SelectSingleNode("knx:Parameters", nsManager);
            node = sParameters.SelectSingleNode("Name", nsManager);
            node.InnerText = name;
            node = sParameters.SelectSingleNode("IPAddress", nsManager);
            node.InnerText = intf.IpAddress.ToString();
            node = sParameters.SelectSingleNode("IPPort", nsManager);
            node.InnerText = intf.IpPort.ToString();

            // As for USB, the filled template is stored as escaped text inside the user settings
            // node.
            connectionParameters.InnerText = doc.OuterXml;
        }

        private void SetTopologyCheck(XmlDocument userSettingsXmlDoc, bool enabled)
        {
            // Return values are ignored here, so a setting missing from the file is simply
            // skipped.
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/GroupActive", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/BackboneLineIpCheck", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/ChokeCountCheck", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/CouplerAddressCheck", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/PowerConsumptionCheck", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/RepeaterCheck", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/RouterTopologyCheck", enabled);
            SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/ProjectCheck/TopologyCheck/IdentifiersCheck", enabled);
        }

        private void SetCompatibility(XmlDocument userSettingsXmlDoc, bool compatible)
        {
            // As the compatibility is only one value for CPU-specific access, we definitely set the legacy behavior
            if (!SetBoolean(userSettingsXmlDoc, "//EtsUserSettings/Compatibility/EnableCompatibility", compatible))
            {
                throw new KeyNotFoundException($"//EtsUserSettings/Compatibility/EnableCompatibility not found in {FilePath}");
            }
        }

        private bool SetBoolean(XmlDocument xmlDoc, string path, bool value)
        {
            // The path starts at the document root and only the first match is changed; further
            // duplicates keep their old value.
            XmlNode node = xmlDoc.SelectSingleNode(path);
            if (node != null)
            {
                // bool.ToString gives "True" or "False", and lowering it gives "true" or "false",
                // the form the file expects.
                node.InnerText = value.ToString().ToLower();
                return true;
            }

            return false;
        }
    }
}
