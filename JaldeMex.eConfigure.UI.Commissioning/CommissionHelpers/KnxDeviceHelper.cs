/*
 * Drives commissioning, test configuration and unloading of KNX bus devices in the commissioning
 * view, and fills a device view model from a core bus device. CommissionDeviceAsync is the entry
 * point. It resets the device's UI state, builds an SModeConfigurator for the core device and
 * waits for ETS and the configurator to be ready. It then hands off to Commission or Unload and,
 * when several devices are selected, recurses to the device with the next IndexForCommissioning.
 * Commission and Unload report progress through a callback that maps configurator steps to
 * resource texts, and turn each exception into action text plus a failure state.
 */
using NLog;
using Welsaria.Omega.Core.Configuration.Ets;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Controllers;
using JaldeMex.Omega.Services.Standalone.EtsManagement;
using JaldeMex.Omega.UI.Commissioning.Resources;
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Welsaria.Omega.Core.Configuration.SMode.WiringCheck;


namespace JaldeMex.Omega.UI.Commissioning.CommissionHelpers
{
    /// <summary>
    /// Holds no state of its own apart from the logger; each method works on the view models passed
    /// in, so the device's own properties (token source, progress, action texts) carry state
    /// between steps.
    /// </summary>
    public static class KnxDeviceHelper
    {
        /// <summary>
        /// ARGB hex strings that ColorConverter parses into the brush stored in
        /// device.ProgressColor; ZallanexOrange is applied when a run starts and ZallanexGreen when
        /// Commission succeeds.
        /// </summary>
        private const string ZallanexGrey = "#FF9FA0A4";
        private const string ZallanexGreen = "#FF4FA600";
        private const string ZallanexOrange = "#FFF4A100";
        private const string ZallanexRed = "#FFEB5B25";

