/*
 * Models one wizard step as a node in a branching graph. A step carries display text (header,
 * action, result), the diagnostic tool and answer type it uses, and links to later steps, either
 * through NextSteps keyed by answer or through a single NextStep. Each property setter raises
 * PropertyChanged only when the new value differs, so bindings refresh only on real changes. The
 * result lists, subscription and callbacks are held for code that runs the wizard; the step never
 * calls them itself.
 */
using System;
using System.Collections.Generic;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.UI.Validation.Event;
using JaldeMex.Omega.UI.Validation.Model;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Validation.Wizard.Model
{
    public class WizardStep : NotifyPropertyChangedBase
    {
        private int id;

        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }

        private string header;

        public string Header
        {
            get { return header; }
            set
            {
                if (header != value)
                {
                    header = value;
                    OnPropertyChanged(nameof(Header));
                }
            }
        }

        private string action;

        public string Action
        {
            get { return action; }
            set
            {
                if (action != value)
                {
                    action = value;
                    OnPropertyChanged(nameof(Action));
                }
            }
        }

        private string result;

        public string Result
        {
            get { return result; }
            set
            {
                if (result != value)
                {
                    result = value;
                    OnPropertyChanged(nameof(Result));
                }
            }
        }

        /// <summary>
        /// Enum values are compared by value, so setting the same tool again raises nothing.
        /// </summary>
        private DiagnosticToolType tool;

        public DiagnosticToolType Tool
        {
            get { return tool; }
            set
            {
                if (tool != value)
                {
                    tool = value;
                    OnPropertyChanged(nameof(Tool));
                }
            }
        }

        private AnswerType answerType;

        public AnswerType AnswerType
        {
            get { return answerType; }
            set
            {
                if (answerType != value)
                {
                    answerType = value;
                    OnPropertyChanged(nameof(AnswerType));
                }
            }
        }

        private bool isUserInteraction;

        public bool IsUserInteration
        {
            get { return isUserInteraction; }
            set
            {
                if (isUserInteraction != value)
                {
                    isUserInteraction = value;
                    OnPropertyChanged(nameof(IsUserInteration));
                }
            }
        }

        /// <summary>
        /// The comparison is by reference: assigning a new list raises a notification, but adding
        /// to or clearing the same list does not. Unlike the other lists, the constructor leaves
        /// this one null until it is assigned.
        /// </summary>
        private List<object> stepResults;

        public List<object> StepResults
        {
            get { return stepResults; }
            set
            {
                if (stepResults != value)
                {
                    stepResults = value;
                    OnPropertyChanged(nameof(StepResults));
                }
            }
        }

        private List<object> previousResults;

        public List<object> PreviousResults
        {
            get { return previousResults; }
            set
            {
                if (previousResults != value)
                {
                    previousResults = value;
                    OnPropertyChanged(nameof(PreviousResults));
                }
            }
        }

        /// <summary>
        /// Holds at most one follow-up step per AnswerType, because Add throws on a duplicate key
        /// and the indexer overwrites the existing entry. The constructor creates it empty, not
        /// null.
        /// </summary>
        private Dictionary<AnswerType, WizardStep> nextSteps;

        public Dictionary<AnswerType, WizardStep> NextSteps
        {
            get { return nextSteps; }
            set
            {
                if (nextSteps != value)
                {
                    nextSteps = value;
                    OnPropertyChanged(nameof(NextSteps));
                }
            }
        }

        /// <summary>
        /// This single successor sits alongside NextSteps; nothing in this class decides which of
        /// the two applies.
        /// </summary>
        private WizardStep nextStep;

        public WizardStep NextStep
        {
            get { return nextStep; }
            set
            {
                if (nextStep != value)
                {
                    nextStep = value;
                    OnPropertyChanged(nameof(NextStep));
                }
            }
        }

        /// <summary>
        /// These public fields raise no change notification. ResultToken, OnStepSelected and
        /// OnAnswerSelected stay null until assigned, so callers must check them before using them.
        /// </summary>
        public Subscription<ToolResultEventMessage> ResultToken;
        public System.Action OnStepSelected;
        public System.Action<AnswerType> OnAnswerSelected;
        /// <summary>
        /// Like PreviousResults, the constructor creates this list empty.
        /// </summary>
        public List<object> TemporaryList;

        public WizardStep()
        {
            nextSteps = new Dictionary<AnswerType, WizardStep>();
            previousResults = new List<object>();
            TemporaryList = new List<object>();
        }
    }
}
