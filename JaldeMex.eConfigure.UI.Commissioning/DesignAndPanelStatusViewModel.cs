using System;
using System.Collections.ObjectModel;
using NLog;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Commissioning;
using JaldeMex.Omega.UI.Commissioning.Resources;
using ErrorType = JaldeMex.Omega.Services.Commissioning.DesignAndPanelError.DesignAndPanelErrorType;

namespace JaldeMex.Omega.UI.Commissioning
{
    /// <summary>
    /// Status of the design and of the panels before commissioning: the critical errors and the warnings found.
    /// </summary>
    public class DesignAndPanelStatusViewModel : NotifyPropertyChangedBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly Installation installation;

        public ObservableCollection<string> ErrorMessages { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> WarningMessages { get; } = new ObservableCollection<string>();

        string statusText = Resources_Commissioning.designAndPanelsCheckInProgress;
        public string StatusText
        {
            get => statusText;
            private set
            {
                statusText = value;
                OnPropertyChanged("StatusText");
            }
        }

        public DesignAndPanelStatusViewModel(Installation installation)
        {
            this.installation = installation;
        }

        /// <summary>
        /// Checks the devices (linked, connected) and the links (compatible, complete) of the installation.
        /// </summary>
        public void CheckDesignAndPanels()
        {
            ErrorMessages.Clear();
            WarningMessages.Clear();
            try
            {
                foreach (var deviceError in DesignAndPanelStatusCheckingManager.CheckDesignAndPanelsDevices(installation))
                {
                    Add(deviceError.Item2, deviceError.Item1?.Name);
                }
                foreach (var linkError in DesignAndPanelStatusCheckingManager.CheckDesignAndPanelsLinks(installation))
                {
                    Add(linkError.Item2, linkError.Item1?.Name);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error while checking the design and the panels");
                ErrorMessages.Add($"{Resources_Commissioning.unexpectedDesignOrPanelError} : {e.Message}");
            }
            StatusText = ErrorMessages.Count > 0 ? Resources_Commissioning.designAndPanelsCheckInError : Resources_Commissioning.designAndPanelStatusOkLabel;
        }

        private void Add(DesignAndPanelError error, string elementName)
        {
            (error.Critical ? ErrorMessages : WarningMessages).Add($"{Label(error.ErrorType)} : {elementName}");
        }

        private static string Label(ErrorType errorType)
        {
            switch (errorType)
            {
                case ErrorType.UnlinkedLoad:
                    return Resources_Commissioning.unlinkedLoadError;
                case ErrorType.UnlinkedDevice:
                    return Resources_Commissioning.unlinkedDeviceWarning;
                case ErrorType.UnconnectedLoad:
                    return Resources_Commissioning.unconnectedLoadError;
                case ErrorType.IncompatibleLink:
                    return Resources_Commissioning.incompatibleLinkError;
                default:
                    return Resources_Commissioning.incompleteLinkError;
            }
        }
    }
}
