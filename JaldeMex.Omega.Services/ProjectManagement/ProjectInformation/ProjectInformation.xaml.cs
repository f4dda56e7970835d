/*
 * Dialog code-behind that binds a ProjectInformationViewModel over the given project and puts
 * keyboard focus in the name box once it opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace JaldeMex.Omega.Services.ProjectManagement.ProjectInformation
{
    public partial class ProjectInformation
    {
        #region Properties

        private ProjectInformationViewModel viewModel;

        public ProjectInformationViewModel ViewModel //Used in XAML.
        {
            get => viewModel;
            set => viewModel = value;
        }

        public ProjectInformation(OmegaProject omegaProject)
        {
            InitializeComponent();
            ViewModel = new ProjectInformationViewModel(omegaProject);
            DataContext = ViewModel;
            // Focus is queued at Input priority to run after the constructor returns. NameBox gets
            // both logical focus and keyboard focus.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                NameBox.Focus();
                Keyboard.Focus(NameBox);
            }));
        }
        #endregion
    }
}
