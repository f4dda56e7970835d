/*
 * Commissions a network controller from a design installation through its REST client API, and
 * reports progress, action text and a progress colour on a DeviceViewModel.
 * CommissionControllerAsync first makes sure a host network interface can reach the controller's
 * fixed transfer address. It then reads and adjusts the controller's API config, checks brand and
 * firmware, takes a backup, requests a factory reset, waits for the reboot and restores the
 * backup. After that it pushes date, name, language, group addresses, schedulers, touch widgets,
 * KNX, Modbus, LAN settings, apps and users, adding one success or error line per step to a status
 * report. The group address step fills device.ControllerGroupAddresses, and the scheduler and
 * scene steps later look addresses up there. Most failures end in a catch that paints the device
 * red; the finally block clears the certificate callback and the action log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Principal;
using IO.Swagger.Api;
using Welsaria.Omega.Core.Configuration.Controller;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Configuration.Ets;
using System.Windows;
using NLog;
using JaldeMex.Omega.UI.Commissioning.Backup;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Knx.Ets.Sdk;
using System.Windows.Media;
using IO.Swagger.Model;
using JaldeMex.Omega.UI.Commissioning.Exceptions;
using JaldeMex.Omega.UI.Commissioning.Network;
using System.Net;
using System.Net.Security;
using System.Management;
using System.ServiceModel.Configuration;
using Welsaria.Omega.Core.Library.Protocol.Fieldbus.Knx;
using JaldeMex.Omega.UI.Commissioning.Resources;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.ChannelTypes;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Commissioning.CommissionHelpers;
using Welsaria.Omega.Core.Configuration.SMode;
using JaldeMex.Omega.UI.Commissioning.Widgets;
using Omega.Core.Library.Protocol.Fieldbus.Knx;
using JaldeMex.eConfigure.Omega.KNX.EtsCommunication.Models;
using Domain = Welsaria.Omega.Core.Model.Domain;
using JaldeMex.Omega.Services.Controllers;
using IO.Swagger.Client;
using JaldeMex.Omega.UI.Commissioning.ChangeNetwork;
using UserAccessType = IO.Swagger.Model.UserAccessType;

namespace JaldeMex.Omega.UI.Commissioning
{
    /// <summary>
    /// A static helper with no fields of its own beyond the logger and colour strings; all run
    /// state lives on the DeviceViewModel passed in and on the process-wide ServicePointManager
    /// callback set during a run.
    /// </summary>
    public static class ControllerHelper
    {
        /// <summary>
        /// Used for both step failures and informational traces of each controller API call, so the
        /// log shows how far a run got even when the UI text was replaced.
        /// </summary>
        private static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ARGB hex strings given to ColorConverter.ConvertFromString to build the progress bar
        /// brush; the orange one is applied when a run starts and the red one by
        /// ApplyFailureOnDevice when it fails.
        /// </summary>
        private const string ZallanexGrey = "#FF9FA0A4";
        private const string ZallanexGreen = "#FF4FA600";
        private const string ZallanexOrange = "#FFF4A100";
        private const string ZallanexRed = "#FFEB5B25";



        /// <summary>
        /// Returns true only when the main try reaches its end with a known controller type; the
        /// early exits and every catch return false. Sub-steps after the reboot (date, name,
        /// language, restore, widgets, KNX, Modbus, LAN, apps, users) do not abort the run: each
        /// adds an error line to the report and the next step goes on. Cancellation is not
        /// continuous; device.CancellationToken is polled only at a few checks and inside
        /// WaitForControllerToReboot.
        /// </summary>
        public static async Task<bool> CommissionControllerAsync(
            Omega.Services.Controllers.Controller controllerData, DeviceViewModel device,
            Installation installation)
        {
            // Each step appends a CRLF-terminated "label: success" or "label: error [exception]"
            // line; the whole text becomes the device action text once every step has run.
            string statusReport = string.Empty;
            // A new token source per run, so a cancel on an earlier run does not leak into this
            // one; the token is checked after the connection step, inside the API wait loop and
            // during the reboot wait.
            device.CancellationToken = new CancellationTokenSource();
            device.IsBeingCommissioned = true;
            // Set before any step runs and never cleared in this method, so it stays true even
            // when the run fails.
            device.IsControllerCommissioned = true;
            device.AddressOnly = false;
            // Progress moves through fixed milestones as each step is entered, not as it succeeds,
            // so a failed step still advances the bar.
            device.Progress = 1;

            // The default Color is overwritten at once; only the converted orange value reaches
            // the brush.
            Color oColor = new Color();
            oColor = (Color)ColorConverter.ConvertFromString(ZallanexOrange);
            device.ProgressColor = new SolidColorBrush(oColor);

            device.ConfigurationStatus = Resources.Resources_Commissioning.pending;
            // Only the first building and its first TP bus device are used; with no building or no
            // such device, busDevice is null and goes into ControllerConfigurator as is.
            var building = installation.GetBuildings().FirstOrDefault();
            var busDevice = building?.GetBusDevices(BusType.TP).FirstOrDefault();

            var config = new ControllerConfigurator(busDevice);

            try
            {
                // Actions is keyed by a running number and later entries use the last key plus
                // one, so restarting it at key 0 here keeps the keys of this run in sequence.
                device.Actions.Clear();
                device.Actions.Add(0, Resources.Resources_Commissioning.statusConnectionToController);
                device.ActionText = device.Actions.Last().Value;
                // This first try sits outside the main try, so its exits skip the finally block
                // below: device.Actions is left as it is, while IsBeingCommissioned is reset by
                // hand on each exit.
                if (!await ChangeIpBeforeControllerCommissioning(device.CancellationToken.Token))
                {
                    CommonFunctionsHelper.UpdateActionText(device, Resources_Commissioning.ResetHL);
                    // No configurator exists yet that needs a failure mark, so null is passed and
                    // only the device colour and status change.
                    ApplyFailureOnDevice(null,device);
                    device.IsBeingCommissioned = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception while looking for the controller interface is shown both as the
                // action text and as the action log message, prefixed with the connection error
                // label.
                string message = $"{Resources.Resources_Commissioning.statusErrorConnectionToController}" +
                                 $" : {ex.Message}";
                CommonFunctionsHelper.UpdateActionText(device, message, message, string.Empty);
                ApplyFailureOnDevice(null,device);
                device.IsBeingCommissioned = false;
                return false;
            }


            // From here every return and exception goes through the finally block, which resets
            // the certificate callback, clears the action log and clears IsBeingCommissioned.
            try
            {
                device.Progress = 5;
                CommonFunctionsHelper.UpdateActionText(device, Resources.Resources_Commissioning.SuccessfulConnection);

                // The callback accepts a certificate when there are no SSL policy errors or when
                // the request's host is the controller API host; it is global to the process,
                // which is why finally sets it back to null.
                ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, ssl) => ssl == SslPolicyErrors.None ||
                    (s as HttpWebRequest)?.RequestUri.Host == new Uri(NetworkConfigurator.GetControllerApi("192.168.0.10")).Host;
                if (device.CancellationToken.IsCancellationRequested) throw new OperationCanceledException();

                // A built-in default password is used unless controllerData carries a non-empty
                // one; controllerData may be null at this point, hence the null-conditional
                // access.
                string hlPass = "admin";
                if (!string.IsNullOrEmpty(controllerData?.Password))
                    hlPass = controllerData.Password;

                var clientApi = new ApiClient(NetworkConfigurator.GetControllerApi("192.168.0.10"));
                // Every API object below shares this one configuration, so they all address the
                // same base URL with the same user and password.
                var configuration = new Configuration(clientApi, null, "admin", hlPass);

                var netApi = new NetworkApi(configuration);
                var deviceApi = new DeviceApi(configuration);
                var knxApi = new KnxApi(configuration);
                var modbusApi = new ModbusApi(configuration);
                var touchApi = new TouchApi(configuration);
                var appsApi = new AppsApi(configuration);
                var userApi = new UsersApi(configuration);

                // Holds the controller's API config as read before any change; near the end it is
                // written back so the API settings return to what they were before commissioning.
                ApiResponse<DeviceConfigAPI> oldApi = null;

                device.Progress = 10;
                try
                {
                    // An HTTP 401 means the password was rejected and ends the run with the
                    // password message; any other ApiException is taken as the controller not
                    // being ready and leads into the wait loop.
                    oldApi = await deviceApi.DeviceConfigApiGetAsyncWithHttpInfo();
                }
                catch (ApiException e)
                {
                    logger.Error(e.ToString());
                    if (e.ErrorCode == 401)
                    {
                        throw new PaswordException("password error");
                    }

                    CommonFunctionsHelper.UpdateActionText(device,
                        Resources.Resources_Commissioning.justReset);

                    //wait for Api response OK

                    int i1 = 0;
                    // i1 counts answered polls, 500 ms apart; apiRetrytry counts calls that threw,
                    // and the sixth such failure throws a TimeoutException out of the loop. The
                    // loop only ends once a call returns HTTP 200.
                    int apiRetrytry = 0;
                    do
                    {
                        try
                        {
                            oldApi = await deviceApi.DeviceConfigApiGetAsyncWithHttpInfo();

                            // Cancelling here returns false without the failure colour or status;
                            // the finally block still runs.
                            if (device.CancellationToken.IsCancellationRequested)
                            {
                                return false;
                            }

                            if (i1 > 90)
                            {
                                throw new TimeoutException("Api could not be used.");
                            }

                            await Task.Delay(500);
                            i1++;
                        }
                        catch (Exception exception)
                        {

                            apiRetrytry++;
                            if (apiRetrytry > 5) throw new TimeoutException("Api could not be used.", exception);
                            if (device.CancellationToken.IsCancellationRequested)
                            {
                                return false;
                            }

                            logger.Error("error in loop while waiting for Api to be available" + exception.ToString());
                        }
                    } while (oldApi == null || oldApi.StatusCode != (int) HttpStatusCode.OK);
                }

                // Only touch_menu_debug is set and the other fields are left null. The same body
                // is sent now and again after the reboot, and the config read into oldApi is
                // written back at the end.
                var api = new DeviceConfigAPI(
                    
                    advanced_mode: null,
                    touch_menu_debug: true,
                    transfer_group_addresses: null

                    );

                //update config api    
                ApiResponse<object> test =
                    await deviceApi.DeviceConfigApiSetAsyncWithHttpInfo(api);

                // A non-200 reply to the config update is only logged; the run carries on.
                device.Progress = 15;
                if (test.StatusCode != 200)
                {
                    logger.Error(
                        $"Error when setting ApiSetResponse to previous state, status code : {test.StatusCode}.\n");
                }

                CommonFunctionsHelper.UpdateActionText(device, Resources.Resources_Commissioning.connectionSuccessful);

                // A synchronous call at the transfer address; its Brand is checked against the
                // expected controller type and its Firmware against the minimum version below.
                var deviceInfoInDummyIpAdress = deviceApi.DeviceInfoWithHttpInfo();


                // A brand that does not match the design's controller type throws
                // ControllerTypeException, which its own catch turns into the wrong-type message.
                if (!ControllerReference.IsTypeMatchingName(device.ControllerData.Type,
                    deviceInfoInDummyIpAdress.Data.Brand))
                {
                    throw new ControllerTypeException() {Type = device.ControllerData.Type};
                }

                /* Save back upped connection configuration */
                ControllerBackup.Load(deviceInfoInDummyIpAdress.Data);

                // The backup is loaded from the device info, filled from the controller and saved
                // before the factory reset is requested below; the Restore calls after the reboot
                // work on the same ControllerBackup.
                await ControllerBackup.GetBackupFromControllerAsync(configuration);

                ControllerBackup.Save();


                //Change to controller configuration IP
                string controllerTransferIp = "192.168.0.10";

                var networkSettingsBody = new NetworkLanSettings(
                    address: controllerTransferIp,
                    netMask: "255.255.255.0",
                    proto: NetworkLanSettings.ProtoEnum.Manual,
                    gw: "192.168.0.254"
                    
                );


                await netApi.NetworkLanSetAsync(networkSettingsBody);

                // A firmware below 2.0.0, or one that cannot be parsed, stops the run with an
                // outdated-firmware message unless the IsAdmin flag of that singleton is true, in
                // which case commissioning goes on.
                if (!FirmwareVersionOk(deviceInfoInDummyIpAdress.Data.Firmware))
                {
                    if (Konami.KonamiCode.Instance?.IsAdmin != true)
                    {
                        device.Actions.Add(device.Actions.LastOrDefault().Key + 1,
                            $"Unexpected exception while commissioning : {deviceInfoInDummyIpAdress.Data.Firmware} is an outdated firmware");
                        device.ActionText =
                            $"Unexpected exception while commissioning : {deviceInfoInDummyIpAdress.Data.Firmware} is an outdated firmware";
                        logger.Error(
                            $"Unexpected exception while commissioning : {deviceInfoInDummyIpAdress.Data.Firmware} is an outdated firmware");
                        ApplyFailureOnDevice(null,device);
                        // This return is inside the main try, so the finally block clears the
                        // action log that the message was just added to.
                        return false;
                    }
                }

                //reset HL settings
                device.Progress = 20;
                logger.Info("HL API call : Restore factory settings");

                // Up to three reset requests are sent; once one returns 200 the loop breaks before
                // the next call. An exception from the call is not caught here and ends the run in
                // the outer catches.
                ApiResponse<object> resetHl = null;

                //it seems the device sometime takes more then one try to Reset
                for (var i = 0; i < 3; i++)
                {
                    if (resetHl != null && resetHl.StatusCode == 200)
                    {
                        break;
                    }

                    resetHl = await deviceApi.DeviceFactoryResetAsyncWithHttpInfo(true);
                }


                // After three non-200 replies an error dialog is shown and the host network
                // settings are reset; ApplyFailureOnDevice is not called on this path, so the
                // progress colour stays orange.
                if (resetHl.StatusCode != 200)
                {
                    ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                        Resources.Resources_Commissioning.factorySettingsRestoreError, false,
                        string.Empty, DialogButtons.Ok, DialogIcon.Error);
                    // ResetUserNetworkValuesExecute is async void, so the return below does not
                    // wait for the reset to finish.
                    ResetUserNetworkValuesExecute();
                    return false;
                }

                device.Progress = 30;
                CommonFunctionsHelper.UpdateActionText(device, Resources.Resources_Commissioning.controllerReboot);
                // newControllerIp is null, so the same address and the same DeviceApi instance are
                // used for the shutdown, reboot and availability checks.
                await WaitForControllerToReboot(deviceApi, "192.168.0.10", null, device.CancellationToken.Token);

                CommonFunctionsHelper.UpdateActionText(device, Resources.Resources_Commissioning.rebootSuccessful);

                // The touch_menu_debug body is sent again after the reboot; a non-200 reply is
                // only logged.
                ApiResponse<object> restorePrevios = await
                    deviceApi.DeviceConfigApiSetAsyncWithHttpInfo(api);

                if (restorePrevios.StatusCode != 200)
                {
                    logger.Error(
                        $"Error when setting ApiSetResponse to previous state, status code : {restorePrevios.StatusCode}.\n");
                }

                // Collects the status codes of the date, name and language steps and is written
                // once, at error level, after the language step even when it is empty.
                string errorLog = string.Empty;
                logger.Info("HL API call : date config");

                // Uses the PC's current local time together with the time zone from the design.
                var deviceDateBody = new DeviceDateTime(
                    controllerData.DateTimeConfiguration.Zone,
                    null,
                    DateTime.Now
                );

                ApiResponse<DeviceDateTime> responseDt = null;
                try
                {
                    responseDt = await deviceApi.DeviceDatetimeSetAsyncWithHttpInfo(deviceDateBody);
                }
                catch (Exception ex)
                {
                    // A thrown call adds an error line here and leaves responseDt null, so the
                    // check below adds a second error line for the same step.
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtDateSet}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }

                // responseDt?.StatusCode is null when the call threw, and null is not equal to
                // 200, so that case also counts as an error.
                if (responseDt?.StatusCode != 200)
                {
                    errorLog += $"Error when setting datetime, status code : {responseDt?.StatusCode}.\n";
                    statusReport += $"{Resources.Resources_Commissioning.txtDateSet}: {Resources.Resources_Commissioning.error}\r\n";
                }
                else
                {
                    statusReport += $"{Resources.Resources_Commissioning.txtDateSet}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }

                device.Progress = 31;
                // The name is trimmed and each space becomes an underscore, e.g. " Main Hall "
                // becomes "Main_Hall"; the cleaned name is written back into controllerData when
                // it differs.
                if (!string.IsNullOrEmpty(controllerData.Name))
                {
                    var name = controllerData.Name.Trim().Replace(" ", "_");
                    if (controllerData.Name != name)
                    {
                        controllerData.Name = name;
                    }

                    ApiResponse<object> deviceHostname = null;
                    try
                    {
                        deviceHostname = await deviceApi.DeviceHostnameAsyncWithHttpInfo(name);
                    }
                    catch (Exception ex)
                    {
                        statusReport +=
                            $"{Resources.Resources_Commissioning.txtNamingDevice}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                    }

                    // As with the date step, a thrown call leaves deviceHostname null and so adds
                    // an error line both in the catch and here.
                    if (deviceHostname?.StatusCode != 200)
                    {
                        errorLog += $"Error when setting name, status code : {deviceHostname?.StatusCode}.\n";
                        statusReport +=
                            $"{Resources.Resources_Commissioning.txtNamingDevice}: {Resources.Resources_Commissioning.error}\r\n";
                    }
                    else
                    {
                        statusReport += $"{Resources.Resources_Commissioning.txtNamingDevice}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                    }
                }

                device.Progress = 32;
                // Only the third positional argument (false) and the design language are set;
                // every other field is null.
                var generalBody = new DeviceConfigGeneral(
                    null,
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    controllerData.Language
                );

                ApiResponse<object> deviceConfig = null;
                try
                {
                    deviceConfig = await deviceApi.DeviceConfigGeneralSetAsyncWithHttpInfo(generalBody);
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtControllersettings}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }

                if (deviceConfig?.StatusCode != 200)
                {
                    errorLog += $"Error when setting language, status code : {deviceConfig?.StatusCode}.\n";
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtControllersettings}: {Resources.Resources_Commissioning.error}\r\n";
                }
                else
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtControllersettings}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }

                logger.Error(errorLog);

                /* First step : Restore the backup */
                CommonFunctionsHelper.UpdateActionText(device,
                    Resources.Resources_Commissioning.statusControllerRestoration);
                // The five restores run in this order inside one try, so the first one that throws
                // skips the rest and records a single data-restore error line.
                try
                {
                    device.Progress = 33;
                    await ControllerBackup.RestoreGroupAddressesAsync(configuration);

                    device.Progress = 35;
                    await ControllerBackup.RestoreBackupSchedulersAsync(configuration);

                    device.Progress = 37;
                    await ControllerBackup.RestoreBackupEventListAsync(configuration);

                    device.Progress = 39;
                    await ControllerBackup.RestoreBackupSchedulersHolidaysAsync(configuration);

                    device.Progress = 40;
                    await ControllerBackup.RestoreBackupUsersAsync(configuration);
                    device.Progress = 50;
                    statusReport += $"{Resources.Resources_Commissioning.txtDataRestore}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtDataRestore}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }


                /* Second step after restoring  : configure controllers */

                /* Group addresses */
                device.Progress = 55;
                CommonFunctionsHelper.UpdateActionText(device,
                    Resources.Resources_Commissioning.statusControllerGrpAdd);

                // Reset before the push so it holds only group addresses the controller accepted
                // during this run; SetSchedulersAsync and the scene widgets look addresses up in
                // it.
                device.ControllerGroupAddresses = new List<GroupAddress>();
                // A null address list skips the push and adds no report line at all.
                var groupAddressesFromOmega = config.GetGroupAddresses();
                if (groupAddressesFromOmega != null)
                    statusReport += await GroupAddressesSet(groupAddressesFromOmega, knxApi, device);

                /* Schedulers */
                device.Progress = 60;
                CommonFunctionsHelper.UpdateActionText(device,
                    Resources.Resources_Commissioning.statusControllerSchedulers);

                try
                {
                    // Runs after the group address push because each scheduler is bound to an
                    // address that must already be in device.ControllerGroupAddresses.
                    await SetSchedulersAsync(configuration, knxApi, device);
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtSchedulerSet}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtSchedulerSet}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }

                /* Touch menu */
                device.Progress = 65;
                CommonFunctionsHelper.UpdateActionText(device,
                    Resources.Resources_Commissioning.statusControllerWidgets);

                try
                {
                    // The widget tree also creates scene group addresses on the controller; an
                    // exception from either building the tree or the PUT becomes one widget error
                    // line.
                    var body = await GetWidgetsFromInstallation(config, installation, knxApi, device);

                    ApiResponse<object> response1 = await touchApi.AppsTouchConfigPutAsyncWithHttpInfo(body);


                    // Both HTTP 201 and HTTP 200 count as success for the touch config PUT.
                    if (response1.StatusCode != 201 && response1.StatusCode != 200)
                    {
                        logger.Error("error in widget Post");
                        statusReport +=
                            $"{Resources.Resources_Commissioning.txtWidgetSet}: {Resources.Resources_Commissioning.error}\r\n";
                    }
                    else
                    {
                        statusReport +=
                            $"{Resources.Resources_Commissioning.txtWidgetSet}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                    }
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtWidgetSet}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }

                device.Progress = 70;
                CommonFunctionsHelper.UpdateActionText(device, Resources.Resources_Commissioning.statusControllerKnx);

                //KNX settings
                var knxSettingsbody = new KnxConnectionSettings(
                    null,
                    null,
                    1,
                    null,
                    null,
                    null,
                    true,
                    false,
                    null,
                    null,
                    null,
                    "224.0.23.12",
                    100,
                    null,
                    false,
                    string.Empty,
                    controllerData.KnxConfiguration.KnxAddress,
                    KnxConnectionSettings.CmodeEnum.Disable);

                // The KNX body passes positional values: fixed constants, the design's KNX address
                // and C-mode disabled. A thrown call is an error line, but the returned status is
                // not checked.
                try
                {
                    await knxApi.KnxConnectionSetAsyncWithHttpInfo(knxSettingsbody);
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtKnxConnection}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtKnxConnection}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }

                device.Progress = 75;
                CommonFunctionsHelper.UpdateActionText(device,
                    Resources.Resources_Commissioning.statusControllerModbus);

                //Modbus settings
                var parity = TransformParityInInt(controllerData.ModbusConfiguration.Parity);
                // DuplexMode and Bitrate are cast straight to the client enums, so their numeric
                // values must line up with those enum members; parity goes through
                // TransformParityInInt.
                var modbusSettingsBody = new ModbusRtuSettings(
                    duplex:
                    (ModbusRtuSettings.DuplexEnum) controllerData.ModbusConfiguration
                        .DuplexMode,
                    baudrate:
                    (ModbusRtuSettings.BaudrateEnum) controllerData.ModbusConfiguration.Bitrate,
                    autoConfig: controllerData.ModbusConfiguration.AutoConfigure,
                    parityValue: parity
                );


                try
                {
                    // A synchronous call whose return is not checked; only an exception reports
                    // the Modbus step as an error.
                    modbusApi.ModbusRtuSet(modbusSettingsBody);
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtModbusConnection}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtModbusConnection}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }
                
                
                device.Progress = 80;


                device.Progress = 85;


                //Change to controller configuration IP
                ApiResponse<object> responseLan = null;
                // The final LAN settings come from the design via ConfigureHlNetwork; a thrown
                // call adds an error line, and a returned status is only logged below.
                var lanSettingsBody = ConfigureHlNetwork(controllerData);
                try
                {
                    responseLan = netApi.NetworkLanSetWithHttpInfo(lanSettingsBody);

                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtNetworkSettings}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                }
                catch (Exception ex)
                {
                    statusReport +=
                        $"{Resources.Resources_Commissioning.txtNetworkSettings}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }
                

                if (responseLan != null)
                    logger.Info("lan settings http response : " + responseLan.StatusCode);

                device.Progress = 87;
                //Touch Apps
                ApiResponse<List<App>> allApps = await appsApi.AppsGetAsyncWithHttpInfo();

                // Each app whose name does not contain "touch" (case-sensitive) is hidden and the
                // others are shown, e.g. "touch" stays visible while "Touch" is hidden; the whole
                // list is then posted back. The GET above is outside any try, so its failure ends
                // the run in the outer catches.
                foreach (App app in allApps.Data)
                {
                  app.Hidden = !app.Name.Contains("touch");
                }

                
                try
                {
                    ApiResponse<object> activeApps = await appsApi.AppsPostAsyncWithHttpInfo(allApps.Data);
                    if (activeApps.StatusCode != 200)
                    {
                        logger.Error(
                            "Error when calling appsApi.AppsPostAsyncWithHttpInfo(appsToKepp)" +
                            activeApps.StatusCode);
                        statusReport += $"{Resources.Resources_Commissioning.txtActivateApps}: {Resources.Resources_Commissioning.error}\r\n";
                    }
                    else
                    {
                        statusReport += $"{Resources.Resources_Commissioning.txtActivateApps}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                    }
                }
                catch (Exception ex)
                {
                    statusReport += $"{Resources.Resources_Commissioning.txtActivateApps}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                }

                // The user step runs only when the design lists at least one account and the
                // device has ControllerData.
                device.Progress = 90;
                //Create Users accounts

                if (controllerData?.UserAccounts != null  && controllerData.UserAccounts.Any()
                    && device.ControllerData != null)
                {
                    // Set by any account that returns HTTP 409 or throws; one such account makes
                    // the whole user-account line an error.
                    bool userAlreadyExist = false;

                    //in case restore of the backup has already created the user
                    foreach (var userAccount in controllerData.UserAccounts)
                    {
                        // Accounts carrying any Messages are skipped and affect neither the
                        // controller nor the report line.
                        if (userAccount.Messages.Any())
                        {
                            continue;
                        }

                        try
                        {
                            // The user name is passed twice and the Admin access type three times,
                            // so every created account gets Admin access.
                            var newUser = new UserCreate(
                                userAccount.Password,
                                userAccount.UserName,
                                UserAccessType.Admin,
                                UserAccessType.Admin,
                                userAccount.UserName,
                                UserAccessType.Admin

                            );

                            var response2 = await userApi.UserPostAsyncWithHttpInfo(newUser);

                            // HTTP 409 is a conflict reply: the account is logged as existing and
                            // the report line becomes an error.
                            if (response2.StatusCode == 409)
                            {
                                device.Actions.Add(device.Actions.LastOrDefault().Key + 1,
                                    $"User account : {userAccount.UserName} already exists");
                                device.ActionText = $"User account : {userAccount.UserName} already exists";
                                logger.Error($"User account : {userAccount.UserName} already exists");
                                userAlreadyExist = true;
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from the user call is shown with the firmware-upgrade
                            // text and also turns the report line into an error.
                            device.Actions.Add(device.Actions.LastOrDefault().Key + 1,
                                Resources.Resources_Commissioning.txtUpgradeFW);
                            device.ActionText =
                                Resources.Resources_Commissioning.txtUpgradeFW;
                            logger.Error($"{Resources.Resources_Commissioning.txtUpgradeFW}{ex.ToString()}");
                            userAlreadyExist = true;
                        }
                    }
                    // The outer condition already ensures at least one account, so one of these
                    // two lines is always added.
                    if (controllerData.UserAccounts.Any() && userAlreadyExist)
                    {
                        statusReport += $"{Resources.Resources_Commissioning.txtUserAccount}: {Resources.Resources_Commissioning.error}\r\n";
                    }
                    else if (controllerData.UserAccounts.Any())
                    {
                        statusReport += $"{Resources.Resources_Commissioning.txtUserAccount}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                    }
                }
                
                device.Progress = 95;

                logger.Info("Welsaria API call : Configure operation ended");
                // Marks the configurator as successful before the API config is restored and
                // before the optional reboot; a failure after this still reaches
                // ApplyFailureOnDevice with this configurator.
                config.ApplySuccess();

                ApiResponse<object> response3 = null;
                // Writes back the API config read at the start, restoring the settings changed by
                // the touch_menu_debug body; a non-200 reply is only logged.
                if (oldApi != null)
                {
                    response3 = await deviceApi.DeviceConfigApiSetAsyncWithHttpInfo(oldApi.Data);
                    if (response3.StatusCode != 200)
                    {
                        logger.Error(
                            $"Error when setting ApiSetResponse to previous state, status code : {response3.StatusCode}.\n");
                    }
                }

                var ip = controllerData.EthernetConfiguration.IPAddress;
                // Compares the design address with the transfer address; only when they differ is
                // a reboot requested, and the closing message then asks the user to check the IP
                // and wait.
                var ipChanged = ip != "192.168.0.10";
                if (ipChanged)
                {
                    CommonFunctionsHelper.UpdateActionText(device,
                        Resources.Resources_Commissioning.statusControllerIpChangedReboot);
                    try
                    {
                        await deviceApi.DeviceRebootAsync();
                        statusReport +=
                            $"{Resources.Resources_Commissioning.txtChangeIP}: {Resources.Resources_Commissioning.txtSuccess}\r\n";
                    }
                    catch (Exception ex)
                    {
                        statusReport +=
                            $"{Resources.Resources_Commissioning.txtChangeIP}: {Resources.Resources_Commissioning.error} {ex.ToString()}\r\n";
                    }
                }

                device.Progress = 100;
                // Adds the closing message for the controller type; None adds nothing, and an
                // unknown type throws ArgumentOutOfRangeException after every setting was sent,
                // which the generic catch turns into a failed run.
                switch (controllerData.Type)
                {
                    /* Finish with successful devices messages */
                    case EnumControllerType.None:
                        break;
                    case EnumControllerType.HomeLynk:
                        if (ipChanged)
                            statusReport += $"{Resources.Resources_Commissioning.HLCommissioningSuccessful} {Resources.Resources_Commissioning.txtCheckIpAndWaitReboot}";



                        else
                            statusReport += Resources.Resources_Commissioning.HLCommissioningSuccessful;

                        break;
                    case EnumControllerType.SmartLinx:
                        if (ipChanged)
                            statusReport += $"{Resources.Resources_Commissioning.SLCommissioningSuccessful} {Resources.Resources_Commissioning.txtCheckIpAndWaitReboot}";


                            
                        else
                            statusReport += Resources.Resources_Commissioning.SLCommissioningSuccessful;

                        break;
                    case EnumControllerType.FieldLynk:
                        if (ipChanged)
                            statusReport += $"{Resources.Resources_Commissioning.FLCommissioningSuccessful} {Resources.Resources_Commissioning.txtCheckIpAndWaitReboot}";
                     
                        else
                            statusReport += Resources.Resources_Commissioning.FLCommissioningSuccessful;

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The whole report, one line per step plus the closing message, becomes the action
                // text before returning true.
                CommonFunctionsHelper.UpdateActionText(device, statusReport);

                return true;
            }
            catch (PaswordException ex)
            {
                // Reached from a 401 on the first API read; the configurator is marked failed as
                // well.
                string status = Resources.Resources_Commissioning.txtIncorrectControllerPassword;

                CommonFunctionsHelper.UpdateActionText(device, status, status, string.Empty);
                ApplyFailureOnDevice(config,device);
                return false;
            }
            catch (ControllerTypeException ex)
            {
                // The message is formatted with the controller type expected by the design, not
                // the brand the controller reported.
                string status = string.Format(Resources.Resources_Commissioning.wrongControllerType,
                    device.ControllerData.Type);
                CommonFunctionsHelper.UpdateActionText(device, status, status, string.Empty);
                ApplyFailureOnDevice(config,device);
                return false;
            }
            catch (BackupException ex)
            {
                string status =
                    $"{Resources.Resources_Commissioning.statusControllerErrorBackup} : {ex.Message}";

                CommonFunctionsHelper.UpdateActionText(device, status, status, string.Empty);
                ApplyFailureOnDevice(config,device);
                return false;
            }
            catch (TimeoutException ex)
            {
                // Reached from the API wait loop and from WaitForControllerToReboot; the message
                // is not localised.
                string status = $"Error Timeout : {ex.Message}";

                CommonFunctionsHelper.UpdateActionText(device, status, status, string.Empty);
                ApplyFailureOnDevice(config,device);
                return false;
            }
            catch (DeviceNotFoundException ex)
            {
                string status =
                    $"{Resources.Resources_Commissioning.statusErrorDeviceNotFound} : {ex.Message}";

                CommonFunctionsHelper.UpdateActionText(device, status, status, string.Empty);
                ApplyFailureOnDevice(config, device);
                return false;
            }
            catch (OperationCanceledException ex)
            {
                // Reached from the explicit cancellation checks and from
                // WaitForControllerToReboot; the log entry carries ex.Message while the action
                // text does not.
                string status = $"{Resources.Resources_Commissioning.statusErrorDownloadCancelled}";

                CommonFunctionsHelper.UpdateActionText(device, status, $"{status} : {ex.Message}", string.Empty);
                ApplyFailureOnDevice(config,device);
                return false;
            }
            catch (Exception ex)
            {
                string status =
                    $"{Resources.Resources_Commissioning.statusErrorUnexpectedException} : {ex.Message}";

                CommonFunctionsHelper.UpdateActionText(device, status, status, string.Empty);
                ApplyFailureOnDevice(config,device);
                return false;
            }
            finally
            {
                // Runs on every exit of the main try, including the returns inside it, so the
                // global certificate callback never outlives a run.
                ServicePointManager.ServerCertificateValidationCallback = null;
                device.Actions.Clear();

                device.IsBeingCommissioned = false;
            }
        }

        /// <summary>
        /// Both arguments are optional. A configurator of either known type gets its ApplyFailure
        /// call and any other object is ignored; a device, if given, turns red with the failed
        /// status.
        /// </summary>
        private static void ApplyFailureOnDevice(object conf = null, DeviceViewModel device = null)
        {
            if (conf != null)
            {
                if (conf is SModeConfigurator)
                {
                    ((SModeConfigurator)conf).ApplyFailure();
                }
                else if (conf is ControllerConfigurator)
                {
                    ((ControllerConfigurator) conf).ApplyFailure();
                }
            }

            if (device != null)
            {
                Color oColor = (Color)ColorConverter.ConvertFromString(ZallanexRed);
                device.ProgressColor = new SolidColorBrush(oColor);
                device.ConfigurationStatus = Resources_Commissioning.failed;
            }
        }

        /// <summary>
        /// Needs at least three dot-separated integer parts; extra parts are ignored. E.g. "2.1.5"
        /// gives 2.1.5 &gt;= 2.0.0, true; "1.9.12" gives false; "2.0", a non-numeric part or null
        /// throws and the catch returns false.
        /// </summary>
        private static bool FirmwareVersionOk(string firmwareVersion)
        {
            try
            {

                bool firmwareOk = false;

                var splitted = firmwareVersion.Split('.');

                int major, minor, ex;

                major = int.Parse(splitted[0]);
                minor = int.Parse(splitted[1]);
                ex = int.Parse(splitted[2]);

                // Version compares component by component as numbers, so "2.10.0" counts as newer
                // than "2.9.0".
                Version hlVersion = new Version(major, minor, ex);
                Version minimalVersion = new Version(2, 0, 0);

                if (hlVersion >= minimalVersion)
                {
                    firmwareOk = true;
                }

                return firmwareOk;
            }
            catch (Exception excers)
            {
                logger.Error("exception while parsing firmware version : " + firmwareVersion + excers.ToString());
                return false;
            }
        }

        /// <summary>
        /// Maps the design parity to the integer passed as parityValue in the Modbus RTU body: Auto
        /// 0, Even 1, Odd 2, None 3; any other value falls back to 0, the same as Auto.
        /// </summary>
        private static int TransformParityInInt(ModbusParity parity)
        {
            switch (parity)
            {
                case ModbusParity.Auto:

                    return 0;

                case ModbusParity.Even:
                    return 1;

                case ModbusParity.Odd:
                    return 2;

                case ModbusParity.None:
                    return 3;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// A plain cast by numeric value, e.g. data type index 5 becomes (KnxDt)5.
        /// </summary>
        private static KnxDt KnxDataTypeToKnxDt(KnxDataType kdt)
        {
            // both enumerations share the same ordering for the supported data types
            int dataTypeIndex = (int) kdt;
            // Values outside 0 to 38 fall back to default(KnxDt), the enum value 0.
            if (dataTypeIndex < 0 || dataTypeIndex > 38)
            {
                return default(KnxDt);
            }

            return (KnxDt) dataTypeIndex;
        }

        /// <summary>
        /// Waits in three phases: until ping fails, until ping succeeds again at the new or old
        /// address, then until the date endpoint answers HTTP 200. Each phase checks cancellation
        /// and sleeps 500 ms per attempt; the first phase allows more than 120 attempts, roughly a
        /// minute, and the other two more than 80 each, roughly 40 seconds each, plus the time the
        /// calls take.
        /// </summary>
        private static async Task WaitForControllerToReboot(DeviceApi api, string controllerIp,
            string newControllerIp, CancellationToken cancelToken)
        {
            int i = 0;

            logger.Info("Controller is shutting down, waiting for it to be offline.");

            //Wait for HL to disappear on the network
            bool isReachable = true;
            // isReachable starts true, so at least one ping is sent even when the controller is
            // already down.
            while (isReachable)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancelToken);
                }

                if (i > 120)
                {
                    throw new TimeoutException("Controller never shut down.");
                }

                Thread.Sleep(500);

                isReachable = await ChangeNetwork.PingPong.PingHost(controllerIp);

                i++;
            }

            //Wait for it to appear again
            logger.Info("Controller is rebooting, waiting for it to come back online.");
            i = 0;

            // With no new address the controller is expected back at the address it went down at.
            string controllerRebootIp = string.IsNullOrEmpty(newControllerIp) ? controllerIp : newControllerIp;
            while (!isReachable)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancelToken);
                }

                if (i > 80)
                {
                    throw new TimeoutException("Controller never reboot.");
                }

                Thread.Sleep(500);

                isReachable = await ChangeNetwork.PingPong.PingHost(controllerRebootIp);

                i++;
            }


            logger.Info("Controller is rebooted, waiting for it to be available.");

            i = 0;

            // With a new address the api argument is replaced by a DeviceApi built for that
            // address with its own fixed credentials.
            if (!string.IsNullOrEmpty(newControllerIp))
            {
                var conf = new Configuration(
                    new ApiClient(NetworkConfigurator.GetControllerApi(newControllerIp)), null, "admin",
                    "admin");


                api = new DeviceApi(conf);
            }

            // Any exception other than timeout or cancellation counts as the controller not
            // serving yet and only uses up the attempt budget.
            ApiResponse<DeviceDateTime> response = null;
            do
            {
                try
                {
                    response = await api.DeviceDatetimeGetAsyncWithHttpInfo();

                    if (cancelToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException(cancelToken);
                    }

                    Thread.Sleep(500);
                    i++;

                    if (i > 80)
                    {
                        logger.Error("Controller never became available");
                        throw new TimeoutException("Controller never became available.");
                    }
                }
                catch (Exception ex)
                {
                    i++;
                    Thread.Sleep(500);

                    if (i > 80)
                    {
                        logger.Error("Controller never became available");
                        throw new TimeoutException("Controller never became available");
                    }

                    // A timeout or cancellation thrown inside the try is rethrown here unless the
                    // budget check just above already threw a new TimeoutException.
                    if (ex is TimeoutException || ex is OperationCanceledException)
                        throw;
                }
            } while (response == null || response.StatusCode != (int) HttpStatusCode.OK);
        }

        /// <summary>
        /// Redefines a controller object as a Value1count type with five named enum states, 0 to 4.
        /// It is async void, so SetSchedulersAsync does not wait for it, and its failures are only
        /// logged.
        /// </summary>
        private static async void CustomizeAddressForScheduler(GroupAddress groupAddress, KnxApi knxApi)
        {
            var knxObjCreate = new KnxGrpObjCreate();
            knxObjCreate.Address = groupAddress.Address.GaToString();
            knxObjCreate.Datatype = KnxDt.Value1count;
            knxObjCreate.Units = "";
            // The datapoint is found by DatapointId on the function's channel type, and its
            // localised label becomes the third part of the "device / function / label / address"
            // object name.
            var dp =
                groupAddress.Function.Channel.Type.Datapoints.FirstOrDefault(datapoint => datapoint.Id == groupAddress.DatapointId);
            knxObjCreate.Name =
                $"{groupAddress.Device.Name} / {groupAddress.Function.Name} / {LocalizationManager.Label(dp)} / {groupAddress.Address}";
            knxObjCreate.Enums = new Dictionary<string, string>();
            knxObjCreate.Enums.Add("0", "auto");
            knxObjCreate.Enums.Add("1", "comfort");
            knxObjCreate.Enums.Add("2", "standby");
            knxObjCreate.Enums.Add("3", "eco");
            knxObjCreate.Enums.Add("4", "protection");

            try
            {
                var response = await knxApi.KnxGrpPutAsyncWithHttpInfo(knxObjCreate.Address, knxObjCreate);
                if (response.StatusCode != (int) HttpStatusCode.OK)
                {
                    logger.Error($"Something wrong happened when Customizing grp Address for scheduller {knxObjCreate.Address}.");
                    Console.WriteLine($"Something wrong happened when Customizing grp Address for scheduller {knxObjCreate.Address}.");
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Something wrong happened when Customizing grp Address for scheduller {knxObjCreate.Address}. {ex}");
            }
        }

        /// <summary>
        /// For each virtual bus device, takes the first group address of its first function. If the
        /// controller accepted that address in this run, it posts one scheduler named after the
        /// virtual device. Virtual devices are read from device.Parent.Installation, not from the
        /// installation passed to CommissionControllerAsync.
        /// </summary>
        private static async Task SetSchedulersAsync(Configuration configuration, KnxApi knxApi,
            DeviceViewModel device)
        {
            var virtualFuncSwitch = device.Parent.Installation.GetBusDevices(BusType.VIRTUAL);


            var scheduluerApi = new SchedulerApi(configuration);

            foreach (var virtualDevice in virtualFuncSwitch)
            {
                // First() throws for a virtual device without functions; the exception leaves this
                // method and the caller records a scheduler error line.
                var busFunction = ((BusFunction) virtualDevice.GetFunctions().First())
                    .GetGroupAddresses(false)
                    .FirstOrDefault();
                if (busFunction != null)
                {
                    // Matched by address against the addresses accepted in GroupAddressesSet, so
                    // an address the controller rejected gets no scheduler and is only logged.
                    var c = device.ControllerGroupAddresses.FirstOrDefault(g => g.Address == busFunction.Address);
                    if (c != null)

                    {
                        // Only addresses with DatapointId "HM" are redefined with the five enum
                        // states before the scheduler is posted.
                        if (c.DatapointId == "HM")
                        {
                            CustomizeAddressForScheduler(c, knxApi);
                        }

                        // Every scheduler gets the same fixed field values; only the address and
                        // name change per virtual device.
                        SchedulerCreate sch = new SchedulerCreate(
                            address: c.Address.GaToString(),
                            cstatus: true,
                            mask: 31,
                            mode: 1,
                            relative: null,
                            scene: 1,
                            name: virtualDevice.Name,
                            hour: 12);
                        ApiResponse<object> response = await scheduluerApi.SchedulerPostAsyncWithHttpInfo(sch);

                        // Only HTTP 201 counts as created; any other status is logged, but the
                        // step is still reported as successful.
                        if (response.StatusCode != 201)
                        {
                            logger.Error(
                                $"Something wrong happened when posting virtual device {virtualDevice.Name}.");
                        }
                    }
                    else
                    {
                        logger.Error(
                            $"Group address corresponding to virtual device {virtualDevice.Name} not found.");
                    }
                }
            }
        }

        /// <summary>
        /// Posts one KNX object per design group address and returns report text: one error line
        /// per rejected or thrown address, or a single success line when none failed. E.g. three
        /// addresses where the second is rejected return only that address's error line. Accepted
        /// addresses (HTTP 201) go into device.ControllerGroupAddresses.
        /// </summary>
        private static async Task<string> GroupAddressesSet(
            IEnumerable<ControllerGroupAddress> groupAddressesFromOmega, KnxApi knxApi, DeviceViewModel device)
        {
            string errorDuringSet = string.Empty;
            foreach (var grpAddr in groupAddressesFromOmega)
            {
                var knxobjcreate = new KnxGrpObjCreate();
                var ga = grpAddr.GroupAddress;


                knxobjcreate.Address = ga.Address.GaToString();
                // The data type is converted by index through KnxDataTypeToKnxDt; the unit is
                // taken as it stands.
                knxobjcreate.Datatype = KnxDataTypeToKnxDt(grpAddr.DataType);
                knxobjcreate.Units = grpAddr.Unit;


                var dp = ga.Function.Channel.Type.Datapoints.FirstOrDefault(datapoint => datapoint.Id == ga.DatapointId);

                knxobjcreate.Name =
                    $"{ga.Device.Name} / {ga.Function.Name} / {LocalizationManager.Label(dp)} / {ga.Address}";

                try
                {
                    var response = await knxApi.KnxGrpPostAsyncWithHttpInfo(knxobjcreate);
                    // Only HTTP 201 Created counts as accepted; any other status gives an error
                    // line and leaves the address out of ControllerGroupAddresses.
                    if (response.StatusCode == (int) HttpStatusCode.Created)
                    {
                        device.ControllerGroupAddresses.Add(ga);
                    }
                    else
                    {
                        errorDuringSet += Resources_Commissioning.txtGroupAddressSet+" "+Resources_Commissioning.error +" "+grpAddr.GroupAddress.Address.GaToString() +"\r\n";

                        logger.Error("error in grp address" + grpAddr.GroupAddress);
                        Console.Write("error in grp address" + grpAddr.GroupAddress);
                    }
                }
                catch
                {
                    // A thrown post is reported like a rejected one but is not logged.
                    errorDuringSet += Resources_Commissioning.txtGroupAddressSet+" "+Resources_Commissioning.error+" "+grpAddr.GroupAddress.Address.GaToString()+"\r\n";
                }
            }

            // An empty error text means every address was accepted, or the list was empty, and
            // yields the single success line.
            return errorDuringSet != string.Empty ? errorDuringSet : Resources_Commissioning.txtGroupAddressSet + ": " + Resources_Commissioning.txtSuccess + "\r\n";
        }

        /// <summary>
        /// Single-address variant used for scenes: it skips an address already accepted in this
        /// run, always uses Value1count with no unit, and lets exceptions reach the caller, which
        /// ends the whole widget step.
        /// </summary>
        private static async Task GroupAddressSet(GroupAddress ga, KnxApi knxApi, DeviceViewModel device)
        {
            // Addresses are compared by value, so a scene address already pushed by
            // GroupAddressesSet is not posted again.
            var gaExist = device.ControllerGroupAddresses.FirstOrDefault(grp => grp.Address == ga.Address);

            if (gaExist != null)
            {
                return;
            }

            var knxobjcreate = new KnxGrpObjCreate();

            knxobjcreate.Address = ga.Address.GaToString();
            knxobjcreate.Datatype = KnxDt.Value1count;
            knxobjcreate.Units = "";

            var dp = ga.Function.Channel.Type.Datapoints.FirstOrDefault(datapoint => datapoint.Id == ga.DatapointId);

            knxobjcreate.Name =
                $"{ga.Device.Name} / {ga.Function.Name} / {LocalizationManager.Label(dp)} / {ga.Address}";

            // On HTTP 201 the address is added to ControllerGroupAddresses, so a later scene using
            // it is skipped by the check above.
            var response = await knxApi.KnxGrpPostAsyncWithHttpInfo(knxobjcreate);
            if (response.StatusCode == (int) HttpStatusCode.Created)
            {
                device.ControllerGroupAddresses.Add(ga);
                Console.WriteLine("grp address for scene" + knxobjcreate.Address);
            }
            else
            {
                logger.Error("error in grp address for scene" + knxobjcreate.Address);
                Console.WriteLine("error in grp address for scene" + knxobjcreate.Address);
            }
        }

        /// <summary>
        /// Builds the touch menu tree: each widget function is placed in a room and floor derived
        /// from its domain, scene widgets are added after, and the tree is wrapped with the fixed
        /// themes and settings.
        /// </summary>
        private static async Task<TouchAppConfig> GetWidgetsFromInstallation(ControllerConfigurator config,
            Installation installation, KnxApi knxApi, DeviceViewModel device)
        {
            // The configurator supplies the widget functions; its argument is passed as true.
            var widgetFunctions = config.GetWidgets(true);
            var floors = new List<TouchAppConfigFloors>();

            // A default floor of -1 and no return to the default floor.
            var settings = new TouchAppConfigSettings(
                defaultFloor: -1,
                shutterWindSpeed: true,
                returnToDefaultFloor: false,
                returnToDefaultFloorTimeInt: null);

            var themesApi = GetThemes();


            foreach (var widgetFunction in widgetFunctions)
            {
                var da = widgetFunction.Domain;

                var widget = CreateWidgetForApi(widgetFunction);

                // A Room domain is the room and its parent the floor; a Zone uses its parent room
                // and grandparent floor; any other domain, e.g. a floor, becomes the floor with a
                // shared common-area room numbered 0.
                if (da.DomainType == DomainType.Room)
                {
                    floors = AddWidgetToRoom(floors, widget, da.Name, da.Id, da.Parent.Name,
                        da.Parent.Id);
                }
                else if (da.DomainType == DomainType.Zone)
                {
                    floors = AddWidgetToRoom(floors, widget, da.Parent.Name, da.Parent.Id, da.Parent.Parent.Name,
                        da.Parent.Parent.Id);
                }
                else
                {
                    floors = AddWidgetToRoom(floors, widget, Resources_Commissioning.commonArea, 0, da.Name, da.Id);
                }
            }

            // Scenes are added last, so their rooms come after the widget rooms on a floor that
            // already exists.
            floors = await AddWidgetScene(floors, knxApi, device, installation);


            return new TouchAppConfig(floors, "eConfigure", themesApi, 2f, settings);
        }

        /// <summary>
        /// For each scene with a group address, makes sure that address exists on the controller
        /// and adds an se-scene widget whose value is the scene number minus one, e.g. number 3 is
        /// sent as 2. Scenes without an address get no widget.
        /// </summary>
        private static async Task<List<TouchAppConfigFloors>> AddWidgetScene(List<TouchAppConfigFloors> floors,
            KnxApi knxApi, DeviceViewModel device, Installation installation)
        {
            var scenes = installation.GetScenes();
            foreach (Scene scene in scenes)
            {
                // GroupBy keeps the order of first occurrence and SelectMany flattens it back, so
                // this is simply the first group address the link returns, or null when it has
                // none.
                var grpAddr = scene.Link.GetGroupAddresses(false).GroupBy(ga => ga.Address)
                    .SelectMany(r => r).FirstOrDefault();

                var listOfGrpAddresses = new Dictionary<string, string>();

                if (grpAddr != null)
                {
                    await GroupAddressSet(grpAddr, knxApi, device);

                    listOfGrpAddresses.Add("scene", grpAddr.Address.GaToString());
                }

                // The scene number is computed even for scenes without an address, whose widget is
                // then skipped.
                var indexCreator = SceneDesigner.ApplyKnxEngine(scene);
                int index = indexCreator.GetNumber() - 1;

                if (listOfGrpAddresses.Any())
                {
                    var widget = CreateWidgetForApiFromScene(scene.Name, scene.Id, listOfGrpAddresses, index);

                    var sceneDomain = GetSceneDomain(scene);

                    // A null domain, from a scene without a link or spread over repeated places,
                    // puts the widget in the common area of the common floor.
                    if (sceneDomain == null)
                    {
                        floors = AddWidgetToRoom(floors, widget, Resources_Commissioning.commonArea, 0, Resources_Commissioning.commonFloor, 0);
                    }
                    else
                    {
                        if (sceneDomain.DomainType == DomainType.Floor)
                        {
                            floors = AddWidgetToRoom(floors, widget, Resources_Commissioning.commonArea, 0, sceneDomain.Name, sceneDomain.Id);
                        }
                        else if (sceneDomain.DomainType == DomainType.Zone)
                        {
                            // For a zone the room title is the zone name and the floor title its
                            // grandparent; rooms and floors are matched by title in
                            // AddWidgetToRoom, so the numeric arguments only reach newly created
                            // rooms.
                            floors = AddWidgetToRoom(floors, widget, sceneDomain.Name, 0, sceneDomain.Parent.Parent.Name,
                                sceneDomain.Id);
                        }
                        else if (sceneDomain.DomainType == DomainType.Room)
                        {
                            floors = AddWidgetToRoom(floors, widget, sceneDomain.Name, 0, sceneDomain.Parent.Name,
                                sceneDomain.Id);
                        }
                    }
                }
            }


            return floors;
        }

        /// <summary>
        /// Walks the scene's functions and returns the last domain chosen, or null when there is no
        /// link or no function. E.g. functions in Room A then Room B: the first picks Room A, the
        /// second picks Room B and, if Room B's parent is not an installation or building, moves up
        /// to that parent, which is returned.
        /// </summary>
        private static Domain GetSceneDomain(Scene scene)
        {
            Domain sceneDomain = null;
            HashSet<string> placeSet = new HashSet<string>();
            bool hasMultiDomainScene = false;

            if (scene.Link != null)
            {
                var currentPlace = string.Empty;
                int funcNumber = 0;
                foreach (var func in scene.Link.GetFunctions())
                {
                    funcNumber++;
                    // A new domain is taken only when the function's domain name differs from the
                    // current pick, so consecutive functions in the same place change nothing.
                    if (sceneDomain == null || func.Device.Domain.Name != sceneDomain.Name)
                    {
                        sceneDomain = func.Device.Domain;

                        // From the second function on, a domain directly under an installation or
                        // building is recorded in placeSet, and seeing the same name there again
                        // marks the scene as spanning several places.
                        if (funcNumber > 1 && func.Device.Domain.Parent != null)
                        {
                            if (func.Device.Domain.Parent.DomainType == DomainType.Installation ||
                                func.Device.Domain.Parent.DomainType == DomainType.Building)
                            {
                                sceneDomain = func.Device.Domain;
                                currentPlace = sceneDomain.Name;
                                if (placeSet.Contains(currentPlace))
                                {
                                    hasMultiDomainScene = true;
                                }

                                placeSet.Add(currentPlace);
                            }
                            else
                            {
                                // Otherwise the pick moves one level up; currentPlace is set here
                                // but not read afterwards.
                                sceneDomain = func.Device.Domain.Parent;
                                currentPlace = sceneDomain.Parent.Name;
                            }
                        }
                    }
                }
            }

            // A scene marked as spanning several places gets no domain, so its widget goes to the
            // common area.
            if (hasMultiDomainScene)
            {
                return null;
            }

            return sceneDomain;
        }

        /// <summary>
        /// Three fixed themes with string ids "1" to "3"; the same list is sent with every touch
        /// config.
        /// </summary>
        private static List<TouchAppConfigThemes> GetThemes()
        {
            return new List<TouchAppConfigThemes>
            {
                new TouchAppConfigThemes(
                    name: "Red",
                    id: "1"),
                new TouchAppConfigThemes(
                    name: "Black",
                    id: "2"),
                new TouchAppConfigThemes(
                    name: "Blue",
                    id: "3")
            };
        }

        /// <summary>
        /// Builds an se-scene widget in the "General" system; props carry the scene value and name
        /// under the scene-1 keys, and objects map "scene" to the group address string. The order
        /// parameter receives the scene Id.
        /// </summary>
        private static TouchAppConfigWidgets CreateWidgetForApiFromScene(string name, int order,
            Dictionary<string, string> listOfScenes, int sceneNb)
        {
            var widgetId = GenerateUUID();
            var systemList = new List<string>();
            systemList.Add("General");

            var props = new Dictionary<string, object>();
            props.Add("scene-1-value", sceneNb);
            props.Add("scene-1-name", name);

            var widget = new TouchAppConfigWidgets(
                order,
                name: name,
                props: props,
                systems: systemList,
                idString: widgetId,
                type: "se-scene",
                objects: listOfScenes);
            return widget;
        }

        /// <summary>
        /// Order comes from widget.Source.Id, systems from the space-separated Systems string and
        /// objects from the widget's integer addresses as group address strings; props stay empty.
        /// </summary>
        private static TouchAppConfigWidgets CreateWidgetForApi(ControllerWidget widget)
        {
            var widgetId = GenerateUUID();
            var widgetName = widget.Name;
            var systems = GetSystemListFromString(widget.Systems);
            var objs = GetDictionaryForHL(widget.Objects);

            var props = new Dictionary<string, object>();

            var widgetTouch = new TouchAppConfigWidgets(
                    order: widget.Source.Id,
                    name: widgetName,
                    props: props,
                    systems: systems,
                    idString: widgetId,
                    type: widget.Type,
                    objects: objs);

            return widgetTouch;
        }

        /// <summary>
        /// Changes and returns the same floors list. Floors are matched by title and rooms by title
        /// within that floor; a missing room or floor is created with this widget as its first
        /// entry. E.g. adding to room "Kitchen" on floor "Ground" when "Ground" has no "Kitchen"
        /// appends a new Kitchen room there. New floors get a null order, and roomNb and floorNb go
        /// only into new rooms.
        /// </summary>
        private static List<TouchAppConfigFloors> AddWidgetToRoom(List<TouchAppConfigFloors> floors, 
            TouchAppConfigWidgets widget,
            string roomName, int roomNb, string floorName, int floorNb)
        {
            try
            {
                var widgets = new List<TouchAppConfigWidgets>();

                var rooms = new List<TouchAppConfigRooms>();
                var room = new TouchAppConfigRooms(
                    order: roomNb,
                    title: roomName,
                    floorId: floorNb,
                    widgets: widgets);

                var floor = new TouchAppConfigFloors(
                    order: null,
                    rooms: rooms,
                    title: floorName,
                    defaultId: null);

                // When the floor exists, the room and floor objects built above are used only if
                // the room is missing, and the new floor object is discarded.
                if (floors.Exists(f => f.Title == floorName))
                {
                    var fl = floors.Where(f => f.Title == floorName).FirstOrDefault();

                    if (fl != null)
                    {
                        var ro = fl.Rooms;
                        if (ro.Exists(r => r.Title == roomName))
                        {
                            var currentRoom = ro.Where(r => r.Title == roomName).FirstOrDefault();
                            if (currentRoom != null)
                                currentRoom.Widgets.Add(widget);
                        }
                        else
                        {
                            room.Widgets.Add(widget);
                            ro.Add(room);
                        }
                    }
                }
                else
                {
                    room.Widgets.Add(widget);
                    floor.Rooms.Add(room);
                    floors.Add(floor);
                }

                return floors;
            }
            catch (Exception ex)
            {
                // On any exception the widget is dropped, the error is logged and the list is
                // returned as it was.
                logger.Error("Error in AddWidgetToRoom" + ex.ToString());
                Console.WriteLine("Error in AddWidgetToRoom" + ex.ToString());
                return floors;
            }
        }

        /// <summary>
        /// Keys are kept and each integer address is turned into its group address string; a null
        /// objects argument throws.
        /// </summary>
        private static Dictionary<string, string> GetDictionaryForHL(IDictionary<string, int> objects)
        {
            return objects.ToDictionary(item => item.Key, item => item.Value.GaToString());
        }

        /// <summary>
        /// Splits on single spaces, so two spaces in a row give an empty entry, e.g. "a  b" gives
        /// "a", "", "b"; null gives an empty list.
        /// </summary>
        private static List<string> GetSystemListFromString(string systems)
        {
            if (systems != null)
            {
                return systems.Split(' ').ToList();
            }

            return new List<string>();
        }

        /// <summary>
        /// Gives 32 lowercase hex digits: the default Guid format with its hyphens removed. A fresh
        /// id is made on every call, so widget ids change on each commissioning run.
        /// </summary>
        private static string GenerateUUID()
        {
            return Guid.NewGuid().ToString().Replace("-", "");
        }

        /// <summary>
        /// Counts only pings that return, up to five; a thrown ping waits 750 ms and is retried
        /// without counting. It returns false on cancellation, or when five pings return without
        /// reaching the host.
        /// </summary>
        private static async Task<bool> PingHomeLynk(string address, CancellationToken cancelToken)
        {
            bool isConnectedToHL = false;
            int pingIterator = 0;
            while (!isConnectedToHL && pingIterator < 5)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    break;
                }

                try
                {
                    isConnectedToHL = await ChangeNetwork.PingPong.PingHost(address);
                    pingIterator++;
                }
                catch (Exception ex)
                {
                    Thread.Sleep(750);
                }
            }

            return isConnectedToHL;
        }

        /// <summary>
        /// Checks the current Windows identity for the built-in Administrators role; a process that
        /// is not elevated under UAC reports false even for an admin account.
        /// </summary>
        private static bool UserIsInAdministrators()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// The administrator check is only logged and never changes the result.
        /// </summary>
        private static async Task<bool> ChangeIpBeforeControllerCommissioning(CancellationToken token)
        {
            if (UserIsInAdministrators())
            {
                Console.WriteLine("User is administrator");
                logger.Info("User is administrator");
            }
            else
            {
                Console.WriteLine("User is not administrator");
                logger.Info("User is not administrator");
            }


            // The whole result comes from the interface search for the transfer address, with the
            // caller's token passed on.
            return (await NetworkConfigurator.TryFindControllerNetworkInterface("192.168.0.10", token));
        }

        /// <summary>
        /// Turns the design's Ethernet settings into the LAN body used for the final network step.
        /// </summary>
        private static NetworkLanSettings ConfigureHlNetwork(Omega.Services.Controllers.Controller controllerData)
        {
            var ethernetConfig = controllerData.EthernetConfiguration;
            NetworkLanSettings.ProtoEnum protocol = NetworkLanSettings.ProtoEnum.Dhcp;

            // Static maps to Manual and DynamicDhcp to Dhcp; any other protocol value keeps the
            // Dhcp default.
            if (ethernetConfig.Protocol == EthernetProtocol.Static)
            {
                protocol = NetworkLanSettings.ProtoEnum.Manual;
            }
            else if (ethernetConfig.Protocol == EthernetProtocol.DynamicDhcp)
            {
                protocol = NetworkLanSettings.ProtoEnum.Dhcp;
            }
            
            var address = ethernetConfig.IPAddress;


            string bd = null;
            int? port = null;
            var dns =  ethernetConfig.Dns1;
            var gw = ethernetConfig.GatewayIP;
            var proto = protocol;

            // Address, mask, gateway and first DNS come from the design; the port and the argument
            // held in bd are passed as null.
            return new NetworkLanSettings(address, ethernetConfig.NetworkMask, port, proto ,gw,bd,dns);

        }

        /// <summary>
        /// async void, so callers cannot await it or see its exceptions; a failure is logged and
        /// shown in an error dialog on the main window instead.
        /// </summary>
        public static async void ResetUserNetworkValuesExecute()
        {
            try
            {
                await NetworkConfigurator.ResetNetworkConfiguration(CancellationToken.None);
            }
            catch (Exception ex)
            {
                logger.Error("Error when resetting user's network configuration " + ex.Message);
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                    Resources_Commissioning.NetWorkConfError, false, string.Empty, DialogButtons.Ok,
                    DialogIcon.Error);
            }
        }


    }
}