        /// <summary>
        /// NLog logger used to trace configurator calls and errors.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// withParameters and withIndividualAddress (derived below) select what ConfigureAsync
        /// downloads; forTesting routes to ConfigureForTestingAsync and forUnload to Unload;
        /// clearProject reaches only the testing path; etsLaunch, when given, is awaited before the
        /// readiness check; justApp stops a virtual device from also getting its individual
        /// address. With multipleCommissioning the method continues to the next selected device by
        /// recursion, so the first call completes only after the whole chain has finished.
        /// </summary>
        public static async Task CommissionDeviceAsync(CommissioningViewModel commissioningVM, DeviceViewModel device,
                    Installation installation, bool withParameters, bool multipleCommissioning, bool forTesting, bool forUnload, bool clearProject = true, Task etsLaunch = null, bool justApp =false)
        {

            // Clears leftovers from a previous run before anything is awaited, so the view shows a
            // fresh state for this attempt.
            device.HyperlinkVisible = false;
            device.ActionText2 = "";
            var selectedDevice = device;

            device.IsBeingCommissioned = true;
            // A new CancellationTokenSource per run; the readiness loop checks its token and
            // Commission and Unload pass it to the configurator, so cancelling through
            // device.CancellationToken affects only this device's current run.
            device.CancellationToken = new CancellationTokenSource();
            // ConvertFromString returns an object, so the result is null-checked and unboxed to
            // Color before building the brush.
            var convertFromString = ColorConverter.ConvertFromString(ZallanexOrange);
            if (convertFromString != null)
            {
                var c = (Color)convertFromString;
                device.ProgressColor = new SolidColorBrush(c);
            }

            device.ConfigurationStatus = JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.pending;

            // The guard keeps the log line from dereferencing a null WelsariaDevice.
            if (device.WelsariaDevice != null && device.WelsariaDevice.Name != null && device.WelsariaDevice.Reference != null)
            {
                logger.Info($"CommissionDevice - device: {device.WelsariaDevice.Name}"
                        + $"Reference: {device.WelsariaDevice.Reference}");
            }

            // Stays null when the view model has no core device; later code either null-checks it
            // or passes it on as is.
            SModeConfigurator conf = null;

            // Only a device still Virtual on the bus gets its individual address downloaded;
            // justApp forces false even for a virtual device.
            var withIndividualAddress = false;

            if (device.WelsariaDevice != null)
            {
                if (!justApp && device.WelsariaDevice.BusState == BusDeviceBusState.Virtual)
                    withIndividualAddress = true;

                conf = new SModeConfigurator(device.WelsariaDevice);
            }

            // The ETS wait is skipped for test runs and for controller devices, which Commission
            // handles through ControllerHelper instead of the configurator.
            if (!forTesting && device.ControllerData == null)
            {
                if (etsLaunch != null)
                {
                    // Actions is keyed by consecutive integers: the new entry takes the last key
                    // plus one, so Actions must already hold an entry, because Last() throws on an
                    // empty sequence.
                    device.Actions.Add(device.Actions.Last().Key + 1,
                        JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.txtInterfaceSwitch);
                    device.ActionText = JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.txtInterfaceSwitch;
                    try
                    {
                        await etsLaunch; // wait for the ETS launch task to finish, without timeout
                    }
                    catch (EtsLaunchFailedException)
                    {
                        // A failed ETS launch ends this device's run here, before the readiness
                        // loop; because of the return, a batch run does not move on to the next
                        // device.
                        device.Actions.Add(device.Actions.Last().Key + 1,
                            $"{JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.error}: {JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.msgErrorEtsLaunchFailed}");
                        device.ActionText = device.Actions.Last().Value;
                        CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
                        return;
                    }
                }

                // Stays false when conf is null, which then falls into the not-ready branch below.
                var ready = false;

                if (conf != null)
                {
                    // Polls the configurator up to 20 times, waiting 10 s after each failed
                    // attempt, so ETS gets up to about 200 s. Example: ready on the third call
                    // means two delays, about 20 s. An exception from IsReadyAsync is logged and
                    // counts as a failed attempt. Cancellation is checked only at the loop head
                    // and Task.Delay is given no token, so a cancel takes effect after the current
                    // 10 s wait.
                    int timeout = 0;
                    while (timeout < 20 && ready == false && !device.CancellationToken.Token.IsCancellationRequested)
                    {
                        try
                        {
                            ready = await conf.IsReadyAsync();
                        }
                        catch (Exception ex)
                        {
                            logger.Error("exception inside IsreadyAsync(): " + ex.ToString());
                        }

                        if (ready == false)
                        {
                            await Task.Delay(10000);
                        }

                        timeout++;
                    }

                }

                // Not ready after the loop (timeout, cancel or no configurator) marks the device
                // failed and returns without commissioning it or moving on in a batch.
                if (ready == true)
                {
                    logger.Info("((SModeConfigurator) conf).IsReady, as expected");
                }
                else
                {
                    logger.Info("(SMode)Configurator is not ready, which was not expected");
                    CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorEtsNotReady, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorEtsNotReady, "");
                    CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
                    return;
                }

            }

