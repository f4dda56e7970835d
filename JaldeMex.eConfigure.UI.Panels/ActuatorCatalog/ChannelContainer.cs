/*
 * Wraps one bus function of an actuator as a bindable channel row holding the function, its parent
 * actuator, a display number and the function's datapoint ids. The constructor works out
 * visibility from the function and fills the datapoints once. UpdateDatapoints must be called
 * again whenever the function's datapoints change. Rows sort by their numeric channel number
 * through IComparable, and a command opens a modal dialog with the function's connection codes.
 */
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.Products;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Panels.Actuators;
using JaldeMex.Omega.UI.Panels.Resources;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Panels.ActuatorCatalog
{
    public class ChannelContainer : NotifyPropertyChangedBase, IComparable
    {
        #region Private Fields

        /// <summary>
        /// Load placed on this channel; null means no load, which is what IsLoadAdded reports.
        /// </summary>
        private LoadsProductViewModel loadAdded;
        private BusFunction function;
        private int identity;
        private ActuatorViewModel parentActuator;
        private string channelNbStr;
        /// <summary>
        /// Numeric channel number kept apart from the display text so that sorting stays numeric;
        /// it is set only in the constructor.
        /// </summary>
        private readonly int channelNb;
        private bool isVisible;
        private ObservableCollection<string> dataPoints;

        #endregion

        #region Public Properties

        public LoadsProductViewModel LoadAdded
        {
            get
            {
                return loadAdded;
            }
            set
            {
                loadAdded = value;
                // Also notifies IsLoadAdded, because that property is computed from this field and
                // has no setter of its own.
                this.OnPropertyChanged("IsLoadAdded");
                this.OnPropertyChanged("LoadAdded");
            }
        }

        public bool IsLoadAdded { get { return loadAdded != null; } }

        public BusFunction Function
        {
            get { return function; }
            set { function = value; OnPropertyChanged("Function"); }
        }

        public string Name
        {
            get { return Function.Name; }
        }

        /// <summary>
        /// Identity and ParentActuator raise no change notification, so bindings do not see later
        /// assignments.
        /// </summary>
        public int Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        public ActuatorViewModel ParentActuator
        {
            get { return parentActuator; }
            set { parentActuator = value; }
        }

        public string ChannelNb
        {
            get { return channelNbStr; }
            // Setting this changes only the displayed text; CompareTo still uses the number given
            // to the constructor.
            set { channelNbStr = value; }
        }

        public bool IsVisible
        {
            get
            {                
                return isVisible;                
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public ObservableCollection<string> DataPoints
        {
            get { return dataPoints; }
            set { dataPoints = value; OnPropertyChanged("DataPoints"); }
        }

        #endregion

        #region Constructor

        public ChannelContainer(BusFunction function,
                                int identity,
                                ActuatorViewModel parent,
                                int channelNumber)
        {
            this.Function = function;
            this.parentActuator = parent;
            this.Identity = identity;
            // For channel 3 the display text becomes "3.".
            this.channelNbStr = channelNumber + ".";
            this.channelNb = channelNumber;
            // A missing function hides the row; otherwise both the function and its channel must
            // allow display in the panel.
            IsVisible = function == null ? false: function.IsVisible && function.Channel.ShowInPanel;
            DataPoints = new ObservableCollection<string>();
            UpdateDatapoints();
        }

        public void UpdateDatapoints()
        {
            // Clears and refills the same collection instead of replacing it, so bound views keep
            // their subscription; a null function leaves it empty.
            DataPoints.Clear();
            List<string> dp = new List<string>();
            if (Function != null)
            {
                // Sorts by each datapoint's Order and keeps only its Id for display.
                dp = Function.GetDatapoints().OrderBy(d => d.Order).Select(d => d.Id).ToList();
            }
            foreach (string datapoint in dp)
            {
                DataPoints.Add(datapoint);
            }
        }
        #endregion

        #region Behaviours

        #region ConnectionCodes

        private ICommand displayConnectionCodesCommand;
        public ICommand DisplayConnectionCodesCommand
        {
            get
            {
                return displayConnectionCodesCommand ?? (displayConnectionCodesCommand = new DelegateCommand(DisplayConnectionCodesExecute));
            }
        }
        private void DisplayConnectionCodesExecute()
        {
            ConnectionCodesView view = new ConnectionCodesView(function);
            ModalDialogWindow dialog = new ModalDialogWindow(Application.Current.MainWindow, view, true, Resources_Panel.txtModalConnectionCodeTitle, DialogButtons.Close);
            // Shows the connection codes view for this channel's function in a modal window owned
            // by the main window, with a Close button.
            dialog.ShowDialog(false);

        }

        #endregion

        #endregion


        #region IComparable

        public int CompareTo(object obj)
        {
            // A null argument sorts before this row, and any argument that is not a
            // ChannelContainer makes the cast throw InvalidCastException. Channels 2 and 10
            // compare as 2 before 10 because the numeric field is used, not the text.
            if (obj == null)
            {
                return 1;
            }
            else
            {
                ChannelContainer typedObj = (ChannelContainer)obj;
                return this.channelNb.CompareTo(typedObj.channelNb);
            }
        }

        #endregion

    }
}
