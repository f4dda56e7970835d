/*
 * Drives the start-page application menu of the main window. It lists saved projects; opens,
 * edits, creates, duplicates and deletes them; and backs them up to or restores them from zip
 * archives. View buttons bind to lazily created DelegateCommands, whose handlers call
 * ProjectManagerService and then refill Projects through UpdateProjectsList. Project switches are
 * only announced through the CurrentProjectChanged event, and the current project is read back
 * from the parent MainWindowViewModel. Editing closes the open project first and records it in
 * openedProjectMetadata and isCurrentProjectEdited, so CloseEditingProjectView can restore it.
 * Menu visibility goes both to bindings and to the OnVisibilityChange callback.
 */
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.MainApplication.Resources;
using JaldeMex.Omega.Services;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesSettings;
using JaldeMex.Omega.Services.AppSettings.PreferencesView;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.ProjectManagement.ProjectInformation;
using Welsaria.Omega.Core.Library.Catalog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.Omega.MainApplication.ApplicationMenu
{
    /// <summary>
    ///     Management the application menu
    /// </summary>
    public class ApplicationMenuViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Used by the export and import handlers to record the full exception before showing a
        /// dialog.
        /// </summary>
        private static readonly Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Parent view model, read through GetCurrentOmegaProject for the currently opened project,
        /// so it must be set before any command runs.
        /// </summary>
        private readonly MainWindowViewModel mainWindowViewModel;

        /// <summary>
        /// Backing field for EditingProject; true while the project information view replaces the
        /// project list.
        /// </summary>
        private bool editingProject = false;

        /// <summary>
        /// Holds the ProjectInformation view while a project is being edited or created; null when
        /// no edit view is open.
        /// </summary>
        private ContentControl editedProjectContent;

        /// <summary>
        /// Metadata of the project that was open before an edit started, so CloseEditingProjectView
        /// can reopen it; reset to null when the edit view closes.
        /// </summary>
        private ProjectMetadata openedProjectMetadata;
        /// <summary>
        /// True when the project chosen for editing is the one that was open; closing the edit view
        /// then goes through OpenLastProject instead of reopening openedProjectMetadata.
        /// </summary>
        private bool isCurrentProjectEdited = false;

        /// <summary>
        /// The menu starts hidden; assignments go through ApplicationMenuVisible so that bindings
        /// and the parent callback both hear of them.
        /// </summary>
        private Visibility applicationMenuVisible = Visibility.Hidden;

        /// <summary>
        ///     Delegate to change the visibility
        /// </summary>
        public delegate void VisibilityChange(Visibility applicationMenuVisible);

        /// <summary>
        /// Address opened when the user answers OK to the catalog-not-found dialog in the create,
        /// open and open-last paths.
        /// </summary>
        private const string catalogDLURL = "https://community.example/catalog";

        /// <summary>
        ///     Constructor
        /// </summary>
        public ApplicationMenuViewModel(MainWindowViewModel parent)
        {
            // Assigned first because UpdateProjectsList and later commands rely on the parent
            // being present.
            mainWindowViewModel = parent;
            // The collection is created once and later only cleared and refilled, so view bindings
            // to Projects keep the same instance.
            projects = new ObservableCollection<ProjectMetadata>();
            UpdateProjectsList();

            // Preferences shown on the start page, at the StartPage level.
            PreferencesViewVM = new PreferencesViewModel(PreferencesLevel.StartPage);

            // Admin and teacher sections are decided once, at construction; later mode changes
            // show up only if these properties are set again.
            ModeAdminVisibility = Konami.KonamiCode.Instance.IsAdmin ? Visibility.Visible : Visibility.Collapsed;
            ModeTeacherVisibility = teacher.TeacherMode.Instance.IsTeacher ? Visibility.Visible : Visibility.Collapsed;
        }

        #region callback to change the parents application menu visibility

        /// <summary>
        ///     Callback to change the application menu visibility
        /// </summary>
        public VisibilityChange OnVisibilityChange
        {
            // Set by the parent to follow menu visibility; it runs after the property-changed
            // notification on each assignment of ApplicationMenuVisible.
            get;
            set;
        }

        /// <summary>
        ///     Visibility of the application menu
        /// </summary>
        public Visibility ApplicationMenuVisible
        {
            get
            {
                return applicationMenuVisible;
            }
            set
            {
                // No equality check: every assignment notifies bindings and invokes the callback,
                // even with an unchanged value.
                applicationMenuVisible = value;
                OnPropertyChanged(nameof(ApplicationMenuVisible));
                // With no callback assigned, only bindings learn of the change.
                OnVisibilityChange?.Invoke(applicationMenuVisible);
            }
        }
        #endregion

        #region Command Member method
        /// <summary>
        /// Created on first read of CloseApplicationMenu and reused afterwards; the other command
        /// fields follow the same pattern.
        /// </summary>
        private ICommand closeApplicationMenu;

        /// <summary>
        ///     Close application menu
        /// </summary>
        public ICommand CloseApplicationMenu
        {
            get
            {
                return closeApplicationMenu ?? (closeApplicationMenu =
                    new DelegateCommand(CloseApplicationMenuExecute));
            }
        }

        private void CloseApplicationMenuExecute()
        {
            try
            {
                // Three outcomes. An open edit view is closed and the menu collapsed. Otherwise,
                // with no current project, a non-empty list whose first entry is not flagged
                // corrupted leads to reopening the last project. In every other case the menu is
                // simply hidden; the reopen branch does not change visibility here.
                if (EditingProject)
                {
                    // Passing true makes CloseEditingProjectView end with the menu collapsed.
                    CloseEditingProjectView(true);
                }
                else if (GetCurrentOmegaProject() == null && Projects.Any() && !Projects.First().IsProjectCorrupted)
                {
                    OpenLastProject();
                }
                else
                {
                    ApplicationMenuVisible = Visibility.Hidden;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// The view switches between the project list and EditedProjectContent on this flag.
        /// </summary>
        public bool EditingProject
        {
            get
            {
                return editingProject;
            }
            set
            {
                editingProject = value;
                OnPropertyChanged(nameof(EditingProject));
            }
        }

        public ContentControl EditedProjectContent
        {
            get
            {
                return editedProjectContent;
            }
            set
            {
                editedProjectContent = value;
                OnPropertyChanged(nameof(EditedProjectContent));
            }
        }

        /// <summary>
        /// Receives the metadata of the clicked project as its command parameter.
        /// </summary>
        public ICommand EditProject
        {
            get
            {
                return editProject ?? (editProject =
                    new DelegateCommand<ProjectMetadata>(EditProjectExecute));
            }
        }

        private void EditProjectExecute(ProjectMetadata projectMetadata)
        {
            try
            {
                EditingProject = true;
                // Both values are captured before CloseProject runs, because afterwards the parent
                // may no longer report the project. A match is found by comparing the metadata Id
                // with the open project's Guid.
                openedProjectMetadata = GetCurrentOmegaProject()?.ProjectMetadata;
                isCurrentProjectEdited = GetCurrentOmegaProject() != null &&
                                         projectMetadata.Id == GetCurrentOmegaProject().Project.Guid;

                // The current project is closed and null is announced, so only the edited project
                // is open in the service while the edit view is shown.
                CloseProject();
                OmegaProject omegaProject = ProjectManagerService.OpenProject(projectMetadata, false);
                // When the service returns null, no edit content is created; EditingProject stays
                // true with EditedProjectContent null until the view is closed.
                if (omegaProject != null)
                {
                    // The edit view closes itself and reports project changes through these two
                    // subscriptions; CloseEditingProjectView removes both handlers.
                    EditedProjectContent = new ProjectInformation(omegaProject);
                    ((ProjectInformationViewModel)EditedProjectContent.DataContext).OnCloseEditingView += CloseEditingProjectView;
                    ((ProjectInformationViewModel)EditedProjectContent.DataContext).CurrentProjectChanged += OnCurrentProjectChanged;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                // After a failure the edit state is unwound with the menu collapsed, which also
                // tries to reopen the project that was open before.
                CloseEditingProjectView(true);
            }
        }

        /// <summary>
        /// Close editing project view
        /// </summary>
        /// <param name="closeEditingView">Close editingView</param>
        private void CloseEditingProjectView(bool closeEditingView)
        {
            try
            {
                // The list is refreshed first so that projects created or renamed in the edit view
                // appear.
                UpdateProjectsList();

                EditingProject = false;

                if (EditedProjectContent != null)
                {
                    // The as-cast tolerates content with another DataContext type; in that case
                    // only the content reference is dropped.
                    var viewModel = EditedProjectContent.DataContext as ProjectInformationViewModel;
                    if (viewModel != null)
                    {
                        if (viewModel.OnCloseEditingView != null)
                        {
                            // Removing both handlers stops the discarded view model from calling
                            // back into this instance.
                            viewModel.OnCloseEditingView -= CloseEditingProjectView;
                        }
                        viewModel.CurrentProjectChanged -= OnCurrentProjectChanged;
                    }

                    EditedProjectContent = null;
                }

                // Example: editing the open project A closes A and sets the flag, so
                // OpenLastProject runs. Editing B while A was open stores A's metadata, which is
                // reopened with its catalog and announced. When nothing was open before, neither
                // branch runs and no project is reopened.
                if (isCurrentProjectEdited)
                {
                    OpenLastProject();
                }
                else if (openedProjectMetadata != null)
                {
                    OmegaProject omegaProject = ProjectManagerService.OpenProjectAndInitCatalog(openedProjectMetadata);
                    NotifyCurrentProjectChanged(omegaProject);
                }

                // Reset so the next edit or creation starts from a clean state.
                isCurrentProjectEdited = false;
                openedProjectMetadata = null;

                // True collapses the menu; false leaves it visible over the project list.
                ApplicationMenuVisible = closeEditingView ? Visibility.Collapsed : Visibility.Visible;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        private ICommand startNewProject;

        /// <summary>
        ///     Start a new project and show the new project view
        /// </summary>
        public ICommand StartNewProject
        {
            get
            {
                return startNewProject ?? (startNewProject =
                    new DelegateCommand(StartNewProjectExecute));
            }
        }

        private void StartNewProjectExecute()
        {
            // Creating a project needs the country catalog. Without it, the user is offered the
            // catalog download page, and the command stops whichever button is chosen.
            if (!CountryCatalog.IsCountryCatalogLoaded())
            {
                if (ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow,
                        Resources_MainApplication.txtCatalogNotFound, true,
                        Resources_MainApplication.txtCatalogNotFoundTitle,
                        DialogButtons.OK_CANCEL,
                        DialogIcon.ERROR) == DialogButtonResult.OK)
                {
                    Process.Start(new ProcessStartInfo(catalogDLURL));
                }

                return;
            }

            try
            {
                EditingProject = true;
                // Unlike EditProject, the current project is not closed and openedProjectMetadata
                // stays null, so closing this view reopens nothing.
                EditedProjectContent = new ProjectInformation((OmegaProject)null);
                var viewModel = (ProjectInformationViewModel)EditedProjectContent.DataContext;
                // Same wiring as EditProject, so closing the view and project changes flow back
                // through this class.
                viewModel.OnCloseEditingView += CloseEditingProjectView;
                viewModel.CurrentProjectChanged += OnCurrentProjectChanged;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        private ICommand exportProject;

        /// <summary>
        ///     Export a project
        /// </summary>
        public ICommand ExportProject
        {
            get
            {
                return exportProject ?? (exportProject =
                    new DelegateCommand<ProjectMetadata>(ExportProjectExecute));
            }
        }

        /// <summary>
        /// Packs one project into "&lt;Name&gt;.zip" in "Backup Files" under the software document
        /// folder. Its project files and the zips of its third-party devices are first copied into
        /// a staging folder named after the project, which is deleted at the end.
        /// </summary>
        private void ExportProjectExecute(ProjectMetadata project)
        {
            var documentPath = ConfigSettings.SoftwareDocumentFolderPath;

            var sourceName = ConfigSettings.OmegaProjectFolderPath;
            // The backup folder is created on demand and shared by both export commands.
            var backupFoldeName = Path.Combine(documentPath, "Backup Files");

            if (!Directory.Exists(backupFoldeName))
            {
                Directory.CreateDirectory(backupFoldeName);
            }

            //Ziped Folder names
            var zipFileName = project.Name + ".zip";
            var filePathZip = Path.Combine(backupFoldeName, zipFileName);

            //new Folder name
            var newFolderName = Path.Combine(backupFoldeName, project.Name);

            try
            {
                if (!Directory.Exists(newFolderName))
                {
                    Directory.CreateDirectory(newFolderName);
                }

                // Project files are matched by base name. Every file in the project folder whose
                // name without extension equals that of project.Path is copied, so a project
                // stored as Plant.omd brings Plant.omd, Plant.opf and any other Plant.* file.
                foreach (var file in Directory.EnumerateFiles(sourceName))
                {
                    var filePath = Path.Combine(sourceName, file);

                    if (Path.GetFileNameWithoutExtension(file).Equals(Path.GetFileNameWithoutExtension(project.Path)))
                    {
                        File.Copy(filePath, Path.Combine(newFolderName, Path.GetFileName(file)));
                    }
                }

                // For the open project the service gets a null argument and reads its own open
                // data. For any other project it opens that project's data to list its devices, so
                // the open project's database has to be reopened afterwards.
                var isCurrentProject = ProjectManagerService.CurrentProject?.ProjectMetadata.Id == project.Id;
                var thirdPartyFilenames = ProjectManagerService.GetProjectThirdPartyDevices(isCurrentProject ? null : project);
                // Another project's file was opened to read them: re-open the current one
                if (!isCurrentProject && ProjectManagerService.CurrentProject != null)
                {
                    ProjectManagerService.OpenCoreDatabase(ProjectManagerService.CurrentProject.ProjectMetadata);
                }

                // Distinct prevents copying the same device zip twice. Every listed device must
                // have a zip file; a missing one aborts the export through the catch block.
                foreach (var thirdPartyFilename in thirdPartyFilenames.Distinct())
                {
                    var filePath = ThirdPartyCatalog.GetThirdPartyDeviceZipFile(thirdPartyFilename);
                    if (filePath != null)
                    {
                        File.Copy(filePath, Path.Combine(newFolderName, Path.GetFileName(filePath)));
                    }
                    else
                    {
                        throw new Exception($"Cannot find user defined device {thirdPartyFilename} file for export.");
                    }
                }

                // Existing archives are never overwritten: with Plant.zip present the name becomes
                // Plant(0).zip, then Plant(1).zip, and so on until a free name is found.
                var fileCounter = 0;
                while (File.Exists(filePathZip))
                {
                    var numberedZipFileName = project.Name + "(" + fileCounter + ").zip";
                    filePathZip = Path.Combine(backupFoldeName, numberedZipFileName);
                    fileCounter++;
                }

                // This overload puts the staged files at the archive root, the layout the import
                // reads back.
                ZipFile.CreateFromDirectory(newFolderName, filePathZip);

                // Opens Explorer on the backup folder so the user sees the new archive.
                Microsoft.VisualBasic.Interaction.Shell("explorer.exe \"" + backupFoldeName + "\"", Microsoft.VisualBasic.AppWinStyle.NormalFocus);
            }
            catch (Exception e)
            {
                // The log gets the full exception, while the user sees only the generic localized
                // export error.
                logger.Error(e, $"Error while exporting project {project.Name}: {e}");
                var error = Resources_MainApplication.msgErrorExportProjects;
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, error, true,
                    Resources_MainApplication.errorModalTitle, DialogButtons.OK,
                    DialogIcon.ERROR);
            }
            finally
            {
                // The staging folder is removed whether the export succeeded or failed; the
                // archive is kept.
                if (Directory.Exists(newFolderName))
                {
                    Directory.Delete(newFolderName, true);
                }
            }
        }

        private ICommand exportProjects;

        /// <summary>
        ///     Export all projects
        /// </summary>
        public ICommand ExportProjects
        {
            get
            {
                return exportProjects ?? (exportProjects =
                    new DelegateCommand(ExportProjectsExecute));
            }
        }

        /// <summary>
        /// Export (backup) project
        /// </summary>
        public void ExportProjectsExecute()
        {
            // The wait cursor stays until the finally block resets it.
            Mouse.OverrideCursor = Cursors.Wait;
            var documentPath = ConfigSettings.SoftwareDocumentFolderPath;

            var sourceName = ConfigSettings.OmegaProjectFolderPath;
            var backupFoldeName = Path.Combine(documentPath, "Backup Files");
            var backupName = "Backup_";

            if (!Directory.Exists(backupFoldeName))
            {
                Directory.CreateDirectory(backupFoldeName);
            }

            var backupFolder = backupName + DateTime.Now.ToString("yyyyMMddHHmmss");
            var backupFolderPath = Path.Combine(backupFoldeName, backupFolder);

            if (!Directory.Exists(backupFolderPath))
            {
                Directory.CreateDirectory(backupFolderPath);
            }

            try
            {
                foreach (var file in Directory.EnumerateFiles(sourceName))
                {
                    // Unlike the single-project export there is no name filter; every top-level
                    // file is copied and subfolders are left out.
                    CopyFile(sourceName, backupFolderPath, file);
                }

                // Device names from all projects are de-duplicated, since a device shared by
                // several projects would otherwise be copied twice.
                foreach (var thirdPartyFilename in ProjectManagerService.GetProjectsThirdPartyDevices().Distinct())
                {
                    var filePath = ThirdPartyCatalog.GetThirdPartyDeviceZipFile(thirdPartyFilename);
                    if (filePath != null)
                    {
                        File.Copy(filePath, Path.Combine(backupFolderPath, Path.GetFileName(filePath)));
                    }
                    else
                    {
                        throw new Exception(string.Format("Cannot find user defined device {0} file for export.", thirdPartyFilename));
                    }
                }

                // No numbering loop here; the archive name comes straight from the timestamped
                // folder name.
                ZipFile.CreateFromDirectory(backupFolderPath, backupFolderPath + ".zip");
                Microsoft.VisualBasic.Interaction.Shell("explorer.exe \"" + backupFoldeName + "\"", Microsoft.VisualBasic.AppWinStyle.NormalFocus);
            }
            catch (Exception e)
            {
                logger.Error(e, $"Error while exporting projects: {e}");
                var error = Resources_MainApplication.msgErrorExportProjects;
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, error, true,
                    Resources_MainApplication.errorModalTitle, DialogButtons.OK,
                    DialogIcon.ERROR);
            }
            finally
            {
                if (Directory.Exists(backupFolderPath))
                {
                    Directory.Delete(backupFolderPath, true);
                }

                Mouse.OverrideCursor = null;
                // The menu is shown again after the export, whether it succeeded or failed.
                ApplicationMenuVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Path.Combine returns its second argument when that is rooted, so a full path from
        /// EnumerateFiles is used as it is. The destination keeps only the file name.
        /// </summary>
        private void CopyFile(string sourceDirectoryName, string backupFolderName, string file)
        {
            File.Copy(Path.Combine(sourceDirectoryName, file), Path.Combine(backupFolderName, Path.GetFileName(file)));
        }

        private ICommand importProjects;

        /// <summary>
        ///     Import all projects
        /// </summary>
        public ICommand ImportProjects
        {
            get
            {
                return importProjects ?? (importProjects =
                    new DelegateCommand(ImportProjectsExecute));
            }
        }

        /// <summary>
        /// Restores projects from a user-chosen zip. The archive is extracted into a temporary
        /// "tempForCopy" folder and checked for at least one .opf and one .omd file. Each file is
        /// then moved: device zips into the third-party devices folder, and everything else into
        /// the project folder under a free name.
        /// </summary>
        private void ImportProjectsExecute()
        {
            var documentPath = ConfigSettings.SoftwareDocumentFolderPath;

            var projectFolderPath = ConfigSettings.OmegaProjectFolderPath;
            var thirdPartyDevicesFolderPath = ConfigSettings.ThirdPartyDevicesFolderPath;

            // Names of the installed device zips, read before extraction, decide which device zips
            // in the archive are new.
            var thirdPartyDevicesFileNames = Directory.GetFiles(thirdPartyDevicesFolderPath).Select(Path.GetFileName).ToList();
            var isThirdPartyDeviceImported = false;

            // On cancel the dialog helper returns null and File.Exists(null) is false, so the
            // command ends before any folder is touched.
            var sourceName = SelectImportFile(documentPath);
            if (!File.Exists(sourceName))
            {
                return;
            }

            if (!Directory.Exists(projectFolderPath))
            {
                Directory.CreateDirectory(projectFolderPath);
            }

            var documentFolderPath = Path.Combine(documentPath, "tempForCopy");
            if (!Directory.Exists(documentFolderPath))
            {
                Directory.CreateDirectory(documentFolderPath);
            }

            try
            {
                // Only top-level files are considered afterwards; entries in subfolders of the
                // archive are extracted but then ignored.
                ZipFile.ExtractToDirectory(sourceName, documentFolderPath);

                var files = Directory.EnumerateFiles(documentFolderPath).ToList();
                // Both checks run before any file is moved, so a rejected archive leaves the
                // project and device folders unchanged.
                if (string.IsNullOrEmpty(files.Find(f => Path.GetExtension(f) == ".opf")))
                {
                    throw new Exception(Resources_MainApplication.msgErrorImportProjectsInvalidFiles);
                }

                if (string.IsNullOrEmpty(files.Find(f => Path.GetExtension(f) == ".omd")))
                {
                    throw new Exception(Resources_MainApplication.msgErrorImportProjectsInvalidFiles);
                }

                foreach (var filePath in files)
                {
                    var fileName = Path.GetFileName(filePath);
                    var extension = Path.GetExtension(fileName);

                    // Each extracted file takes one of three paths: a device zip, a name clash in
                    // the project folder, or a plain move.
                    if (extension == ".zip")
                    {
                        // Device zips that are already installed are skipped and stay in the
                        // temporary folder to be deleted. New ones are moved and loaded at once,
                        // and the flag triggers a catalog reload in finally.
                        if (!thirdPartyDevicesFileNames.Contains(fileName))
                        {
                            var newFilePath = Path.Combine(thirdPartyDevicesFolderPath, fileName);

                            File.Move(filePath, newFilePath);
                            LibraryManager.LoadFile(newFilePath);
                            isThirdPartyDeviceImported = true;
                        }
                    }
                    else if (File.Exists(Path.Combine(projectFolderPath, fileName)))
                    {
                        var newFilePath = Path.Combine(projectFolderPath, fileName);
                        var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);

                        // Example: with Plant.omd already present, the import goes to
                        // Plant_copied.omd; if that exists too, to Plant_copied(1).omd, then
                        // Plant_copied(2).omd. A counter of 0 adds no number, so "(0)" never
                        // appears.
                        var counter = 0;
                        while (File.Exists(newFilePath))
                        {
                            var newFileName =
                                counter < 1 ? fileNameWithoutExtension + "_copied" + extension
                                    : fileNameWithoutExtension + "_copied" + "(" + counter + ")" + extension;

                            newFilePath = Path.Combine(projectFolderPath, newFileName);
                            counter++;
                        }
                        File.Move(filePath, newFilePath);

                        // For a metadata file, the JSON Name becomes the new base name, such as
                        // Plant_copied, so the two projects are listed apart, and its write date
                        // is refreshed. Every other file gets its own suffix from its own clashes.
                        if (extension == ".omd")
                        {
                            RenameProject(newFilePath, Path.GetFileNameWithoutExtension(newFilePath));
                            UpdateLastDate(newFilePath);
                        }
                    }
                    else
                    {
                        // Without a clash the file keeps its name; a .omd file is still stamped
                        // with the import time.
                        var newFilePath = Path.Combine(projectFolderPath, fileName);
                        File.Move(filePath, Path.Combine(projectFolderPath, fileName));

                        if (extension == ".omd")
                        {
                            UpdateLastDate(newFilePath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike the export paths, the exception message itself is shown, which is how the
                // localized invalid-files text reaches the user.
                logger.Error(e, $"Error while importing projects: {e}");
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, e.Message, true,
                   Resources_MainApplication.errorModalTitle, DialogButtons.OK,
                   DialogIcon.ERROR);
            }
            finally
            {
                // The temporary folder and anything left in it are deleted, and the list is
                // refreshed even after a failure, so files moved before an error still appear.
                Directory.Delete(documentFolderPath, true);
                UpdateProjectsList();
                if (isThirdPartyDeviceImported)
                {
                    CatalogHelper.ReloadCatalog();
                }
            }
        }

        /// <summary>
        /// Read-modify-write of the JSON file in place: Json.NET parses it into a JObject, the
        /// top-level Name is replaced, and the whole document is written back indented.
        /// </summary>
        private static void RenameProject(string fileName, string projectName)
        {
            dynamic jsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject(File.ReadAllText(fileName));
            jsonModel["Name"] = projectName;
            string output = Newtonsoft.Json.JsonConvert.SerializeObject(jsonModel, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(fileName, output);
        }

        /// <summary>
        /// Same read-modify-write as RenameProject, setting LastWriteDate to the current local
        /// time.
        /// </summary>
        private static void UpdateLastDate(string fileName)
        {
            dynamic jsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject(File.ReadAllText(fileName));
            jsonModel["LastWriteDate"] = DateTime.Now;
            string output = Newtonsoft.Json.JsonConvert.SerializeObject(jsonModel, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(fileName, output);
        }

        /// <summary>
        /// Opens a zip-only file dialog in the given folder; returns the chosen path, or null when
        /// the dialog is cancelled or closed.
        /// </summary>
        private static string SelectImportFile(string sourceName)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = sourceName;
            dlg.Title = "Import project(s)";

            dlg.Filter = "Zip files (*.zip)|*.zip";

            bool? result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true counts as a selection.
            if (result != null && result == true)
            {
                return dlg.FileName;
            }

            return null;
        }

        private ICommand deleteProject;

        /// <summary>
        ///     Delete a project
        /// </summary>
        public ICommand DeleteProject
        {
            get
            {
                return deleteProject ?? (deleteProject =
                    new DelegateCommand<ProjectMetadata>(DeleteProjectExecute));
            }
        }

        /// <summary>
        /// Only YES deletes; NO and CANCEL both leave everything unchanged. When the project is the
        /// open one, it is closed and null is announced before its files are removed.
        /// </summary>
        private void DeleteProjectExecute(ProjectMetadata projectMetadata)
        {
            try
            {
                if (ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow,
                        Resources_MainApplication.confirmationDeleteProject, true, Resources_MainApplication.projectDeletionModalTitle,
                        DialogButtons.YES_NO_CANCEL,
                        DialogIcon.ALERT) == DialogButtonResult.YES)
                {
                    if (GetCurrentOmegaProject() != null && projectMetadata.Id == GetCurrentOmegaProject().Project.Guid)
                    {
                        CloseProject();
                    }

                    ProjectManagerService.DeleteProject(projectMetadata);
                    // The list is reloaded from the service so the deleted entry disappears.
                    UpdateProjectsList();
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        private ICommand openProject;

        /// <summary>
        /// Backing field for the EditProject command.
        /// </summary>
        private ICommand editProject;

        /// <summary>
        ///     Open a project
        /// </summary>
        public ICommand OpenProject
        {
            get
            {
                return openProject ?? (openProject =
                    new DelegateCommand<ProjectMetadata>(OpenProjectExecute));
            }
        }

        /// <summary>
        ///     Method to open the selected project
        /// </summary>
        /// <param name="metadata">Metadata of the selected project</param>
        public void OpenProjectExecute(ProjectMetadata metadata)
        {
            // Same catalog gate as StartNewProject: without a loaded country catalog nothing is
            // opened.
            if (!CountryCatalog.IsCountryCatalogLoaded())
            {
                if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                        Resources_MainApplication.txtCatalogNotFound, true,
                        Resources_MainApplication.txtCatalogNotFoundTitle,
                        DialogButtons.OK_CANCEL,
                        DialogIcon.ERROR) == DialogButtonResult.OK)
                {
                    Process.Start(new ProcessStartInfo(catalogDLURL));
                }

                return;
            }

            try
            {
                OmegaProject omegaProject = ProjectManagerService.OpenProjectAndInitCatalog(metadata);
                if (omegaProject != null)
                {
                    // On success the returned metadata is cleared of the corrupted flag, and
                    // IsCreatedByExpert follows integrator version or admin mode.
                    omegaProject.ProjectMetadata.IsProjectCorrupted = false;
                    omegaProject.ProjectMetadata.IsCreatedByExpert = ConfigSettings.IsIntegratorVersion || Konami.KonamiCode.Instance.IsAdmin;

                    NotifyCurrentProjectChanged(omegaProject);
                    // Reuses the close command, which closes an open edit view or else hides the
                    // menu; its reopen branch runs only if the parent still reports no current
                    // project.
                    CloseApplicationMenuExecute();
                }
                else
                {
                    // A null result clears the current project both through CloseProject's null
                    // notification and directly on the service.
                    CloseProject();
                    ProjectManagerService.CurrentProject = null;
                }
            }
            catch (Exception ex)
            {
                // The failed project is closed and the last project is tried instead, so the user
                // is not left without a project if one can be opened.
                ExceptionHandler.HandleException(ex);
                CloseProject();

                OpenLastProject();
            }
        }

        private ICommand duplicateProject;

        /// <summary>
        ///     Duplicate an existing project
        /// </summary>
        public ICommand DuplicateProject
        {
            get
            {
                return duplicateProject ?? (duplicateProject =
                    new DelegateCommand<ProjectMetadata>(DuplicateProjectExecute));
            }
        }

        /// <summary>
        /// The service makes the copy, and the list is then reloaded so the duplicate appears.
        /// </summary>
        private void DuplicateProjectExecute(ProjectMetadata projectMetadata)
        {
            try
            {
                ProjectManagerService.DuplicateProject(projectMetadata);
                UpdateProjectsList();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }
        #endregion

        #region Omega System Versions Information
        /// <summary>
        ///     Get the version of Omega system software.
        /// </summary>
        public Version OmegaSoftwareVersion
        {
            get
            {
                // The version of the assembly that contains this class.
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        ///     Get the version of Omega system catalog.
        /// </summary>
        public string OmegaCatalogVersion
        {
            get
            {
                // Localized label followed by the loaded country catalog's version.
                return $"{Resources_MainApplication.txtCatalogVersion}: {CountryCatalog.Instance.CatalogVersion}";
            }
        }


        #endregion

        #region Projects

        /// <summary>
        /// Filled only by UpdateProjectsList; the view binds to it through Projects.
        /// </summary>
        private readonly ObservableCollection<ProjectMetadata> projects;

        /// <summary>
        /// List of <see cref="ProjectMetadata"/>
        /// </summary>
        public ObservableCollection<ProjectMetadata> Projects
        {
            get
            {
                return projects;
            }
        }

        /// <summary>
        /// indicate when the current project change
        /// </summary>
        public event EventHandler<ProjectEventArgs> CurrentProjectChanged;

        public PreferencesViewModel PreferencesViewVM
        {
            get;
        }

        /// <summary>
        /// Get the current opened project
        /// </summary>
        private OmegaProject GetCurrentOmegaProject()
        {
            // Reads the parent rather than the service, so after CloseProject the value depends on
            // how the parent handled the null notification.
            return mainWindowViewModel.CurrentOmegaProject;
        }

        /// <summary>
        /// Close the current project
        /// </summary>
        private void CloseProject()
        {
            // The service is closed first, then null is announced so listeners drop the old
            // project.
            ProjectManagerService.CloseProject();
            NotifyCurrentProjectChanged(null);
        }

        /// <summary>
        /// Method to execute when the current project changed
        /// </summary>
        private void OnCurrentProjectChanged(object sender, ProjectEventArgs e)
        {
            // Forwards changes from the ProjectInformationViewModel of the edit view, re-raised
            // with this instance as sender.
            NotifyCurrentProjectChanged(e.Data);
        }

        /// <summary>
        /// Indicate the current project changed on the <see cref="CurrentProjectChanged"/> event
        /// </summary>
        /// <param name="omegaProject">Current project</param>
        private void NotifyCurrentProjectChanged(OmegaProject omegaProject)
        {
            // Raised synchronously; all handlers run before this method returns, and a null
            // project means no project is open.
            CurrentProjectChanged?.Invoke(this, new ProjectEventArgs(omegaProject));
        }

        /// <summary>
        ///     Try to open the last project if exists
        /// </summary>
        public void OpenLastProject()
        {
            // The catalog check applies only when projects exist; with an empty list the service
            // is asked for the last project without any dialog.
            if (!CountryCatalog.IsCountryCatalogLoaded() && ProjectManagerService.GetAllProjects(false).Any())
            {
                if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
                        Resources_MainApplication.txtCatalogNotFound, true,
                        Resources_MainApplication.txtCatalogNotFoundTitle,
                        DialogButtons.OK_CANCEL,
                        DialogIcon.ERROR) == DialogButtonResult.OK)
                {
                    Process.Start(new ProcessStartInfo(catalogDLURL));
                }

                return;
            }

            try
            {
                OmegaProject omegaProject = ProjectManagerService.OpenLastProject();
                // The service result is announced without a null check.
                NotifyCurrentProjectChanged(omegaProject);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                // On failure the project is closed so listeners see no half-open project.
                CloseProject();
            }
        }

        /// <summary>
        /// Updates a list of available project
        /// </summary>
        public void UpdateProjectsList()
        {
            try
            {
                // Cleared and refilled in service order; each step raises a collection change for
                // the bound list.
                projects.Clear();

                foreach (var element in ProjectManagerService.GetAllProjects(false))
                {
                    projects.Add(element);
                }

                if (Projects.FirstOrDefault() != null)
                {
                    // Only the first entry is flagged as opened; nothing here clears the flag on
                    // the others.
                    Projects[0].IsProjectOpened = true;
                }
            }
            catch (Exception e)
            {
                // Errors go to the shared handler, and the list may then be partly filled.
                ExceptionHandler.HandleException(e);
            }
        }
        #endregion

        private Visibility modeAdminVisibility;
        /// <summary>
        /// Bound to the admin section; set once in the constructor from the admin mode.
        /// </summary>
        public Visibility ModeAdminVisibility
        {
            get
            {
                return modeAdminVisibility;
            }
            set
            {
                modeAdminVisibility = value;
                OnPropertyChanged(nameof(ModeAdminVisibility));
            }
        }

        private Visibility modeTeacherVisibility;
        /// <summary>
        /// Bound to the teacher section; set once in the constructor from the teacher mode.
        /// </summary>
        public Visibility ModeTeacherVisibility
        {
            get
            {
                return modeTeacherVisibility;
            }
            set
            {
                modeTeacherVisibility = value;
                OnPropertyChanged(nameof(ModeTeacherVisibility));
            }
        }
    }
}
