/*
 * Code-behind for a solution-information form that creates its own view model, either empty or
 * seeded from an existing solution, and sets it as the DataContext. Both constructors queue focus
 * on the name text box at input priority. Pressing Return runs the view model's Ok command only
 * when ValidatedInfo is true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace JaldeMex.Omega.UI.Design.Solution
{
    /// <summary>
    /// Logique d'interaction pour SolutionInformation.xaml
    /// </summary>
    public partial class SolutionInformation : UserControl
    {
        /// <summary>
        /// ViewModel of the View.
        /// </summary>
        private SolutionInformationViewModel viewModel;

        /// <summary>
        /// ViewModel property.
        /// </summary>
        public SolutionInformationViewModel ViewModel
        {
            get => viewModel;

            set => viewModel = value;
        }

        /// <summary>
        /// Initializes a new instance of SolutionInformation.xaml.
        /// </summary>
        public SolutionInformation()
        {
            InitializeComponent();
            this.ViewModel = new SolutionInformationViewModel();

            DataContext = this.ViewModel;

            // Deferred because the control is not yet shown during construction; Input priority
            // runs after pending Loaded and Render work. Focus sets logical focus and
            // Keyboard.Focus sets keyboard focus.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(() => {
                this.NameTextBox.Focus();
                Keyboard.Focus(NameTextBox);
            }));
        }

        public SolutionInformation(SolutionToSerialize solution)
        {
            InitializeComponent();
            this.ViewModel = new SolutionInformationViewModel(solution);

            DataContext = this.ViewModel;

            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(() => {
                this.NameTextBox.Focus();
                Keyboard.Focus(NameTextBox);
            }));
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // When the info is not validated, Return is ignored, so Enter cannot submit an
            // incomplete form; Execute is called directly without checking CanExecute.
            if (e.Key == Key.Return && this.ViewModel.ValidatedInfo)
            {
                this.ViewModel.Ok.Execute(null);
            }
        }
    }
}
