/*
 * Drives a step-by-step troubleshooting guide. Starting the guide creates a new
 * LinksIssuesScenario and selects its StartingStep. Each step change unsubscribes the previous
 * step's ResultToken, runs the new step's OnStepSelected and moves past steps that need no user
 * interaction. Next and answer commands follow NextStep links, and Cancel stops the guide and
 * publishes an OpenToolEventMessage with None so the validation screen clears its tool.
 */
using System.Windows.Input;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.UI.Validation.Event;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.UI.Validation.Resources;
using JaldeMex.Omega.UI.Validation.Tools.ScanBusDevices;
using JaldeMex.Omega.UI.Validation.Wizard.Model;
using JaldeMex.Omega.UI.Validation.Wizard.Scenario;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Validation.Wizard
{
    public class WizardControlViewModel : NotifyPropertyChangedBase
    {
        private WizardScenario selectedScenario;

        public WizardScenario SelectedScenario
        {
            get { return selectedScenario; }
            set
            {
                selectedScenario = value;
                OnPropertyChanged(nameof(SelectedScenario));
            }
        }

        private WizardStep selectedStep;

        public WizardStep SelectedStep
        {
            get { return selectedStep; }
            set
            {
                // The outgoing step's result subscription is ended before the step is replaced,
                // including when the new value is null.
                if (selectedStep?.ResultToken != null)
                {
                    EventAggregator.Instance.UnSubscribe(selectedStep.ResultToken);
                }
                selectedStep = value;
                OnPropertyChanged(nameof(SelectedStep));
                // OnSelectedStepChanged can set SelectedStep again, so this setter recurses. For
                // steps A→B→C where only C needs the user, selecting A runs the OnStepSelected of
                // A, B and C and stops on C; if the chain ends, SelectedStep ends as null.
                OnSelectedStepChanged();
            }
        }

        private bool guideStarted;

        public bool GuideStarted
        {
            get { return guideStarted; }
            set
            {
                guideStarted = value;
                OnPropertyChanged(nameof(GuideStarted));
            }
        }

        private ICommand startGuideCommand;

        public ICommand StartGuideCommand
        {
            get { return startGuideCommand ?? (startGuideCommand = new DelegateCommand(StartGuideExecute)); }
        }

        private ICommand nextStepCommand;

        public ICommand NextStepCommand
        {
            get { return nextStepCommand ?? (nextStepCommand = new DelegateCommand(NextStepCommandExecute, NextStepCommandCanExecute)); }
        }

        private ICommand cancelCommand;

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new DelegateCommand(CancelCommandExecute)); }
        }

        private ICommand okCommand;

        public ICommand OkCommand
        {
            // OK reuses StartGuideExecute, so it restarts the guide from a fresh scenario's first
            // step.
            get { return okCommand ?? (okCommand = new DelegateCommand(StartGuideExecute)); }
        }

        private ICommand answerCommand;

        public ICommand AnswerCommand
        {
            get { return answerCommand ?? (answerCommand = new DelegateCommand<AnswerType>(AnswerCommandExecute)); }
        }

        private void StartGuideExecute()
        {
            GuideStarted = true;
            // always start with communication issues scenario
            SelectedScenario = new LinksIssuesScenario();
            SelectedStep = selectedScenario.StartingStep;
        }

        public WizardControlViewModel()
        {
            GuideStarted = false;
        }

        private void CancelCommandExecute()
        {
            GuideStarted = false;
            // Setting null ends the current step's subscription, and OnSelectedStepChanged returns
            // early.
            SelectedStep = null;
            EventAggregator.Instance.Publish(new OpenToolEventMessage() {Tool = DiagnosticToolType.None});
        }

        public bool NextStepCommandCanExecute()
        {
            // Next is enabled only while there is a current step with a NextStep.
            return SelectedStep?.NextStep != null;
        }

        public void NextStepCommandExecute()
        {
            SelectedStep = SelectedStep.NextStep;
        }

        public void AnswerCommandExecute(AnswerType type)
        {
            // A step must be selected and its OnAnswerSelected must be set. NextStep is read after
            // the callback runs, so a callback that sets it decides where the answer leads.
            SelectedStep.OnAnswerSelected.Invoke(type);
            SelectedStep = SelectedStep.NextStep;
        }

        private void OnSelectedStepChanged()
        {
            if (selectedStep == null)
            {
                return;
            }
            selectedStep.OnStepSelected?.Invoke();
            // A step with no user interaction is left at once; if its NextStep is null, the guide
            // ends with no step selected.
            if (!selectedStep.IsUserInteration)
            {
                SelectedStep = selectedStep.NextStep;
            }
        }
    }
}
