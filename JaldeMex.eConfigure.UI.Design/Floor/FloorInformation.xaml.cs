using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.Omega.UI.Design.Domains;

namespace JaldeMex.Omega.UI.Design.Floor
{
    /// <summary>
    /// Logique d'interaction pour FloorInformation.xaml
    /// </summary>
    public partial class FloorInformation : UserControl
    {
        private FloorInformationViewModel viewModel;

        /// <summary>
        /// Get or Set the current view model
        /// </summary>
        public FloorInformationViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }

        /// <summary>
        /// Constructor of the control to add or edit a floor
        /// </summary>
        public FloorInformation(string currentProjectPath, IEnumerable<string> floorNames, FloorViewModel item = null)
        {
            InitializeComponent();
            ViewModel = new FloorInformationViewModel(floorNames, item, currentProjectPath);

            this.DataContext = ViewModel;
            // Focus is deferred to Input priority so that it runs after the control is loaded;
            // focusing inside the constructor would have no effect because the text box is not yet
            // shown.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                NameTextBox.Focus();
                // Sets keyboard focus as well as logical focus, so typing goes straight into the
                // name box.
                Keyboard.Focus(NameTextBox);
            }));
        }

       
    }
}
