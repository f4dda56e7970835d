using System.Linq;
using System.Windows.Media;
using NLog;
using Welsaria.Omega.Core.Configuration.SMode;
using JaldeMex.Omega.UI.Commissioning.Resources;

namespace JaldeMex.Omega.UI.Commissioning.CommissionHelpers
{
    /// <summary>
    /// Steps and failure shown on a device being commissioned.
    /// </summary>
    public static class CommonFunctionsHelper
    {
        private const string ZallanexRed = "#FFEB5B25";

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Adds a step to the actions of the device and shows it; the detail goes to the log, the link text under the step.
        /// </summary>
        public static void UpdateActionText(DeviceViewModel device, string actionText, string logText = "", string actionText2 = "")
        {
            device.Actions.Add(device.Actions.Any() ? device.Actions.Last().Key + 1 : 0, actionText);
            device.ActionText = actionText;
            device.ActionText2 = actionText2;
            device.HyperlinkVisible = !string.IsNullOrEmpty(actionText2);
            if (!string.IsNullOrEmpty(logText))
            {
                logger.Error(logText);
            }
        }

        /// <summary>
        /// The commissioning of the device failed: its configurator knows it, the device shows it in red.
        /// </summary>
        public static void ApplyFailureOnDevice(DeviceViewModel device, SModeConfigurator conf)
        {
            conf?.ApplyFailure();
            device.ProgressColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ZallanexRed));
            device.ConfigurationStatus = Resources_Commissioning.failed;
            device.IsBeingCommissioned = false;
        }
    }
}
