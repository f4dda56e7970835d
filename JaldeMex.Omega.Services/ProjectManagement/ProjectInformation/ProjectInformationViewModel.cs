/*
 * Backs a dialog that creates a new project or edits an existing one, holding the edited name,
 * customer, country and surface as text fields. It tracks validation errors in a shared dictionary
 * keyed by field. That dictionary feeds the Message property and decides whether the create and
 * save commands can run. Preference edits from the nested PreferencesViewModel are copied at once
 * into the edited project. For that reason, cancelling an existing project restores a snapshot of
 * the surface and preferences taken in the constructor. Saving writes the text fields onto the
 * project, persists it and, if the name changed, renames the matching files in the projects folder
 * before the view is closed through the OnCloseEditingView delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using NLog;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesView;
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.ProjectManagement.ProjectInformation
{
    public class ProjectInformationViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        #region Fields

        private static readonly Logger logger = LogManager.GetCurrentClassLogger(); 
        /// <summary>
        /// Set only in the constructor's existing-project branch; SaveProjectExecute writes to it,
        /// so it stays null for a new project.
        /// </summary>
        private readonly OmegaProject editedOmegaProject;
        /// <summary>
        /// Metadata of all known projects, loaded once in the constructor and used for
        /// duplicate-name checks.
        /// </summary>
        private readonly IEnumerable<ProjectMetadata> projects;
        
        private Project editedProject;
        private bool newProject;

        /// <summary>
        /// Guid of the project being edited, used to leave the project itself out of duplicate-name
        /// checks so keeping its own name is not an error.
        /// </summary>
        private readonly Guid initialProjectParameterGuid;
        /// <summary>
        /// Puts back the surface and preference values captured in the constructor; it is null for
        /// a new project, so cancelling then only closes the view.
        /// </summary>
        private readonly Action restoreEditedProject;
        private string editedProjectName;

        private ICommand createProject;
        private ICommand cancelEdition;
        private ICommand saveProject;

        private string editedProjectCustomerName;
 
        /// <summary>
        /// Maps each project type to its localized display text, built once for all instances.
        /// </summary>
        private static readonly Dictionary<ProjectTypeEnum, string> projectTypeEnumDictionary =
            new Dictionary<ProjectTypeEnum, string>()
            {
                {ProjectTypeEnum.Residential, Resources_ProjectManagement.projectTypeEnumResidential},
                {ProjectTypeEnum.Offices, Resources_ProjectManagement.projectTypeEnumOffices},
                {ProjectTypeEnum.Hotel, Resources_ProjectManagement.projectTypeEnumHotel},
                {ProjectTypeEnum.Education, Resources_ProjectManagement.projectTypeEnumEducation},
                {ProjectTypeEnum.HealthCare, Resources_ProjectManagement.projectTypeEnumHealthcare},
                {ProjectTypeEnum.Retail, Resources_ProjectManagement.projectTypeEnumRetail},
                {ProjectTypeEnum.Other, Resources_ProjectManagement.projectTypeEnumOther}
            };

        /// <summary>
        /// Validation errors keyed by field name ("SelectedCatalog", "EditedProjectName", and so
        /// on); any entry disables both the create and save commands.
        /// </summary>
        private readonly Dictionary<string, string> messages;
        private string editedProjectSurface;
        private CountryTemp selectedCustomerCountry;
        /// <summary>
        /// Becomes true only when a non-null name is replaced by a different one, so the first
        /// assignment in the constructor does not count.
        /// </summary>
        private bool projectNameChanged;

        #endregion

        #region Properties

        public Project EditedProject
        {
            get => editedProject;
            set
            {
                editedProject = value;
                OnPropertyChanged("EditedProject");
            }
        }

        /// <summary>
        /// True if a new Nolmal project is created.
        /// </summary>
        public bool NewProject
        {
            get => newProject;
            set
            {
                if (value != newProject)
                {
                    newProject = value;
                    OnPropertyChanged("NewProject");
                }
            }
        }

        public Dictionary<ProjectTypeEnum, string> ProjectTypeEnumDictionary => projectTypeEnumDictionary;

        public string EditedProjectName
        {
            get => editedProjectName;
            set
            {
                if (editedProjectName != null && editedProjectName != value)
                {
                    projectNameChanged = true;
                }

                editedProjectName = value;
                OnPropertyChanged("EditedProjectName");
            }
        }

        public string EditedProjectCustomerName
        {
            get => editedProjectCustomerName;
            set
            {
                editedProjectCustomerName = value;
                OnPropertyChanged("EditedProjectCustomerName");
            }
        }

        public string EditedProjectSurface
        {
            get => editedProjectSurface;
            set
            {
                editedProjectSurface = value;
                // The text is kept even when it does not parse, but the project surface is updated
                // and the change notified only on a successful parse; the indexer then reports the
                // bad value.
                if (double.TryParse(EditedProjectSurface, out var surface))
                {
                    EditedProject.Surface = surface;
                    OnPropertyChanged("EditedProjectSurface");
                }
            }
        }

        /// <summary>
        /// Builds a fresh list on every read.
        /// </summary>
        public List<CountryTemp> CustomerCountries => CountryTemp.GetCustomerCountries();

        public CountryTemp SelectedCustomerCountry
        {
            get => selectedCustomerCountry;
            set
            {
                selectedCustomerCountry = value;
                OnPropertyChanged("SelectedCustomerCountry");
            }
        }

        /// <summary>
        /// Each command is created on first access and reused; create and save share the same
        /// can-execute test on the errors dictionary.
        /// </summary>
        public ICommand Createproject => createProject ?? (createProject = new DelegateCommand(CreateProjectExecute, CreateProjectCanExecute));

        public ICommand SaveProject => saveProject ?? (saveProject = new DelegateCommand(SaveProjectExecute, CreateProjectCanExecute));

        public ICommand CancelEdition => cancelEdition ?? (cancelEdition = new DelegateCommand(CancelEditionExecute));

        #endregion

        #region Events

        public delegate void CloseEditingView(bool closeApplicationMenu);

        public CloseEditingView OnCloseEditingView { get; set; }

        public event EventHandler<ProjectEventArgs> CurrentProjectChanged;

        public PreferencesViewModel PreferencesViewVM { get; }

        #endregion

        #region Constructors

        public ProjectInformationViewModel(OmegaProject omegaProject)
        {
            // Loaded before the existing-project check, because both branches rely on it for the
            // default-name search below.
            projects = ProjectManagerService.GetAllProjects(false);
            messages = new Dictionary<string, string>();

            if (omegaProject != null && omegaProject.Project != null)
            {
                editedOmegaProject = omegaProject;
                NewProject = false;
                EditedProject = omegaProject.Project;

                var project = omegaProject.Project;
                var initialSurface = project.Surface;
                // Snapshot of the values that the preference handler and the surface setter
                // overwrite live on the shared project; the lambda below writes them back on
                // cancel.
                var initialCatalog = project.ProjectPreferences.Catalog;
                var initialSpares = project.ProjectPreferences.Spares;
                var initialScheme = project.ProjectPreferences.SelectedGrpAddressScheme;
                restoreEditedProject = () =>
                {
                    project.Surface = initialSurface;
                    project.ProjectPreferences.Catalog = initialCatalog;
                    project.ProjectPreferences.Spares = initialSpares;
                    project.ProjectPreferences.SelectedGrpAddressScheme = initialScheme;
                };

                initialProjectParameterGuid = omegaProject.Project.Guid;
                PreferencesViewVM = new PreferencesViewModel(PreferencesLevel.Project,
                    omegaProject.Project.ProjectPreferences, true);
            } 
            else
            {
                NewProject = true;
                EditedProject = new Project();
                initialProjectParameterGuid = EditedProject.Guid;
                // A new project starts from the application-wide preferences, while changes made
                // in the dialog are written into the new project's own preferences by the handler.
                PreferencesViewVM = new PreferencesViewModel(PreferencesLevel.Project, Preferences.Instance.Infos, false);
            }

            // Catalog & Spare settings are only available in this dialog box
            PreferencesViewVM.PropertyChanged += OnProjectPreferencesPropertyChanged;
            

            EditedProjectName = EditedProject.ProjectName;
            EditedProjectCustomerName = EditedProject.CustomerName;
            // Formatted with the current culture so that double.TryParse in the setter, which also
            // uses the current culture, reads it back.
            EditedProjectSurface = EditedProject.Surface.ToString(CultureInfo.CurrentCulture);
            // When the country enum holds zero, the country is taken from the older
            // CustomerCountryIndex field instead.
            SelectedCustomerCountry = (int)EditedProject.CustomerCountry != 0 ? CountryTemp.GetCountryByEnum(EditedProject.CustomerCountry) : CountryTemp.GetCountryFromOldIndex(EditedProject.CustomerCountryIndex);

            // Makes the default name unique by appending a counter: if DefaultName is taken,
            // DefaultName2, DefaultName3 and so on are tried, up to DefaultName100, after which
            // the last name tried is kept. Each rename here goes through the setter and so sets
            // projectNameChanged.
            if (EditedProjectName == Project.DefaultName && projects != null)
            {
                var projectNameAlreadyExist = projects.Any(p =>
                    p.Name == EditedProjectName && p.Id != initialProjectParameterGuid);
                var count = 1;
                while (projectNameAlreadyExist && count < 100)
                {
                    count++;
                    EditedProjectName = Project.DefaultName + count;
                    projectNameAlreadyExist = projects.Any(p =>
                        p.Name == EditedProjectName && p.Id != initialProjectParameterGuid);
                }
            }

            // Runs last so the catalog state of the freshly built preferences view model is
            // reflected in the errors and in Message.
            CheckIfCatalogSelected();
        }

        private void CheckIfCatalogSelected()
        {
            // Both "-" and null count as no catalog chosen.
            if (PreferencesViewVM.SelectedCatalog == "-" || PreferencesViewVM.SelectedCatalog == null)
            {
                PreferencesViewVM.IsCatalogEmpty = true;
                if (!messages.ContainsKey("SelectedCatalog")) {
                    messages.Add("SelectedCatalog", Resources_ProjectManagement.txtCatalogNotSelected);
                }
            }
            else 
            {
                PreferencesViewVM.IsCatalogEmpty = false;
                // Remove does nothing when the key is absent, so no check is needed here.
                messages.Remove("SelectedCatalog");
            }

            OnPropertyChanged("Message");
        }

        private void OnProjectPreferencesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names not listed here are ignored.
            switch (e.PropertyName)
            {
                case "SelectedCatalog":
                    {
                        CheckIfCatalogSelected();
                        // The catalog is re-checked first so the error state updates, and then the
                        // selection is converted to a catalog id for the project.
                        EditedProject.ProjectPreferences.Catalog = CatalogHelper.GetCatalogIdFromCountry(PreferencesViewVM.SelectedCatalog);
                        break;
                    }
                case "Spares":
                    {
                        EditedProject.ProjectPreferences.Spares = PreferencesViewVM.Spares;
                        break;
                    }
                case "SelectedGrpAddressScheme":
                {
                    EditedProject.ProjectPreferences.SelectedGrpAddressScheme = PreferencesViewVM.SelectedGrpAddressScheme;
                        break;
                }
            }
        }

        #endregion

        #region Methods

        private void CancelEditionExecute()
        {
            // Must run before closing, since the preference handler and surface setter have
            // already changed the shared project object.
            restoreEditedProject?.Invoke();
            CloseEditingProjectViewExecute(false);
        }

        private void CreateProjectExecute()
        {
            try
            {
                // The trimmed name is the one stored, while validation and the dialog work on the
                // untrimmed text; a null name or customer name throws here and is caught below.
                EditedProject.ProjectName = editedProjectName.Trim();
                EditedProject.CustomerName = editedProjectCustomerName.Trim();
                EditedProject.CustomerCountry = SelectedCustomerCountry.ToEnum();
                // The project is created and then saved; CurrentProjectChanged is raised with the
                // resulting OmegaProject before the view closes with true.
                var omegaProject = ProjectManagerService.CreateProject(EditedProject);
                ProjectManagerService.SaveProject(omegaProject, false);

                CurrentProjectChanged?.Invoke(this, new ProjectEventArgs(omegaProject));
                CloseEditingProjectViewExecute(true);
            }
            catch (Exception exception)
            {
                // On any failure the event is not raised and the view stays open.
                ExceptionHandler.HandleException(exception);
            }
        }

        private void SaveProjectExecute()
        {
            try
            {
                var newProjectNameTrimmed = editedProjectName.Trim();

                // For an existing project this is the same object as EditedProject, so the surface
                // and preferences have already been set live; only the text fields are copied
                // here.
                editedOmegaProject.Project.ProjectName = newProjectNameTrimmed;
                editedOmegaProject.Project.CustomerName = editedProjectCustomerName.Trim();
                editedOmegaProject.Project.CustomerCountry = SelectedCustomerCountry.ToEnum();
                ProjectManagerService.SaveProject(editedOmegaProject, false);

                if (projectNameChanged)
                {
                    // The project is closed before its files are renamed.
                    ProjectManagerService.CloseProject();
                    var projectsFolderPath = ConfigSettings.OmegaProjectFolderPath;
                    foreach (var file in Directory.EnumerateFiles(projectsFolderPath))
                    {
                        // EnumerateFiles returns full paths, and Path.Combine returns its second
                        // argument unchanged when that argument is rooted, so filePath equals
                        // file.
                        var filePath = Path.Combine(projectsFolderPath, file);
                        // Only files whose name without extension matches the current project file
                        // are renamed, each keeping its own extension. For example, Old.ext
                        // becomes New.ext when the new trimmed name is New.
                        if (!Path.GetFileNameWithoutExtension(file).Equals(Path.GetFileNameWithoutExtension(editedOmegaProject.ProjectPath)))
                        {
                            continue;
                        }
                        try
                        {
                            var fileInfo = new FileInfo(filePath);

                            var newFilePath = Path.Combine(projectsFolderPath, newProjectNameTrimmed + fileInfo.Extension);
                            File.Move(filePath, newFilePath);
                        }
                        catch (Exception exception)
                        {
                            logger.Error("Exception raised during file renaming : " + exception);
                            // Rethrown after logging, so the outer handler reports it and the view
                            // is not closed.
                            throw;
                        }

                    }

                }

                CloseEditingProjectViewExecute(false);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
        }

        private bool CreateProjectCanExecute()
        {
            // True only when the errors dictionary is empty, including the catalog entry added
            // outside the indexer.
            return !messages.Any();
        }

        private void CloseEditingProjectViewExecute(bool closeApplicationMenuParam)
        {
            try
            {
                // Create passes true, while save and cancel pass false.
                OnCloseEditingView?.Invoke(closeApplicationMenuParam);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Shows one message only: the value of the first entry enumerated, or an empty string when
        /// there are no errors.
        /// </summary>
        public string Message => (messages != null && messages.Any()) ? messages.FirstOrDefault().Value : string.Empty;

        public string Error => null;

        /// <summary>
        /// Called by the binding layer per property; besides returning the text, each case adds or
        /// removes the field's entry in the errors dictionary, which is what gates the commands.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var errorMessage = string.Empty;
                switch (columnName)
                {
                    case "EditedProjectName":
                        // Cleared first so the message always reflects the current check rather
                        // than an earlier one kept by AddErrorMessage.
                        RemoveErrorMessage("EditedProjectName");
                        // The duplicate check uses the trimmed name and comes first, so an empty
                        // name that matches nothing falls through to the emptiness check; the
                        // invalid-character test then runs on the untrimmed text.
                        if (projects != null && projects.Any(p =>
                            p.Name == EditedProjectName?.Trim() && p.Id != initialProjectParameterGuid))
                        {
                            errorMessage = Resources_ProjectManagement.projectInformationModalExistingProjectNameError;
                            AddErrorMessage("EditedProjectName", errorMessage);
                        }
                        else if (string.IsNullOrWhiteSpace(EditedProjectName))
                        {
                            errorMessage = Resources_ProjectManagement.projectInformationProjectNameEmptyError;
                            AddErrorMessage("EditedProjectName", errorMessage);
                        }
                        else if (EditedProjectName.Any(f => Path.GetInvalidFileNameChars().Contains(f)))
                        {
                            errorMessage = Resources_ProjectManagement.projectInformationProjectNameWrongCharacters;
                            AddErrorMessage("EditedProjectName", errorMessage);
                        }

                        break;

                    case "EditedProjectCustomerName":

                        if (string.IsNullOrWhiteSpace(EditedProjectCustomerName))
                        {
                            errorMessage = Resources_ProjectManagement.projectInformationCustomerNameEmptyError;
                            AddErrorMessage("EditedProjectCustomerName", errorMessage);
                        }
                        else
                        {
                            RemoveErrorMessage("EditedProjectCustomerName");
                        }

                        break;
                    case "SelectedCustomerCountry":
                        // Unknown counts as no country chosen.
                        if (SelectedCustomerCountry.ToEnum() == CountryEnum.Unknown)
                        {
                            errorMessage = Resources_ProjectManagement.projectInformationCustomerCountryEmptyError;
                            AddErrorMessage("SelectedCustomerCountry", errorMessage);
                        }
                        else
                        {
                            RemoveErrorMessage("SelectedCustomerCountry");
                        }

                        break;
                    case "EditedProjectSurface":
                        // Rejects text that does not parse with the current culture, and negative
                        // values; zero is accepted.
                        if (!double.TryParse(EditedProjectSurface, out var surface) || surface < 0)
                        {
                            errorMessage = Resources_ProjectManagement.projectInformationSurfaceNotDoubleError;
                            AddErrorMessage("EditedProjectSurface", errorMessage);
                        }
                        else
                        {
                            RemoveErrorMessage("EditedProjectSurface");
                        }

                        break;
                }

                return errorMessage;
            }
        }

        #endregion

        #region Errors

        public Dictionary<string, string> Messages => messages;

        /// <summary>
        /// An existing entry for the field is not replaced, so its first message stays. Both
        /// notifications are raised even when nothing changed.
        /// </summary>
        private void AddErrorMessage(string field, string error)
        {
            if (!Messages.ContainsKey(field))
            {
                Messages.Add(field, error);
            }
            OnPropertyChanged("Messages");
            OnPropertyChanged("Message");
        }

        private void RemoveErrorMessage(string field)
        {
            if (Messages.ContainsKey(field))
            {
                Messages.Remove(field);
            }
            OnPropertyChanged("Messages");
            OnPropertyChanged("Message");
        }

        #endregion
    }
}
