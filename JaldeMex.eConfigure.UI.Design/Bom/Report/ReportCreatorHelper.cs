/*
 * Builds a project report package: it writes PDF reports and a bill-of-materials CSV into a
 * temporary folder, then zips that folder where the user chooses. CreateReportZip drives the steps
 * in a fixed order, and every step writes into the same temporary folder. CreateZipFile runs last
 * because it packs that folder and then deletes it. Each step catches its own exceptions, logs
 * them and shows an error dialog, so one failing step does not stop the later ones. The class also
 * has name-building helpers that turn group addresses and devices into underscore-joined text
 * built from their domain hierarchy.
 */
using NLog;
using PdfSharp.Xps;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Services;
using AppSettings = JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Report;
using Welsaria.Omega.Core.Report.AbstractModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;

namespace JaldeMex.Omega.UI.Design.Bom.Report
{
    public static partial class ReportCreatorHelper
    {

       
        /// <summary>
        /// Shared by every catch block in the class; each failure is logged here before the error
        /// dialog is shown.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #region public


        /// <summary>
        /// Runs the full export against tempFolder, which the caller supplies and which is deleted
        /// when zipping ends, whether or not the user picks a destination.
        /// </summary>
        public static void CreateReportZip(OmegaProject project, string tempFolder)
        {

            // The device list is taken from the installation before any file is written, so the
            // CSV reflects the project as it was when the export started.
            List<BomDevice> allDroppedBusesInCurrentInstallation = GetAllDroppedBusesInCurrentInstallation(project);



            // The customer report (false) and the user report (true) go to separate files because
            // each gets its own name suffix.
            SaveReport(tempFolder, project, false);
            SaveReport(tempFolder, project, true);


            // Called with the same folder so that anything it writes there is included in the zip
            // created below.
            GroupAddressExportInEsf(tempFolder, project);

            CreateCSV(tempFolder, allDroppedBusesInCurrentInstallation, project);
            // Must stay last: it packs everything in tempFolder into the archive and then deletes
            // the folder.
            CreateZipFile(tempFolder, project);


           
        }

       
        #endregion


        #region private

        /// <summary>
        /// Returns one BomDevice for each real bus device in the installation. Entries that are not
        /// BusDevice instances, and bus devices whose BusType is VIRTUAL, are skipped. An
        /// installation with no such devices yields an empty list, and the CSV then holds only its
        /// header.
        /// </summary>
        private static List<BomDevice> GetAllDroppedBusesInCurrentInstallation(OmegaProject project)
        {

           
            List<AbstractDevice> busDevices = project.Installation.GetDevices(DeviceType.BusDevice).ToList();

            List<BomDevice> allDroppedBusesInCurrentInstallation = new List<BomDevice>();

            foreach (AbstractDevice abstractDevice in busDevices)
            {
                BusDevice device = abstractDevice as BusDevice;
                if ((device != null) && device.BusType != BusType.VIRTUAL)
                {
                    BomDevice bomDevice = new BomDevice(device);
                    allDroppedBusesInCurrentInstallation.Add(bomDevice);
                }
            }

            return allDroppedBusesInCurrentInstallation;

        }

        

