/*
 * Holds the state of the scene create/edit dialog and turns it into results the caller reads after
 * the dialog closes. The view binds Name, Description, the template picker and six category check
 * boxes, and WPF validation calls the IDataErrorInfo indexer, which also keeps IsValid and
 * ErrorMessage current. One constructor prepares a new scene with the template list; the other
 * copies the name, description and category names from an existing SceneViewModel and disables
 * templates. Ok records the ticked categories as names in Categories, sets ButtonResult and calls
 * CloseModal, which the caller must assign before either command runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Resources;

namespace JaldeMex.Omega.UI.Design.Scene
{
	public class SceneInformationViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
		#region Variables

		private string name;
        private string description;
        /// <summary>
        /// The parameterless constructor sets the default selection; the edit constructor leaves it
        /// at default(SceneTemplate).
        /// </summary>
        private SceneTemplate selectedtemplate;
        /// <summary>
        /// Maps each template to its localized display text for the picker. Only the parameterless
        /// constructor fills it, so it stays null when editing.
        /// </summary>
        private Dictionary<SceneTemplate, string> templates;
        /// <summary>
        /// The six category flags sit behind properties that raise no change notification, so a
        /// bound view only sees values already present when the binding reads them.
        /// </summary>
        private bool isHeating;
        private bool isBlinds;
        private bool isCooling;
        private bool isShutters;
        private bool isVentilation;
        private bool isLighting;
        private bool isTemplateEnabled;
        private string errorMessage;
        private bool isValid;

        private ICommand ok;
        private ICommand cancel;
        #endregion

        #region Dependency properties

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public Dictionary<SceneTemplate, string> Templates
        {
            get
            {
                return templates;
            }
            set
            {
                templates = value;
                OnPropertyChanged(nameof(Templates));
            }
        }

        public SceneTemplate SelectedTemplate
        {
            get
            {
                return selectedtemplate;
            }
            set
            {
                selectedtemplate = value;
                OnPropertyChanged(nameof(SelectedTemplate));
            }
        }

        /// <summary>
        /// Output list of category names. Both constructors start it empty, and OkExecute fills it
        /// when the dialog is accepted.
        /// </summary>
        public List<string> Categories { get; set; }

        public bool IsHeating
        {
            get
            {
                return isHeating;
            }
            set
            {
                isHeating = value;
            }
        }

        public bool IsBlinds
        {
            get
            {
                return isBlinds;
            }
            set
            {
                isBlinds = value;
            }
        }

        public bool IsCooling
        {
            get
            {
                return isCooling;
            }
            set
            {
                isCooling = value;
            }
        }

        public bool IsShutters
        {
            get
            {
                return isShutters;
            }
            set
            {
                isShutters = value;
            }
        }

        public bool IsVentilation
        {
            get
            {
                return isVentilation;
            }
            set
            {
                isVentilation = value;
            }
        }

        public bool IsLighting
        {
            get
            {
                return isLighting;
            }
            set
            {
                isLighting = value;
            }
        }

        /// <summary>
        /// The setter compares first, so repeated validation with the same message raises no extra
        /// PropertyChanged; IsTemplateEnabled and IsValid do the same.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    OnPropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        public bool IsTemplateEnabled
        {
            get
            {
                return isTemplateEnabled;
            }
            set
            {
                if (isTemplateEnabled != value)
                {
                    isTemplateEnabled = value;
                    OnPropertyChanged(nameof(IsTemplateEnabled));
                }
            }
        }

        /// <summary>
        /// Only the indexer writes this, so it reflects the most recent validation request.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    OnPropertyChanged(nameof(IsValid));
                }
            }
        }

        #endregion

        /// <summary>
        /// Always null; errors are reported per property through the indexer only.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// WPF binding validation calls this with a property name. Only a null or empty Name fails:
        /// it sets IsValid to false and returns txtErrorNameField. A Name of only spaces passes.
        /// Every other case clears ErrorMessage, sets IsValid to true and returns null, meaning no
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(Name))
                {
                    if (string.IsNullOrEmpty(Name))
                    {
                        IsValid = false;
                        ErrorMessage = Resources_Design.txtErrorNameField;
                        return ErrorMessage;
                    }
                }
                // Mettre à vide sinon, sans condition
                ErrorMessage = string.Empty;
                IsValid = true;
                return null;
            }
        }

        #region ICommand Members

        /// <summary>
        /// Represents the button command ok.
        /// </summary>
        public ICommand Ok
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                return ok ?? (ok = new DelegateCommand(OkExecute));
            }
        }

        /// <summary>
        /// Represents the button command cancel.
        /// </summary>
        public ICommand Cancel
        {
            get
            {
                return cancel ?? (cancel = new DelegateCommand(CancelExecute));
            }
        }

        /// <summary>
        /// Represents the button the dialog was closed with.
        /// </summary>
        public DialogButtonResult ButtonResult { get; set; }

        /// <summary>
        /// Represents the action that closes the dialog.
        /// </summary>
        public Action CloseModal { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// New-scene constructor. The result stays Cancel unless OkExecute runs. The template map
        /// is built in display order, and its first enumerated key becomes the selection.
        /// </summary>
        public SceneInformationViewModel()
        {
            this.ButtonResult = DialogButtonResult.Cancel;

            templates = new Dictionary<SceneTemplate, string>()
            {
                { SceneTemplate.None, Resources_Design.txtNone },
                { SceneTemplate.LeaveBuilding, Resources_Design.txtLeaveBuilding },
                { SceneTemplate.EnterBuilding, Resources_Design.txtEnterBuilding },             
                { SceneTemplate.LightOffBuilding, Resources_Design.txtLightOffBuilding },
                { SceneTemplate.LightOnBuilding, Resources_Design.txtLightOnBuilding },     
                { SceneTemplate.LightOffFloor, Resources_Design.txtLightOffFloor },
                { SceneTemplate.LightOnFloor, Resources_Design.txtLightOnFloor }, 
                { SceneTemplate.BlindDownBuilding, Resources_Design.txtBlindDownBuilding },
                { SceneTemplate.BlindUpBuilding, Resources_Design.txtBlindUpBuilding },
                { SceneTemplate.BlindDownFloor, Resources_Design.txtBlindDownFloor },
                { SceneTemplate.BlindUpFloor, Resources_Design.txtBlindUpFloor }
            };
            selectedtemplate = templates.ElementAt(0).Key;
            Categories = new List<string>();
            // Set through the field, so no PropertyChanged is raised during construction.
            isTemplateEnabled = true;
        }


        /// <summary>
        /// Edit constructor. The scene and its Categories must be non-null because both are
        /// dereferenced. Each stored name is compared exactly, case included, with a
        /// SceneCatagories member name, and a match ticks that flag; unknown names are ignored.
        /// Example: ["Lighting","Heating"] sets only IsLighting and IsHeating.
        /// </summary>
        public SceneInformationViewModel(SceneViewModel scene)
        {
            ButtonResult = DialogButtonResult.Cancel;

            Name = scene.Name;
            Description = scene.Description;

            foreach (var cat in scene.Categories)
            {
                if (cat.Equals(SceneCatagories.Heating.ToString()))
                    IsHeating = true;
                if (cat.Equals(SceneCatagories.Blinds.ToString()))
                    IsBlinds = true;
                if (cat.Equals(SceneCatagories.Cooling.ToString()))
                    IsCooling = true;
                if (cat.Equals(SceneCatagories.Ventilation.ToString()))
                    IsVentilation = true;
                if (cat.Equals(SceneCatagories.Shutters.ToString()))
                    IsShutters = true;
                if (cat.Equals(SceneCatagories.Lighting.ToString()))
                    IsLighting = true;
            }

            // Templates are offered only for a new scene. Categories starts empty instead of
            // holding the scene's names, because OkExecute rebuilds it from the flags.
            IsTemplateEnabled = false;
            Categories = new List<string>();
        }

        #endregion

        /// <summary>
        /// Closes the dialog with ok
        /// </summary>
        private void OkExecute()
        {
            // Categories is rebuilt from the flags in the fixed order Heating, Blinds, Cooling,
            // Ventilation, Shutters, Lighting, using the SceneCatagories member names. Example:
            // with IsBlinds and IsLighting ticked, the list becomes ["Blinds","Lighting"].
            this.ButtonResult = DialogButtonResult.OK;

            if(IsHeating)
                Categories.Add(SceneCatagories.Heating.ToString());
            if(IsBlinds)
                Categories.Add(SceneCatagories.Blinds.ToString());
            if(IsCooling)
                Categories.Add(SceneCatagories.Cooling.ToString());
            if(IsVentilation)
                Categories.Add(SceneCatagories.Ventilation.ToString());
            if(IsShutters)
                Categories.Add(SceneCatagories.Shutters.ToString());
            if(IsLighting)
                Categories.Add(SceneCatagories.Lighting.ToString());

            // Called last so the caller finds ButtonResult and Categories already set. A null
            // CloseModal throws here.
            this.CloseModal();
        }

        /// <summary>
        /// Closes the dialog with cancel
        /// </summary>
        private void CancelExecute()
        {
            // Categories keeps whatever the constructor left, so a cancelled dialog reports no
            // category names.
            this.ButtonResult = DialogButtonResult.Cancel;
            this.CloseModal();
        }
    }
}
