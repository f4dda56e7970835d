namespace JaldeMex.Omega.UI.Panels
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    using NLog;

    using Welsaria.Omega.Core.Design;
    using Welsaria.Omega.Core.Model;

    using JaldeMex.Omega.Common.Controls;
    using JaldeMex.Omega.Common.Toolkit;
    using JaldeMex.Omega.Services;
    using JaldeMex.Omega.Services.AppSettings;
    using JaldeMex.Omega.UI.Panels.Domains;
    using JaldeMex.Omega.UI.Panels.Resources;
    using JaldeMex.Omega.UI.Panels.Actuators;
    // I'm not using ViewModel here as it is supposed to expose model objects i.e. ViewModel only wraps models.
    // In this case the ViewModel is a custom class containing some extra properties.
    public class PanelsConfigurationViewModel : NotifyPropertyChangedBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        #region Constructors:
        public PanelsConfigurationViewModel()
        {
        }
        #endregion

        #region Properties:
        private int subnavigationTabSelectedIndex;
        /// <summary>
        /// Starts at 0 until set. No range check is made, so any value reaches listeners as given.
        /// </summary>
        public int SubnavigationTabSelectedIndex
        {
            get
            {
                return subnavigationTabSelectedIndex;
            }
            set 
            { 
                subnavigationTabSelectedIndex = value; 
                // The string must match the property name exactly, or bound views never refresh.
                // The event fires on every assignment, even when the value is unchanged.
                base.OnPropertyChanged("SubnavigationTabSelectedIndex"); 
            }
        }
        #endregion
    }
}