        /// <summary>
        /// Builds a text name for a group address and returns it with the raw address and a flag.
        /// The flag is true only when the address's own device sits in a KnxGroupAddress domain.
        /// With namesForETS the text is only the built name; otherwise it is a tab-separated line
        /// for an export table.
        /// </summary>
        public static Tuple<string, int, bool> GetNameFromGa(GroupAddress ga, bool namesForETS = false)
        {
            string actuatorName = string.Empty;
            bool isInMedia = false;
            bool isSupervission = false;
            // With no owning device, the actuator prefix stays empty and both flags stay false, so
            // the name is built from the link members only.
            if (ga.Device != null)
            {
                actuatorName = GetDomainName(ga.Device);
                isInMedia = ga.Device.Domain.DomainType == DomainType.KnxGroupAddress;
                isSupervission = ga.IsSupervision;
            }



            string result = string.Empty;
           

            bool first = true;

            //check if every GA is an actuator
            bool everyGAisActuator = ga.Link.GetMembers(FunctionType.KnxGroupAddress).All(gaMember => gaMember.Function.Device.DeviceType == DeviceType.BusDevice);



            // For a supervision address, the name comes from the first function connected to its
            // function, or from the function itself if none is connected, e.g. "Floor1_Kitchen" +
            // "_" + "Status" gives "Floor1_Kitchen_Status".
            if (isSupervission)
            {


                IFunction connectedFunction = ga.Function.GetConnectedFunctions().FirstOrDefault() ?? ga.Function;
                string connectedDeviceName = GetDomainName(connectedFunction.Device);
                string connectedFunctionName = connectedFunction.Name;
                result += connectedDeviceName + "_" + connectedFunctionName;
            }
            else
            {
                // Members are walked in link order. The first member whose device is not a power
                // device ends the loop, after adding "domain_deviceName" only if every member's
                // device is a bus device. Power-device members before it are appended as
                // "domain_function".
                foreach (AbstractLinkMember member in ga.Link.GetMembers(FunctionType.KnxGroupAddress))
                {
                    string deviceName = string.Empty;

                    deviceName = GetDomainName(member.Function.Device);

                    string funcName = member.Function.Name;



                    if (member.Function.Device.DeviceType != DeviceType.PowerDevice)
                    {

                        if (everyGAisActuator)
                        {
                            string sensorName = string.Empty;

                            if (member.Function.Device != null && member.Function.Device.Name != null)
                            {
                                sensorName = member.Function.Device.Name;
                            }

                            result += deviceName + "_" + sensorName;
                        }

                        break;
                    }
                    else
                    {
                        // The first appended entry gets a leading "_" only if text is already
                        // present; later entries are separated by ";". For example, two
                        // power-device members in "House_Floor1_Kitchen" with functions "Light"
                        // and "Spot" give "House_Floor1_Kitchen_Light;House_Floor1_Kitchen_Spot".
                        string edStr = string.Empty;
                        if (first)
                        {
                            if (!result.Equals(string.Empty))
                            {
                                edStr = @"_";
                            }
                        }
                        else
                        {
                            edStr = ";";
                        }
                        result += edStr + deviceName + "_" + funcName;
                        first = false;
                    }
                }
            }













            // First throws if no datapoint of the channel type has the address's DatapointId, so
            // that id must exist in the channel type's list.
            var datapoint = ga.Function.Channel.Type.Datapoints.First(dp => dp.Id == ga.DatapointId);
          

            // The size of the main datapoint drives the size label used in the non-ETS output
            // line.
            string valueInDpt = GetStringDptFromDptSize(datapoint.MainCC.Size);

            string datapointName = datapoint.MainCC.Abbrev + " (" + LocalizationManager.Label(datapoint.MainCC) + ")";

            // Appends "_" followed by the abbreviation and the localized label in parentheses,
            // e.g. "_Light_Spot" becomes "_Light_Spot_DPT1 (Switch)" with those example values.
            result += datapointName != null ? "_" + datapointName : null;




            if (namesForETS)
            {
                return new Tuple<string, int, bool>(string.Format("{0}", result), ga.Address, isInMedia);
            }
            else
            {
                // Produces "actuator.address<TAB>name<TAB>Uncertain (size)<TAB>Low<TAB>", with the
                // address formatted by Strings.GaToString and the size label from
                // GetStringDptFromDptSize.
                return new Tuple<string, int, bool>(string.Format("{0}.{1}\t{2}\tUncertain {3}\tLow\t", actuatorName, Strings.GaToString(ga.Address), result, valueInDpt), ga.Address, isInMedia);
            }


        }


        /// <summary>
        /// Joins the domain path of the device with its name by "_". A null name gives a trailing
        /// "_", e.g. "House_Floor1_Kitchen_".
        /// </summary>
        private static string GetDomainAndName(BusDevice device)
        {
            string deviceName = string.Empty;

            string domainName = GetDomainName(device);

            string devName = string.Empty;


            if (device != null && device.Name != null)
            {
                devName = device.Name;
            }


            deviceName = domainName + "_" + devName;

            return deviceName;
        }



