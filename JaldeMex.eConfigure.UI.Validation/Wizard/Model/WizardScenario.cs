/*
 * Holds one wizard scenario: a title, the step the wizard starts from, and the steps that belong
 * to it. Only Title raises a change notification.
 */
namespace JaldeMex.Omega.UI.Validation.Wizard.Model
{
    using System.Collections.ObjectModel;
    using Common.Controls;
    using Common.Toolkit;

    public class WizardScenario : NotifyPropertyChangedBase
    {
        private string title;

        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        private WizardStep startingStep;

        public WizardStep StartingStep
        {
            get { return startingStep; }
            // Assigning a new starting step raises no PropertyChanged, so bindings to StartingStep
            // do not refresh.
            set { startingStep = value; }
        }

        private ObservableCollection<WizardStep> steps;

        /// <summary>
        /// Steps has no setter, so the collection created in the constructor is the only one;
        /// ObservableCollection reports each add or remove to bindings.
        /// </summary>
        public ObservableCollection<WizardStep> Steps
        {
            get { return steps; }
        }

        public WizardScenario()
        {
            steps = new ObservableCollection<WizardStep>();
        }
    }
}
