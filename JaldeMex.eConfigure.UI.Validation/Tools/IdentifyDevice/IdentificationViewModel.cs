using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.UI.Validation.Event;
using JaldeMex.Omega.UI.Validation.Model;

namespace JaldeMex.Omega.UI.Validation.Tools.IdentifyDevice
{
    /// <summary>
    /// A way to identify a device; opened from the wizard, it sends the devices it identified.
    /// </summary>
    public abstract class IdentificationViewModel : NotifyPropertyChangedBase
    {
        private string status;

        public bool FromWizard { get; set; }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// Starts afresh (the tool is opened again)
        /// </summary>
        public abstract void CleanOnBack();

        protected void PublishResults(IEnumerable<BusDevice> devices)
        {
            if (FromWizard)
            {
                EventAggregator.Instance.Publish(new ToolResultEventMessage { Results = devices.Cast<object>().ToList() });
            }
        }
    }
}