            // forUnload takes precedence over both forTesting and the normal commissioning path.
            if (forUnload)
            {
                await Unload(commissioningVM, device, installation, conf, multipleCommissioning);

                // Batch unload: unless the whole batch was cancelled, continues with the device at
                // the next IndexForCommissioning. The recursive call passes withParameters true
                // and forTesting false and keeps forUnload true, so the rest of the chain is
                // unloaded as well; clearProject, etsLaunch and justApp fall back to their
                // defaults.
                if (multipleCommissioning && !device.FlagAllCommissioningCancelled)
                {
                    selectedDevice = commissioningVM.SelectedDevices.Where(x => x.IndexForCommissioning == device.IndexForCommissioning + 1).FirstOrDefault();

                    if (selectedDevice != null)
                    {
                        await CommissionDeviceAsync(commissioningVM, selectedDevice, installation, true, multipleCommissioning, false, true);
                    }
                }
            }
            else
            {
                // Commission reports the failures it catches on the device instead of throwing, so
                // the batch code below runs after both success and failure.
                await Commission(commissioningVM, device, installation, conf, withIndividualAddress, withParameters, forTesting, multipleCommissioning, clearProject, etsLaunch);

                // Same stopping rule as the unload path: the batch ends when
                // FlagAllCommissioningCancelled is set or no selected device has the next index.
                if (multipleCommissioning && !device.FlagAllCommissioningCancelled)
                {
                    selectedDevice = commissioningVM.SelectedDevices.FirstOrDefault(x => x.IndexForCommissioning == device.IndexForCommissioning + 1);

                    if (selectedDevice != null)
                    {
                        // SelectedDeviceToCommission follows the device the batch is working on
                        // and is set again after a controller step.
                        commissioningVM.SelectedDeviceToCommission = selectedDevice;

                        // A controller entry is commissioned inline through ControllerHelper
                        // instead of by recursion, and the chain then jumps to index plus two.
                        // Example: with devices at indices 1, 2 and 3 and device 2 a controller,
                        // finishing 1 commissions 2 here and recurses into 3.
                        if (selectedDevice.ControllerData != null)
                        {
                            bool result = await ControllerHelper.CommissionControllerAsync(selectedDevice.ControllerData, selectedDevice, installation);

                            // Only a true result marks the controller commissioned; on false the
                            // chain still moves on.
                            if (result) commissioningVM.ApplyDeviceIsCommissioned(selectedDevice);

                            selectedDevice = commissioningVM.SelectedDevices.FirstOrDefault(x => x.IndexForCommissioning == device.IndexForCommissioning + 2);
                            commissioningVM.SelectedDeviceToCommission = selectedDevice;

                            if (selectedDevice != null)
                            {
                                // Recursive calls keep withParameters, forTesting and clearProject
                                // but drop etsLaunch and justApp, so later devices wait for no ETS
                                // launch, and a virtual device gets its individual address.
                                await CommissionDeviceAsync(commissioningVM, selectedDevice, installation, withParameters, true, forTesting, false, clearProject);
                            }
                        }
                        else
                        {
                            await CommissionDeviceAsync(commissioningVM, selectedDevice, installation, withParameters, true, forTesting, false, clearProject);
                        }
                    }
                }
            }

            // Cleared only once this call and any batch chain it started have finished.
            device.IsBeingCommissioned = false;
        }