        /// <summary>
        /// Removes every panel connector of the function that has no power device, then returns the
        /// name of the first power device on the first connector. With no connectors it returns the
        /// name of a freshly constructed PowerDevice.
        /// </summary>
        private static string GetAssociatedProduct(BusFunction busFunc)
        {

            var panels = busFunc.GetPanelConnectors();
            var device = new PowerDevice();


            if (panels != null && panels.Any() && panels.First() != null)
            {
                foreach (var p in panels)
                {
                    if (p.GetPowerDevices(true).FirstOrDefault() == null)
                    {
                        // The delete step changes the design itself, so calling this method
                        // modifies the project as well as reading a name.
                        PanelDesigner.DeletePanelConnector(p.Domain, p);
                    }
                }
                
                var panel = panels.FirstOrDefault();
                if (panel != null)
                {
                    device = panel.GetPowerDevices(true).FirstOrDefault();
                }
            }

            return device.Name;
        }


        /// <summary>
        /// Concatenates "domain_function" for every function connected to any function of the
        /// device, joined by "_", e.g. "House_Floor1_Kitchen_Light_House_Floor1_Hall_Spot". If the
        /// bus device has no Product, the result is empty.
        /// </summary>
        private static string GetLoadsInActuatorName(AbstractDevice device)
        {

            string result = string.Empty;
            BusDevice bDevice = device as BusDevice;


            if (bDevice.Product != null)
            {
                IEnumerable<IFunction> functions = bDevice.GetFunctions();
                
                foreach (var f2 in functions)
                {
                    IEnumerable<IFunction> connectedFunctions = f2.GetConnectedFunctions();
                    foreach (var firstOrDefault in connectedFunctions)
                    {
                        var domainAndName = GetDomainName(firstOrDefault.Device);
                        // The first entry is written without a leading separator; every later
                        // entry is prefixed with "_".
                        if (result == string.Empty)
                        {
                            result += domainAndName + "_" + firstOrDefault.Name;
                        }
                        else
                        {
                            result += "_" + domainAndName + "_" + firstOrDefault.Name;
                        }
                        
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Turns the device's domain into a path string whose form depends on the domain type. Any
        /// other type, or a Room without a grandparent, yields an empty string.
        /// </summary>
        private static string GetDomainName(AbstractDevice device)
        {
            Domain domain = device.Domain;

            string result = string.Empty;

            // Function domains give "parent_name"; a Room "Kitchen" under "Floor1" under "House"
            // gives "House_Floor1_Kitchen".
            if (domain.DomainType == DomainType.Function)
            {
                result = domain.Parent.Name + "_" + domain.Name;// domainType function
            }
            else if (domain.DomainType == DomainType.Room && domain.Parent.Parent != null) // domainType Room
            {
                result = domain.Parent.Parent.Name + "_" + domain.Parent.Name + "_" + domain.Name;
            }
            else if (domain.DomainType == DomainType.Media)
            {
                result = domain.Name;
            }
            else if (domain.DomainType == DomainType.KnxGroupAddress)
            {
                // For group-address domains, the device name is added after the domain name
                // instead of a parent path.
                string groupAddressName = device.Name;
                result = domain.Name + "_" + groupAddressName;
            }

            return result;
        }

        /// <summary>
        /// Maps a datapoint size in bits to a display label, e.g. 16 becomes "(2 Byte)". Any size
        /// not listed, such as 2 or 64, falls back to "(1 Bit)".
        /// </summary>
        private static string GetStringDptFromDptSize(int datapointDptSize)
        {
            switch (datapointDptSize)
            {
                case 1: //bit
                    return "(1 Bit)";
                case 4: // 4bits
                    return "(4 Bit)";
                case 8: //BYTE
                    return "(1 Byte)";
                case 16://2BYTE
                    return "(2 Byte)";
                case 24://3BYTE
                    return "(3 Byte)";
                case 32://4BYTE
                    return "(4 Byte)";
                default:
                    return "(1 Bit)";
            }
        }

        /// <summary>
        /// Renders one report into tempFolderPath as "&lt;project&gt;_User Report.pdf" or
        /// "&lt;project&gt;_Customer Report.pdf". It first writes an .oxps file, converts that file
        /// to PDF and then deletes the .oxps. Failures are logged and shown but not rethrown, so
        /// the export carries on.
        /// </summary>
        private static void SaveReport(string tempFolderPath, OmegaProject project, bool usertemplate)
        {

            try
            {
                string projectName = project.Project.ProjectName;
                if (usertemplate)
                {
                    projectName += "_User Report";
                }
                else
                {
                    projectName += "_Customer Report";
                }

                

                // The width and height passed here are handed unchanged to the report builder's
                // GetPrintableDocument.
                var page = CreateReportDocument(793.632, 1122.432, project, usertemplate);
                string xpsFilePath = Path.Combine(tempFolderPath, projectName + ".oxps");
                // The stream, package and XpsDocument are nested so that each one is closed before
                // the one it wraps.
                using (FileStream fs = new FileStream(xpsFilePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    using (Package package = Package.Open(fs, FileMode.Create, FileAccess.ReadWrite))
                    {
                        using (XpsDocument xpsDoc = new XpsDocument(package, CompressionOption.Normal))
                        {
                            XpsSerializationManager serializationManager = new XpsSerializationManager(new XpsPackagingPolicy(xpsDoc), false);
                            serializationManager.SaveAsXaml(page);
                            // Commit flushes the serialized pages into the package; without it the
                            // .oxps would lack the report content when the converter reads it.
                            serializationManager.Commit();
                        }
                    }
                }

                string pdfFilePath = Path.Combine(tempFolderPath, projectName + ".pdf");
                // The converter reads the .oxps from disk, which is why the using blocks above
                // must finish before this line runs.
                XpsConverter.Convert(xpsFilePath, pdfFilePath, 0);
                // Only the PDF is meant to reach the zip, so the intermediate file is removed from
                // the folder that gets packed.
                File.Delete(xpsFilePath);
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while saving PDF report: {0} ", e);
                var msg = Resources_Design.msgErrorSaveReport;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, msg, true,
                    Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
            }
        }

        /// <summary>
        /// Builds a paginated report from an XSLT template and the installation model, and returns
        /// null if the template file is missing or rendering fails. The user template also receives
        /// the extra validation and UI labels.
        /// </summary>
        private static DocumentPaginator CreateReportDocument(double pageWidth, double pageHeight, OmegaProject project, bool userTemplate)
        {
            string template;
            if (userTemplate)
            {
                template = "endUserReportTemplate.xslt";
            }
            else
            {
                template = "installationReportTemplate.xslt";
            }


            string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Templates are looked up in Bom\Report next to the executing assembly, not in the
            // working directory.
            string templatePath = Path.Combine(appPath, "Bom\\Report", template);
            if (!File.Exists(templatePath))
            {
                return null;
            }

            //Open  template and logo files.
            var xslt = new FileStream(templatePath, FileMode.Open, FileAccess.Read);
            string logoPath = "Images\\Logo-JaldeMex.png";
            // The logo stream is opened before the using blocks below, so if opening it throws,
            // the template stream opened above is not disposed there.
            var logo = new FileStream(Path.Combine(appPath, logoPath), FileMode.Open, FileAccess.Read);

            using (xslt)
            {
                using (logo)
                {
                    // HasValidTopology treats every non-TP device as valid. A TP device counts as
                    // valid when its line address is above 0 or its segment differs from 0x04.
                    var builder = new ReportBuilder(project.Installation, xslt)
                    {
                        CorporateLogo = logo,
                        // Filter invalid topologies
                        HasValidTopology = device => device.BusType != BusType.TP || ((SModeDevice)device.PhysicalDevice).Line?.Address > 0 || ((SModeDevice)device.PhysicalDevice).Segment != 0x04
                    };

                    //Add metadata to the report model.
                    builder.Metadata.Add("company", AppSettings.Preferences.Instance.Infos.CompanyName);

                    // These metadata keys are the names the XSLT template reads. Renaming a key
                    // here without changing the template drops that value from the report.
                    builder.Metadata.Add("project", project.Project.LastSaveProjectName);
                    builder.Metadata.Add("projectType", project.Project.ProjectType.ToString());

                    builder.Metadata.Add("customer", project.Project.CustomerName);
                    builder.Metadata.Add("address", project.Project.CustomerAddress);
                    builder.Metadata.Add("city", project.Project.CustomerTown);

                    // Uses the country enum when one is set, and otherwise the older numeric index
                    // stored on the project.
                    var country = (project.Project.CustomerCountry != AppSettings.CountryEnum.None) ? AppSettings.CountryTemp.GetCountryByEnum(project.Project.CustomerCountry) : AppSettings.CountryTemp.GetCountryFromOldIndex(project.Project.CustomerCountryIndex);
                    builder.Metadata.Add("country", country.ToString());

                    // The invariant culture keeps "." as the decimal separator whatever the UI
                    // culture, e.g. 120.5 becomes "120.5 m²".
                    builder.Metadata.Add("area", project.Project.Surface.ToString(CultureInfo.InvariantCulture) + " m²");
                    // The date uses the current culture's short format, so the report shows it as
                    // the user's locale writes it.
                    builder.Metadata.Add("date", DateTime.Today.ToShortDateString());

                    //Add I18N metadata to the report model.
                    builder.Metadata.Add("i18n.reportTitle", (userTemplate) ? Resources_Design.txtUserReport : Resources_Design.txtInstallationReport);
                    builder.Metadata.Add("i18n.contact", Resources_Design.txtReportContact);
                    builder.Metadata.Add("i18n.projectAddress", Resources_Design.txtReportAddress);
                    builder.Metadata.Add("i18n.city", Resources_Design.txtReportCity);
                    builder.Metadata.Add("i18n.country", Resources_Design.txtReportCountry);
                    builder.Metadata.Add("i18n.projectArea", Resources_Design.txtReportArea);
                    builder.Metadata.Add("i18n.inventoryTitle", Resources_Design.txtReportlistDevices);
                    builder.Metadata.Add("i18n.deviceReference", Resources_Design.txtReportReference);
                    builder.Metadata.Add("i18n.deviceDesignation", Resources_Design.txtReportDesignation);
                    builder.Metadata.Add("i18n.quantity", Resources_Design.txtReportQuantity);
                    builder.Metadata.Add("i18n.consumption", Resources_Design.txtReportConsumption);
                    builder.Metadata.Add("i18n.nbModules", Resources_Design.txtReportModules);
                    builder.Metadata.Add("i18n.topologyTitle", Resources_Design.txtReportTopology);
                    builder.Metadata.Add("i18n.invalidTopology", Resources_Design.txtReportInvalidTopology);
                    builder.Metadata.Add("i18n.segment", Resources_Design.txtReportSegment);                    
                    builder.Metadata.Add("i18n.loadsTitle", (userTemplate) ?  Resources_Design.txtReportUserListLoads : Resources_Design.txtReportListLoads);
                    builder.Metadata.Add("i18n.panelsTitle", Resources_Design.txtReportPanelwiring);
                    builder.Metadata.Add("i18n.generalDevices", Resources_Design.txtReportGeneralDevices);
                    builder.Metadata.Add("i18n.controllers", Resources_Design.txtReportControllers);
                    builder.Metadata.Add("i18n.linksTitle", (userTemplate)  ? Resources_Design.txtReportUserFloorInstall : Resources_Design.txtReportFloorInstall);
                    builder.Metadata.Add("i18n.channel", Resources_Design.txtReportChannel);
                    builder.Metadata.Add("i18n.parameters", Resources_Design.txtReportParameters);
                    builder.Metadata.Add("i18n.connectedLoads", Resources_Design.txtReportConnectLoads);
                    builder.Metadata.Add("i18n.deviceParameters", Resources_Design.txtReportGeneral);
                    builder.Metadata.Add("i18n.preset", Resources_Design.txtReportPreset);
                    builder.Metadata.Add("i18n.scenesTitle", Resources_Design.txtReportScenes);
                    builder.Metadata.Add("i18n.inputs", Resources_Design.txtReportInputs);
                    builder.Metadata.Add("i18n.outputs", Resources_Design.txtReportOutputs);
                    builder.Metadata.Add("i18n.valueOff", Resources_Design.txtReportOff);
                    builder.Metadata.Add("i18n.valueOn", Resources_Design.txtReportOn);
                    builder.Metadata.Add("i18n.valueOpened", Resources_Design.txtReportOpened);
                    builder.Metadata.Add("i18n.valueClosed", Resources_Design.txtReportClosed);
                    builder.Metadata.Add("i18n.valueComfort", Resources_Design.txtReportComfort);
                    builder.Metadata.Add("i18n.valueStandby", Resources_Design.txtReportStandby);
                    builder.Metadata.Add("i18n.valueNight", Resources_Design.txtReportNight);
                    builder.Metadata.Add("i18n.valueProtection", Resources_Design.txtReportProtection);
                    // Only the user template gets these keys; the customer template is built
                    // without them.
                    if (userTemplate)
                    {
                        builder.Metadata.Add("i18n.validation", Resources_Design.txtReportUservalidation);
                        builder.Metadata.Add("i18n.feedback", Resources_Design.txtReportUserfeedback);
                        builder.Metadata.Add("i18n.validation.loads", Resources_Design.txtReportUservalidationloads);
                        builder.Metadata.Add("i18n.validation.functions", Resources_Design.txtReportUservalfunctions);
                        builder.Metadata.Add("i18n.validation.ui", Resources_Design.txtReportUservalidationUi);
                        builder.Metadata.Add("i18n.isListComplete", Resources_Design.txtReportUserisListComplete);
                        builder.Metadata.Add("i18n.areYouSatisfied", Resources_Design.txtReportUserareYouSatisfied);
                        builder.Metadata.Add("i18n.yes", Resources_Design.txtReportUseryes);
                        builder.Metadata.Add("i18n.no", Resources_Design.txtReportUserNo);
                        builder.Metadata.Add("i18n.myNotes", Resources_Design.txtReportUsermyNotes);
                        builder.Metadata.Add("i18n.signature", Resources_Design.txtReportUsersignature);
                        builder.Metadata.Add("i18n.beforeInstallation", Resources_Design.txtReportUserbeforeInstallation);
                        builder.Metadata.Add("i18n.linksDevices", Resources_Design.txtReportUserlinksDevices);
                        builder.Metadata.Add("i18n.uiTitle", Resources_Design.txtReportUservalidationUi);
                        builder.Metadata.Add("i18n.uiDesc", Resources_Design.txtReportUseruiDesc);
                        builder.Metadata.Add("i18n.uiDevice", Resources_Design.txtReportUseruiDevice);
                        builder.Metadata.Add("i18n.uiOnOff", Resources_Design.txtReportUseruiOnOff);
                        builder.Metadata.Add("i18n.uiDimming", Resources_Design.txtReportUseruiDimming);
                        builder.Metadata.Add("i18n.uiFailure", Resources_Design.txtReportUseruiFailure);
                        builder.Metadata.Add("i18n.uiOpenClose", Resources_Design.txtReportUseruiOpenClose);
                        builder.Metadata.Add("i18n.uiHeight", Resources_Design.txtReportUseruiHeight);
                        builder.Metadata.Add("i18n.uiSlats", Resources_Design.txtReportUseruiSlats);
                        builder.Metadata.Add("i18n.uiIndicator", Resources_Design.txtReportUseruiIndicator);
                        builder.Metadata.Add("i18n.uiText", Resources_Design.txtReportUseruiText);
                        builder.Metadata.Add("i18n.uiSetpoint", Resources_Design.txtReportUseruiSetpoint);
                        builder.Metadata.Add("i18n.uiRoomTemperature", Resources_Design.txtReportUseruiRoomTemperature);
                        builder.Metadata.Add("i18n.uiMode", Resources_Design.txtReportUseruiMode);
                        builder.Metadata.Add("i18n.uiFanSpeed", Resources_Design.txtReportUseruiFanSpeed);
                        builder.Metadata.Add("i18n.uiTemperature", Resources_Design.txtReportUseruiTemperature);
                        builder.Metadata.Add("i18n.uiLuminosity", Resources_Design.txtReportUseruiLuminosity);
                        builder.Metadata.Add("i18n.uiWindSpeed", Resources_Design.txtReportUseruiWindSpeed);
                        builder.Metadata.Add("i18n.uiRain", Resources_Design.txtReportUseruiRain);
                        builder.Metadata.Add("i18n.uiAuto", Resources_Design.txtReportUseruiAuto);
                        builder.Metadata.Add("i18n.uiCO2", Resources_Design.txtReportUseruiCO2);
                        builder.Metadata.Add("i18n.uiHumidity", Resources_Design.txtReportUseruiHumidity);
                        builder.Metadata.Add("i18n.installationValidationTitle", Resources_Design.txtReportUserinstallationValidationTitle);
                    }
                    try
                    {
                        // The builder streams are still open here, because they are disposed only
                        // when the using blocks end.
                        return builder.GetPrintableDocument(pageWidth, pageHeight);
                    }
                    catch (Exception e)
                    {
                        logger.Error(e, "Error while creating report doc file: {0}", e);
                        var msg = Resources_Design.msgErrorCreateDocFileReport;
                        ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, msg, true,
                            Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
                        // The logo is closed here ahead of the using block, which disposes it
                        // again on the way out.
                        logo.Close();
                        return null;
                    }
                }
            }
        }


        /// <summary>
        /// Asks the user where to save the zip, packs the whole temporary folder into it and
        /// deletes the folder. If the dialog is cancelled, the folder is deleted without a zip
        /// being made.
        /// </summary>
        private static void CreateZipFile(string tempFolderPath, OmegaProject project)
        {
            try
            {
                // Clears any override cursor so the save dialog is not shown under a busy cursor
                // set by the caller.
                Mouse.OverrideCursor = null;

                //Crreate zip folder & save project report
                Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog()
                {
                    InitialDirectory = Convert.ToString(Environment.SpecialFolder.Personal)
                };
                // The suggested file name is "<project>_Report", and the zip filter is selected
                // first.
                save.FileName = project.Project.ProjectName + "_Report";
                save.Filter = "Zip Files (*.zip)|*.zip|All Files (*.*)|*.*";
                save.FilterIndex = 1;

                if (save.ShowDialog() == true)
                {
                    if (File.Exists(save.FileName))
                    {
                        // ZipFile.CreateFromDirectory throws if the target file already exists, so
                        // a file the user chose to overwrite is removed first.
                        File.Delete(save.FileName);
                    }

                    ZipFile.CreateFromDirectory(tempFolderPath, save.FileName);
                    // The folder is deleted only after the archive is created; if zipping throws,
                    // the catch below runs and the folder stays on disk.
                    Directory.Delete(tempFolderPath, true);
                }
                else if (Directory.Exists(tempFolderPath))
                {
                    Directory.Delete(tempFolderPath, true);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while creating zip file: {0}", e);
                var msg = Resources_Design.msgErrorCreateZipFile;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, msg, true,
                    Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
            }
        }




        /// <summary>
        /// Writes "&lt;project&gt;_BOM.csv" with one semicolon-separated line per distinct
        /// SelectedFinition, giving the key, the label of the first device in that group and the
        /// group's count. For example, three devices sharing the key "REF1" and labelled "Switch"
        /// give "REF1;Switch;3".
        /// </summary>
        private static void CreateCSV(string folderPath, List<BomDevice> droppedDevices, OmegaProject project)
        {

            try
            {
                // Groups keep the order in which their keys first appear in droppedDevices, so the
                // CSV rows follow the order of the installation's device list.
                List<string> droppedEquipmentList = droppedDevices.GroupBy(x => x.SelectedFinition, x => x.Label,
                (key, values) => key + ";" + string.Join(";", values.FirstOrDefault()) + ";" + values.Count()).ToList();




                string fileName = project.Project.ProjectName + "_BOM.csv";

                using (FileStream fs = new FileStream(Path.Combine(folderPath, fileName), FileMode.Create))
                {
                    // Encoding.UTF8 makes the writer emit a byte-order mark at the start of the
                    // file.
                    var writer = new StreamWriter(fs, Encoding.UTF8);

                    // The header uses the same ";" separator as the data rows and gives the
                    // reference, description and quantity column titles.
                    writer.WriteLine(Resources_Design.titleCommercialRef + ";" + Resources_Design.titleDescription + ";" + Resources_Design.titleQuantity);

                    for (int i = 0; i < droppedEquipmentList.Count; i++)
                    {
                        writer.WriteLine(droppedEquipmentList[i]);
                    }

                    // Closing the writer flushes the buffered rows before the stream's using block
                    // ends.
                    writer.Close();
                }



            }

            catch (Exception e)
            {
                logger.Error(e, "Error while CSV export of BOM: {0}", e);
                var msg = Resources_Design.msgErrorBomExport;
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, msg, true,
                    Resources_Design.errorModalTitle, DialogButtons.Ok, DialogIcon.Error);
            }

        }


        #endregion
    }
}
