using System;
using System.Windows.Controls;
using Welsaria.Omega.Core.Model;
using System.Windows;
using JaldeMex.Omega.Services.Assets;
using JaldeMex.Omega.UI.Commissioning.Resources;
using Welsaria.Omega.Core.Data;
using NLog;
using System.Diagnostics;
using System.Windows.Interop;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Commissioning.Help;

namespace JaldeMex.Omega.UI.Commissioning
{
    /// <summary>
    /// Interaction logic for CommissioningView.xaml
    /// </summary>
    public partial class CommissioningView : UserControl
    {
        private readonly CommissioningViewModel commissioningViewModel;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private GridLength designAndPanelDetailsUserHeight;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="installation">Installation to configure.</param>
        public CommissioningView(Installation installation)
        {
            this.InitializeComponent();
            this.commissioningViewModel = new CommissioningViewModel(installation);
            this.DataContext = this.commissioningViewModel;
            this.DesignAndPanelDetailsToggle_Changed(null, null);
            this.DesignAndPanelStatusViewControl.IsExpandedChanged += DesignAndPanelDetailsToggle_Changed;
            this.Loaded += this.CommissioningView_Loaded;
        }

        private void CommissioningView_Loaded(object sender, RoutedEventArgs e)
        {
            // The following call needs to happen when the UI is ready but also after the DesignAndPanelStatusViewControl
            // objects.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new System.Action(this.CheckDesignAndPanelsAndComputeLinks));
        }

        private void CheckDesignAndPanelsAndComputeLinks()
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            commissioningViewModel.DesignAndPanelStatusVM.CheckDesignAndPanels();
            sw.Stop();
            Console.WriteLine("== CommissioningView.CheckDesignAndPanelsAndComputeLinks done in {0} ms", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Event to pick all devices going into Commissioning Tab.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            commissioningViewModel.SwitchAllDevices(true);
        }

        /// <summary>
        /// Event to pick all devices going into Commissioning Tab.
        /// </summary>
        private void CheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            commissioningViewModel.SwitchAllDevices(false);
        }

        /// <summary>
        /// Event to pick all commissioned devices.
        /// </summary>
        private void CheckBoxCommissioned_Checked(object sender, RoutedEventArgs e)
        {
            commissioningViewModel.SwitchAllCommissionedDevices(true);
        }

        /// <summary>
        /// Event to pick all commissioned devices.
        /// </summary>
        private void CheckBoxCommissioned_UnChecked(object sender, RoutedEventArgs e)
        {
            commissioningViewModel.SwitchAllCommissionedDevices(false);
        }

        /// <summary>
        /// Event handled when Expand/Collapse Button is pressed.
        /// </summary>
        private void DesignAndPanelDetailsToggle_Changed(object sender, EventArgs e)
        {
            if (sender == null)
            {
                // Special case when the view is built for the first time:
                // Try to detect if design/panel status view control should be expanded by default.
                // It will be if there is some error in its status.
                if (this.commissioningViewModel.DesignAndPanelStatusVM.ErrorMessages.Count > 0 ||
                    this.commissioningViewModel.DesignAndPanelStatusVM.WarningMessages.Count > 0)
                {
                    this.commissioningViewModel.DesignAndPanelDetailsToggleIsChecked = true;
                    this.designAndPanelDetailsUserHeight = new GridLength(1.0, GridUnitType.Star);
                }
            }
            else
            {
                // Default situation, update toggle status when user toggle toggle button.
                this.commissioningViewModel.DesignAndPanelDetailsToggleIsChecked =
                    this.DesignAndPanelStatusViewControl.IsExpanded;
            }

            if (!this.commissioningViewModel.DesignAndPanelDetailsToggleIsChecked)
            {
                // Design and panel control should be collapsed.
                this.designAndPanelDetailsUserHeight = this.DesignAndPanelDetailsContainerRow.Height;
                this.DesignAndPanelStatusViewControl.DesignAndPanelDetailsBottomRow.Height = new GridLength(0.0);
                this.DesignAndPanelDetailsContainerRow.Height = GridLength.Auto;
            }
            else
            {
                // Design and panel control should be expanded.
                this.DesignAndPanelDetailsContainerRow.Height = designAndPanelDetailsUserHeight;
                this.DesignAndPanelStatusViewControl.DesignAndPanelDetailsBottomRow.Height = new GridLength(1.0, GridUnitType.Star);
            }
        }
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            var commissioningHelp = new CommissioningHelp();
            commissioningHelp.Width = Application.Current.MainWindow.ActualWidth - Application.Current.MainWindow.ActualWidth / 4;
            commissioningHelp.Height = Application.Current.MainWindow.ActualHeight - Application.Current.MainWindow.ActualHeight / 8;
            commissioningHelp.MaxWidth = 1200;
            commissioningHelp.MaxHeight = 1000;
            ModalDialogWindow hd = new ModalDialogWindow(Application.Current.MainWindow, commissioningHelp, true,
            Resources_Commissioning.txtHelp, DialogButtons.Ok, DialogIcon.Information, "", "");
            hd.ShowDialog(false);
        }
    }
}