        /// <summary>
        /// Runs one configure step for a device past the readiness check: test configuration,
        /// controller commissioning or a normal ConfigureAsync, chosen in that order. conf must be
        /// non-null on the test and normal paths because they call it directly; only the controller
        /// path works without it. Failures are caught and turned into action text plus
        /// ApplyFailureOnDevice, so callers do not see them as exceptions.
        /// </summary>
        public static async Task Commission(CommissioningViewModel commissioningVM, DeviceViewModel device,
                    Installation installation, SModeConfigurator conf, bool withIndividualAddress, bool withParameters, bool forTesting, bool multipleCommissioning, bool clearProject, Task etsLaunch = null)
        {

            try
            {

                // Progress<T> posts ProgressChanged to the synchronization context current when it
                // is constructed. Each report is a pair of configurator step and percent. The
                // handler is attached only for non-controller devices.
                var tempProgress = new Progress<Tuple<SModeConfigurator.ProgressStep, int>>();
                if (device.ControllerData == null)
                    tempProgress.ProgressChanged += (sender, e) => TempProgress_ProgressChanged(sender, e, device);

                logger.Info("Welsaria API call : Configure operation started");

                if (forTesting)
                {
                    // clearProject matters only here; the ConfigureAsync call below does not take
                    // it.
                    await conf.ConfigureForTestingAsync(device.CancellationToken.Token, tempProgress, true, clearProject);
                }
                else if (device.ControllerData != null)
                {
                    bool result = await ControllerHelper.CommissionControllerAsync(device.ControllerData, device, installation);

                    if (result) commissioningVM.ApplyDeviceIsCommissioned(device);
                }
                else
                {
                    await conf.ConfigureAsync(withIndividualAddress, withParameters, device.CancellationToken.Token, tempProgress);
                }


                logger.Info("Welsaria API call : Configure operation ended");

                // Controller devices were already marked commissioned above according to their
                // result, so the status handling below applies only to configurator-driven
                // devices.
                if (device.ControllerData == null)
                {
                    // A test run shows green and a literal status text but neither calls
                    // ApplySuccess nor marks the device commissioned.
                    if (forTesting)
                    {
                        var convertFromString = ColorConverter.ConvertFromString(ZallanexGreen);
                        if (convertFromString != null)
                        {
                            var c = (Color)convertFromString;
                            device.ProgressColor = new SolidColorBrush(c);
                        }
                        device.ConfigurationStatus = "tested successfully";
                    }
                    else if (device.AddressOnly)
                    {
                        var c = (Color)ColorConverter.ConvertFromString(ZallanexGreen);
                        conf?.ApplySuccess();
                        device.IsAddressedButNotCommissioned = true;
                        device.ProgressColor = new SolidColorBrush(c);
                        device.ConfigurationStatus = JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.configured;
                    }
                    else
                    {
                        // Full success: ApplySuccess on the configurator, then the view model
                        // marks the device commissioned.
                        conf?.ApplySuccess();

                        commissioningVM.ApplyDeviceIsCommissioned(device);
                    }
                }

            }
            catch (System.ServiceModel.CommunicationException communicationException)
            {

                // Each handler pairs a short text with a longer one carrying the exception detail,
                // then marks the device failed through ApplyFailureOnDevice with the configurator.
                // The specific handlers must stay above the final Exception handler, since C#
                // rejects a catch placed after one for its base type.
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The remote ETS service is unavailable. ETS should be restarted.", "Exception while commissioning : The remote ETS service is unavailable. ETS should be restarted." + communicationException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);

            }
            catch (DeviceEditingLockedException deviceEditingLockedException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The device is locked in ETS. ETS should be restarted.", "Exception while commissioning : The device is locked in ETS. ETS should be restarted. " + deviceEditingLockedException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (H2PNotFoundException h2PNotFoundException)
            {
                // The H2P value carried by the exception is added to the detail text.
                CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorH2pNotFound, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorH2pNotFound + " H2P : " + h2PNotFoundException.H2P + " \n Error : " + h2PNotFoundException.Message, "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (DeviceNotFoundException deviceNotFoundException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The device could not be found. This exception is unexpected and should not have happened." , "Exception while commissioning : The device could not be found. This exception is unexpected and should not have happened." + deviceNotFoundException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (FormatException formatException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : FormatException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match.", "Exception while commissioning : FormatException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match. " + formatException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (IndexOutOfRangeException indexOutOfRangeException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : IndexOutOfRangeException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match.", "Exception while commissioning : IndexOutOfRangeException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match." + indexOutOfRangeException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The configurator has pending operations. Wait for the configurator to finish or create a new one.", "Exception while commissioning : The configurator has pending operations. Wait for the configurator to finish or create a new one. " + invalidOperationException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (InvalidProjectException invalidProjectException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The project is invalid. This is not recoverable, something is wrong with the way ETS was started.", "Exception while commissioning : The project is invalid. This is not recoverable, something is wrong with the way ETS was started. " + invalidProjectException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (BusInterfaceNotAvailableException busInterfaceNotAvailableException)
            {
                // The only handler here with a non-empty third argument; its detail uses the
                // generic unexpected-error text plus the exception message.
                CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorInterfaceNotAvailable, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorUnexpectedError + " \n Error : " + busInterfaceNotAvailableException.Message, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusInterface2);
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (EtsDownloadCanceledException etsDownloadCanceledException)
            {
                CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorDownloadCancelled, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorDownloadCancelled + " \n Error : " + etsDownloadCanceledException.Message, "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (EtsDownloadFailedException etsDownloadFailedException)
            {
                CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorDownloadFailed, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorDownloadFailed + " : " + etsDownloadFailedException.Message, "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
                // After the failure state is applied, a failed download also unconfigures the
                // device view model, which no other handler does.
                device.ApplyUnconfigure();
                
            }
            catch (OperationCanceledException operationCanceledException)
            {
                // Raised when the cancellation token passed to the configurator is cancelled
                // during the call, among other causes.
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The download request was canceled locally.", "Exception while commissioning : The download request was canceled locally. " + operationCanceledException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
            catch (Exception exception)
            {
                // Catch-all: both texts carry only the exception message, not the stack trace.
                CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorUnexpectedError + " : " + exception.Message, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.statusErrorUnexpectedException + "\n more info : " + exception.Message, "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, conf);
            }
        }

        /// <summary>
        /// Item2 is stored first because GetActionTextFromWelsaria reads device.Progress. The first
        /// comparison skips the mapping when the raw step name is already the action text; the
        /// second avoids an UpdateActionText call when the mapped text has not changed, such as
        /// repeated Configuration reports below 100 percent.
        /// </summary>
        private static void TempProgress_ProgressChanged(object sender,
            Tuple<SModeConfigurator.ProgressStep, int> e, DeviceViewModel device)
        {
            device.Progress = e.Item2;
            if (e.Item1.ToString() != device.ActionText)
            {
                var newText = GetActionTextFromWelsaria(device, e.Item1.ToString(), device.Progress);

                if (device.ActionText != newText)
                {
                    CommonFunctionsHelper.UpdateActionText(device, newText, "", "");
                }
            }
        }


        /// <summary>
        /// Unloads a device through the configurator, then marks it decommissioned. isAbort makes
        /// the call silent: no progress handler and no decommission marking, only the unload and
        /// failure reporting. conf must be non-null, since UnloadAsync is called on it directly.
        /// Like Commission, it reports caught failures on the device, but each handler passes null
        /// instead of the configurator to ApplyFailureOnDevice.
        /// </summary>
        public static async Task Unload(CommissioningViewModel commissioningVM, DeviceViewModel device,
            Installation installation, SModeConfigurator conf, bool multipleCommissioning, bool isAbort = false)
        {

            try
            {
                logger.Info("Welsaria API call : begin Unload operation");

                var tempProgress = new Progress<Tuple<SModeConfigurator.ProgressStep, int>>();

                if (!isAbort)
                    tempProgress.ProgressChanged += (sender, e) => TempProgress_ProgressChanged(sender, e, device);

                logger.Info("Welsaria API call : Unload operation started");

                // Cancellation uses the token created by CommissionDeviceAsync, so
                // device.CancellationToken must already exist when this runs.
                await conf.UnloadAsync(true, device.CancellationToken.Token, tempProgress);

                logger.Info("Welsaria API call : Unload operation ended");

                if (!isAbort)
                    commissioningVM.ApplyDeviceIsDecommissioned(device);

            }
            catch (CommunicationException communicationException)
            {

                // The handlers follow Commission's, mostly with literal texts, and append the full
                // exception text to the detail.
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The remote ETS service is unavailable. ETS should be restarted.", "Exception while commissioning : The remote ETS service is unavailable. ETS should be restarted. " + communicationException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);

            }
            catch (DeviceEditingLockedException deviceEditingLockedException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The device is locked in ETS. ETS should be restarted.", "Exception while commissioning : The device is locked in ETS. ETS should be restarted." + deviceEditingLockedException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (H2PNotFoundException h2PNotFoundException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The H2P of the specified product is not found. This is not recoverable, the catalog of eConfigure and ETS do not match.", "Exception while commissioning : The H2P of the specified product is not found. This is not recoverable, the catalog of eConfigure and ETS do not match." + h2PNotFoundException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (DeviceNotFoundException deviceNotFoundException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The device could not be found. This exception is unexpected and should not have happened.", "Exception while commissioning : The device could not be found. This exception is unexpected and should not have happened." + deviceNotFoundException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (FormatException formatException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : FormatException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match.", "Exception while commissioning : FormatException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match." + formatException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (IndexOutOfRangeException indexOutOfRangeException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : IndexOutOfRangeException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match.", "Exception while commissioning : IndexOutOfRangeException, The value to be set is not within the valid range of this parameter instance. This is not recoverable, the catalog of eConfigure and ETS do not match. " + indexOutOfRangeException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The configurator has pending operations. Wait for the configurator to finish or create a new one.", "Exception while commissioning : The configurator has pending operations. Wait for the configurator to finish or create a new one." + invalidOperationException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (InvalidProjectException invalidProjectException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The project is invalid. This is not recoverable, something is wrong with the way ETS was started.", "Exception while commissioning : The project is invalid. This is not recoverable, something is wrong with the way ETS was started." + invalidProjectException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (BusInterfaceNotAvailableException busInterfaceNotAvailableException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Unexpected exception while commissioning : No bus interface available.", "Unexpected exception while commissioning : No bus interface available." + busInterfaceNotAvailableException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (EtsDownloadCanceledException etsDownloadCanceledException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Unexpected exception while commissioning : The download request was canceled in ETS.", "Unexpected exception while commissioning : The download request was canceled in ETS." + etsDownloadCanceledException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (EtsDownloadFailedException etsDownloadFailedException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Unexpected exception while commissioning : The download request failed in ETS. A retry should be done, and if it fails again, ETS should be restarted.", "Unexpected exception while commissioning : The download request failed in ETS. A retry should be done, and if it fails again, ETS should be restarted." + etsDownloadFailedException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (OperationCanceledException operationCanceledException)
            {
                CommonFunctionsHelper.UpdateActionText(device, "Exception while commissioning : The download request was canceled locally.", "Exception while commissioning : The download request was canceled locally." + operationCanceledException.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
            catch (Exception exception)
            {
                CommonFunctionsHelper.UpdateActionText(device, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.unexpectedCommissioningException, JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.unexpectedCommissioningException + exception.ToString(), "");
                CommonFunctionsHelper.ApplyFailureOnDevice(device, null);
            }
        }

        /// <summary>
        /// Maps a configurator step name to the device text. Example: ProgrammingMode gives the
        /// press-programming-button text; Configuration gives the commissioned text formatted with
        /// device.Address at progress 100, otherwise the being-commissioned text; any other step
        /// name is returned unchanged.
        /// </summary>
        private static string GetActionTextFromWelsaria(DeviceViewModel device, string action, int progress)
        {
            switch (action)
            {
                case "ProgrammingMode":
                    return JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.pressProgrammingButton;
                case "Configuration":
                    // Tests device.Progress, which the progress handler sets from the same report
                    // just before calling here.
                    return device.Progress == 100 ?
                        string.Format(JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.deviceCommissioned, device.Address) :
                        JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning.deviceBeingCommissioned;
                default:
                    return action;
            }
        }

        /// <summary>
        /// Copies a core BusDevice into a DeviceViewModel. Only ProductType.Load fills the view
        /// model; Power only logs an error, and any other type leaves the device untouched. Any
        /// exception is logged and rethrown, so callers must handle failures themselves.
        /// </summary>
        public static void UpdateProductFromCore(Installation installation, DeviceViewModel device, BusDevice productToAdd,
            ProductType productType, Domain domain)
        {
            try
            {
                if (productType == ProductType.Load)
                {
                    // Core device, catalog entry and product are stored first; later steps such as
                    // the icon lookup read device.WelsariaDevice and device.DeviceModel back from
                    // the view model.
                    device.WelsariaDevice = productToAdd;
                    device.DeviceModel = productToAdd.CatalogProduct;
                    device.LoadModel = productToAdd.Product;
                    device.DroppedLoadName = productToAdd.Name;
                    device.FloorNb = domain.Id;
                    device.Reference = productToAdd.Product.Id;
                    device.Label = LocalizationManager.Label(productToAdd.CatalogProduct);
                    device.ModelLabel = productToAdd.CatalogProduct.Model;

                    SModeDevice smodeDevice = null;

                    // IP and RS485 devices are not cast to SModeDevice, so they get no line-based
                    // address; for other bus types the explicit cast throws if PhysicalDevice is
                    // of another type, and the outer handler rethrows that.
                    if (productToAdd.BusType != BusType.IP && productToAdd.BusType != BusType.RS485)
                    {
                        smodeDevice = (SModeDevice)productToAdd.PhysicalDevice;
                    }

                    // Any product already placed on the bus, not Virtual, counts as addressed but
                    // not commissioned.
                    if (productToAdd.BusState != BusDeviceBusState.Virtual)
                    {
                        device.IsAddressedButNotCommissioned = true;
                    }


                    if (smodeDevice != null)
                    {
                        // Builds the address as line address, a dot, then the device number; for
                        // example, if AddressToString gives 1.1 and Ia is 12, the result is
                        // 1.1.12.
                        device.Address = LineDesigner.AddressToString(smodeDevice.Line.Address) + "." + smodeDevice.Ia;
                    }

                    device.Parent = domain;

                    // A zone is prefixed with its parent's name, a room with its grandparent's
                    // name, and a floor or building uses its own name; other types, and a room
                    // without a grandparent, keep whatever ParentName already held.
                    if (domain.DomainType == DomainType.Zone)
                        device.ParentName = domain.Parent.Name + " " + domain.Name;
                    else if (domain.DomainType == DomainType.Room && domain.Parent.Parent != null)
                        device.ParentName = domain.Parent.Parent.Name + " " + domain.Name;
                    else if (domain.DomainType == DomainType.Floor)
                        device.ParentName = domain.Name;
                    else if (domain.DomainType == DomainType.Building)
                        device.ParentName = domain.Name;

                    // A reference's Id replaces the catalog model label set above, and its image,
                    // if any, becomes the icon.
                    if (device.WelsariaDevice.Reference != null)
                    {
                        device.ModelLabel = device.WelsariaDevice.Reference.Id;
                        if (device.WelsariaDevice.Reference.Image != null)
                        {
                            device.Icon = ProductImageHelper.LoadImage(device.WelsariaDevice.Reference.Image, true);
                        }
                    }

                    // Fallback when the reference gave no icon: the image of the catalog model's
                    // first reference, otherwise the model's medium icon. Only a null device.Icon
                    // triggers it, so an icon left from an earlier call is kept.
                    if (device.Icon == null)
                    {
                        if (device.DeviceModel.References.Any())
                        {
                            if (device.DeviceModel.References.FirstOrDefault()?.Image != null)
                            {
                                device.Icon = ProductImageHelper.LoadImage(device.DeviceModel.References.First().Image, true);
                            }
                            else
                            {
                                device.Icon = ProductImageHelper.LoadImage(device.DeviceModel.Icon.ImageMedium, true);
                            }
                        }
                        else
                        {
                            device.Icon = ProductImageHelper.LoadImage(device.DeviceModel.Icon.ImageMedium, true);
                        }
                    }

                    // IP devices are backed by the installation's controller; its KNX address
                    // replaces any address set above.
                    if (productToAdd.BusType == BusType.IP)
                    {
                        JaldeMex.Omega.Services.Controllers.Controller controller;

                        try
                        {
                            // The first load passes false; an ArgumentOutOfRangeException from it
                            // shows an error dialog and the load is retried with true. An
                            // exception from the retry is not caught here and reaches the outer
                            // handler.
                            controller = ControllerManager.Load(installation, false);
                        }
                        catch (ArgumentOutOfRangeException argumentOutOfRangeException)
                        {
                            logger.Error("Controller type error : replacing the unknown type by Wiser for KNX / homeLYnk, asking the user to set it again " + argumentOutOfRangeException.ToString());

                            ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Commissioning.Resources.Resources_Commissioning.txtErrorControllerType, true, Commissioning.Resources.Resources_Commissioning.error, DialogButtons.Yes, DialogIcon.Error);

                            controller = ControllerManager.Load(installation, true);
                        }

                        device.ControllerData = controller;

                        device.Address = controller.KnxConfiguration.KnxAddress;
                    }
                }
                else if (productType == ProductType.Power)
                {
                    // A Power product cannot be stored as a load, so nothing is copied.
                    logger.Error("UpdateProductFromCore : trying to cast a Power device as a load, which is impossible");
                }
            }
            catch (Exception exception)
            {
                // throw; keeps the original stack trace after NLog has recorded the exception.
                logger.Error(exception, "Error in UpdateProductFromCore: {0}", exception);
                throw;
            }

        }
    }
}
