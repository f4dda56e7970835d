using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Summary;
using Newtonsoft.Json;
using JaldeMex.Omega.Services.ProjectManagement.UiState;
using JaldeMex.Omega.Services.Tracking;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Services.Resources;
using Welsaria.Omega.Core.Model.UiLink;
using System.Globalization;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    public class ProjectManagerService
    {
        // Database table name used to store an Omega project blob
        private const string databaseProjectBlobName = "omega-project";

        // Name of the file from which new project database file will be created
        private static readonly string databaseTemplateFile = Path.Combine("Database", "template.odb");

        // Image extension for project
        private const string ProjectThumbnailExtension = ".jpg";
        private const string copySuffix = "_copy";
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The current project
        /// </summary>
        public static OmegaProject CurrentProject;

        /// <summary>
        /// Create a new project from EcfSettingsTool app
        /// </summary>
        /// <param name="project">Information on the project</param>
        /// <returns></returns>
        public static OmegaProject CreateProject(Project project)
        {
            DatabaseFactory.CloseCurrentDatabase();

            bool isProjectCreatedByExpert = AppSettings.ConfigSettings.ConfigSettings.IsIntegratorVersion || Konami.KonamiCode.Instance.IsAdmin;

            var projectName = project.ProjectName;

            // Removing the forbiddenChars in the filename
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                projectName = projectName.Replace(c.ToString(), string.Empty);
            }

            // Validate the project filename is not already present.
            string fileName = Path.Combine(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath, projectName + ".opf");
            var count = 1;
            while (File.Exists(fileName))
            {
                fileName = Path.Combine(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath, projectName + "_" + (count++) + ".opf");
            }

            var metadata = SaveMetadata(project, fileName, false, true, isProjectCreatedByExpert);
            OpenCoreDatabase(metadata);
            InitializeCatalogs(AppSettings.CatalogHelper.GetCatalogFromId(project.ProjectPreferences.Catalog));

            project.LastSaveProjectName = project.ProjectName;
            project.ProjectApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            CurrentProject = new OmegaProject(metadata, project, InstallationDesigner.GetInstallation(), fileName);
            return CurrentProject;
        }

        /// <summary>
        /// Delete the specified project
        /// </summary>
        /// <param name="projectMetadata"></param>
        public static void DeleteProject(ProjectMetadata projectMetadata)
        {
            if (File.Exists(projectMetadata.Path))
            {
                int tryAgainMax = 10;
                do
                {
                    try
                    {
                        File.Delete(projectMetadata.Path);
                        System.Threading.Thread.Sleep(500);
                        tryAgainMax = 0;
                    }
                    catch (Exception)
                    {
                        tryAgainMax--;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                while (tryAgainMax > 0);
            }

            if (File.Exists(Path.ChangeExtension(projectMetadata.Path, ".omd")))
            {
                File.Delete(Path.ChangeExtension(projectMetadata.Path, ".omd"));
            }

            if (File.Exists(Path.ChangeExtension(projectMetadata.Path, ProjectThumbnailExtension)))
            {
                File.Delete(Path.ChangeExtension(projectMetadata.Path, ProjectThumbnailExtension));
            }

            if (CurrentProject != null && CurrentProject.ProjectMetadata.Id == projectMetadata.Id)
            {
                CurrentProject = null;
            }

            //Tracking deleted Project Id
            if (!projectMetadata.IsTestOnlyProject)
            {
                TrackingService.Instance.TrackDeleteProject(projectMetadata.Id.ToString());
            }
        }

        /// <summary>
        /// Close the specified current project
        /// </summary>
        public static void CloseProject()
        {
            DatabaseFactory.CloseCurrentDatabase();
        }

        /// <summary>
        /// Remove unused blob that violate eConfigure 2.1/2.2 project standard format. 
        /// </summary>
        public static void CleanAndSaveProjectBlob(OmegaProject omegaProject)
        {
            if (omegaProject == null)
            {
                return;
            }

            CleanBlobs(omegaProject.Installation);
            SaveProjectBlob(omegaProject.Project, omegaProject.Installation);
        }
        /// <summary>
        /// Save the project meta data
        /// </summary>
        public static void SaveProjectMetadata(OmegaProject omegaProject)
        {
            if (omegaProject == null)
            {
                return;
            }

            omegaProject.Project.ProjectLastSaveTimeStamp = DateTime.Now.ToString("g");
            omegaProject.Project.ProjectLastSaveUnixTimeStamp = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString(CultureInfo.InvariantCulture);
            var metadata = SaveMetadata(omegaProject.Project, omegaProject.ProjectPath, omegaProject.ProjectMetadata.IsProjectCorrupted, omegaProject.ProjectMetadata.IsNewProject, omegaProject.ProjectMetadata.IsCreatedByExpert, omegaProject.ProjectMetadata.IsTestOnlyProject);
            omegaProject.ProjectMetadata = metadata;
            CurrentProject = omegaProject;
        }

        /// <summary>
        /// Save the current project
        /// </summary>
        public static void SaveProject(OmegaProject omegaProject, bool cleanProjectBlob)
        {
            if (omegaProject == null)
            {
                return;
            }

            if (cleanProjectBlob)
            {
                CleanAndSaveProjectBlob(omegaProject);
            }
            else
            {
                SaveProjectBlob(omegaProject.Project, omegaProject.Installation);
            }

            SaveProjectMetadata(omegaProject);
        }

        /// <summary>
        /// Open the last known project (useful when Omega is opened from EcfSettingsTool)
        /// </summary>
        /// <returns></returns>
        public static OmegaProject OpenLastProject()
        {
            var projects = GetAllProjects();

            return projects.Any() ? OpenProjectAndInitCatalog(projects.First()) : null;
        }


        /// <summary>
        /// Open the project and init the catalog
        /// </summary>
        /// <param name="metadata">Project to open</param>
        /// <returns></returns>
        public static OmegaProject OpenProjectAndInitCatalog(ProjectMetadata metadata)
        {
            return OpenProject(metadata, true);
        }


        /// <summary>
        /// Open the project. Init the catalog, if required
        /// </summary>
        /// <param name="metadata">Project to open</param>
        /// <returns></returns>
        public static OmegaProject OpenProject(ProjectMetadata metadata, bool initCatalog = false)
        {
            if (CurrentProject != null && !CurrentProject.ProjectMetadata.IsTestOnlyProject)
            {
                TrackingService.Instance.TrackUpdateProject(CurrentProject.Project);
            }

            DatabaseFactory.CloseCurrentDatabase();

            OpenCoreDatabase(metadata);
            var installation = InstallationDesigner.GetInstallation();
            var project = LoadDatabaseProjectBlob(metadata, installation);

            if (project == null)
            {
                return null;
            }

            if (project.ProjectName != metadata.Name)
            {
                project.ProjectName = metadata.Name;
            }

            OmegaProject openedProject = null;
            try
            {
                metadata.IsCreatedByExpert = AppSettings.ConfigSettings.ConfigSettings.IsIntegratorVersion || Konami.KonamiCode.Instance.IsAdmin;
                var omegaProject = new OmegaProject(metadata, project, installation, metadata.Path);
                if (initCatalog)
                {
                    InitializeCatalogs(AppSettings.CatalogHelper.GetCatalogFromId(omegaProject.Project.ProjectPreferences.Catalog));
                }

                //UI values for links are no updated simultaneously with lib, force refresh links value
                InstallationDesigner.SyncWithLibrary(installation);

                SaveProject(omegaProject, true);
                openedProject = omegaProject;
            }
            catch (Exception ex)
            {
                var errorContent = string.Format(Resources_Preferences.msgErrorOpenProject, ex.Message);
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, errorContent, true, Resources_Preferences.projectErrorModalTitle, DialogButtons.Ok, DialogIcon.OFTargeted);
                TagProjectAsCorrupted(metadata);
            }

            return openedProject;
        }

        /// <summary>
        /// Duplicate a project
        /// </summary>
        /// <param name="projectMetadata"></param>
        public static void DuplicateProject(ProjectMetadata projectMetadata)
        {
            var duplicatedFileName = string.Empty;
            try
            {
                //First case case where project manager has been opened on the spot without any project.
                //Open the needed database in the second case.
                if (CurrentProject == null)
                {
                    OpenCoreDatabase(projectMetadata);
                }
                else if (CurrentProject.ProjectMetadata.Id != projectMetadata.Id)
                {
                    CloseProject();
                    OpenCoreDatabase(projectMetadata);
                }
                var installation = InstallationDesigner.GetInstallation();
                var currentDate = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                var projectName = projectMetadata.Name + copySuffix + currentDate;

                var project = new Project(LoadDatabaseProjectBlob(projectMetadata, installation)) { ProjectName = projectName, LastSaveProjectName = projectName };

                duplicatedFileName = Path.Combine(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath, projectName + ".opf");
                try
                {
                    File.Copy(projectMetadata.Path, duplicatedFileName, true);
                }
                catch (Exception ex)
                {
                    logger.Error("Impossible to duplicate the project file : " + projectMetadata.Path + ", catching the exception :");
                    logger.Error(ex.ToString());
                    throw;
                }


                //Building JPG file path
                var commonPathMetaData = Path.Combine(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath, projectMetadata.Name + ProjectThumbnailExtension);
                //If the current project has an image it will be duplicated with the same name + copySuffix + currentDate
                if (File.Exists(commonPathMetaData))
                {
                    string commonPathDuplicated = Path.Combine(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath, projectName + ProjectThumbnailExtension);
                    try
                    {
                        File.Copy(projectMetadata.ProjectImageSource, commonPathDuplicated, true);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Impossible to duplicate the project file : " + projectMetadata.Path + ", catching the exception :");
                        logger.Error(ex.ToString());
                        throw;
                    }
                }

                var metadata = SaveMetadata(project, duplicatedFileName, false, true, projectMetadata.IsCreatedByExpert);

                CloseProject();
                OpenCoreDatabase(metadata);

                installation = InstallationDesigner.GetInstallation();
                SaveProjectBlob(project, installation);
            }
            catch (Exception ex)
            {
                if (File.Exists(duplicatedFileName))
                {
                    File.Delete(duplicatedFileName);
                }
                logger.Error(ex, string.Format("Error while duplicating project {0}", ex), new object[] { });

                var errorContent = Resources_ProjectManagement.msgErrorDuplicateProject;
                ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, errorContent, true, Resources_ProjectManagement.errorModalTitle, DialogButtons.Ok, DialogIcon.OFTargeted);
            }
            finally
            {
                // As we have possibly open another database in order to duplicate, re-open the current opened one, if it exists.
                CloseProject();
                if (CurrentProject != null)
                {
                    OpenCoreDatabase(CurrentProject.ProjectMetadata);
                }
            }
        }

        /// <summary>
        /// Populate the available projects to open
        /// </summary>
        /// <param name="withTestProjects">include test-only projects</param>
        public static ICollection<ProjectMetadata> GetAllProjects(bool withTestProjects = false)
        {
            var projectList = new List<ProjectMetadata>();

            if (Directory.Exists(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath))
            {
                var omegaProjects = Directory.GetFiles(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath, "*.opf");

                // Create the list of projects that use info contained in the metadata
                foreach (var project in omegaProjects)
                {
                    var projectMetadataFile = Path.ChangeExtension(project, ".omd");

                    if (File.Exists(projectMetadataFile))
                    {
                        var metadata = JsonConvert.DeserializeObject<ProjectMetadata>(File.ReadAllText(projectMetadataFile));
                        if (withTestProjects || !metadata.IsTestOnlyProject)
                        {
                            projectList.Add(new ProjectMetadata(metadata, project));
                        }
                    }
                    else
                    {
                        projectList.Add(new ProjectMetadata(project));
                    }
                }
            }

            projectList.Sort((project1, project2) => DateTime.Compare(project2.LastWriteDate, project1.LastWriteDate));
            return projectList;
        }

        /// <summary>
        /// Save project meta data into file
        /// </summary>
        /// <param name="projectPath">project filename</param>
        private static ProjectMetadata SaveMetadata(Project project, string projectPath, bool isCorrupted, bool isNew, bool isCreatedByExpert, bool isTestOnly = false)
        {
            var metadata = new ProjectMetadata(project, projectPath, isNew) { IsProjectCorrupted = isCorrupted, IsTestOnlyProject = isTestOnly, IsCreatedByExpert = isCreatedByExpert };
            var metadataFileName = Path.ChangeExtension(projectPath, ".omd");
            if (!Directory.Exists(Path.GetDirectoryName(projectPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(projectPath));
            }
            using (var file = File.CreateText(metadataFileName))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(file, metadata, typeof(ProjectMetadata));
            }
            return metadata;
        }

        /// <summary>
        /// Tag the project as corrupted in the metadata file
        /// </summary>
        /// <param name="projectMetadata">project metadata</param>
        public static void TagProjectAsCorrupted(ProjectMetadata projectMetadata)
        {
            projectMetadata.IsProjectCorrupted = true;
            var metadataFileName = Path.ChangeExtension(projectMetadata.Path, ".omd");
            if (!Directory.Exists(Path.GetDirectoryName(projectMetadata.Path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(projectMetadata.Path));
            }
            using (var file = File.CreateText(metadataFileName))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(file, projectMetadata, typeof(ProjectMetadata));
            }
        }

        /// <summary>
        /// Open the project database file on disk
        /// </summary>
        /// <param name="project">File containing the project</param>
        public static void OpenCoreDatabase(ProjectMetadata project)
        {
            try
            {
                if (!File.Exists(project.Path))
                {
                    // Create the project folder if it doesn't exist
                    if (!Directory.Exists(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath))
                    {
                        Directory.CreateDirectory(AppSettings.ConfigSettings.ConfigSettings.OmegaProjectFolderPath);
                    }

                    // If we're on a computer without eConfigure installed, copy the DB template from Omega's folder
                    var databaseTemplateFilePath = databaseTemplateFile;
                    if (!File.Exists(databaseTemplateFile))
                    {
                        var workingDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        if (workingDir != null)
                        {
                            databaseTemplateFilePath = Path.Combine(workingDir, databaseTemplateFile);
                        }
                    }

                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, databaseTemplateFilePath), project.Path);
                    logger.Info("Database file does not exist yet, creating it at : " + project.Path);
                }

                DatabaseFactory.OpenCurrentDatabase(project.Path);
            }
            catch (Exception ex)
            {
                logger.Error(ex.ToString());
                throw new InvalidProjectException("Impossible to open project database", ex, project);
            }
        }

        /// <summary>
        /// Save the project in the Omega database
        /// </summary>
        /// <param name="project">Project to save (Name, current diffuser and light profile)</param>
        /// <param name="installation">Current installation</param>
        public static void SaveProjectBlob(Project project, Installation installation)
        {
            var ms = new MemoryStream();
            using (var stream = new StreamWriter(ms))
            using (var jsonWriter = new JsonTextWriter(stream))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(jsonWriter, JsonConvert.SerializeObject(project));
                jsonWriter.Flush();
                try
                {
                    installation.SaveBlob(databaseProjectBlobName, ms.ToArray());
                }
                catch (Exception ex)
                {
                    logger.Error("Impossible to save blob, catching the exception :");
                    logger.Error(ex.ToString());
                    ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, Resources_ProjectManagement.errorSavingProject, true, Resources_ProjectManagement.errorModalTitle, DialogButtons.Ok, DialogIcon.OFInformation);
                }
            }
        }

        /// <summary>
        /// Load the Omega project from the blob in the project database project
        /// </summary>
        /// <param name="installation">Current instalation</param>
        /// <returns>The project model</returns>
        private static Project LoadDatabaseProjectBlob(ProjectMetadata metadata, Installation installation)
        {
            var projectData = installation.GetBlob(databaseProjectBlobName);
            if (projectData == null)
            {
                throw new EmptyProjectException("The database project blob is empty", null, metadata);
            }

            try
            {
                Project loadedProject;
                using (var sr = new StreamReader(new MemoryStream(projectData)))
                using (var jsonReader = new JsonTextReader(sr))
                {
                    var jsonSerializer = new JsonSerializer();
                    loadedProject = JsonConvert.DeserializeObject<Project>(jsonSerializer.Deserialize<string>(jsonReader));
                }
                return loadedProject;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error while reading database project blob {0}.\n{1}", metadata.Path, ex);
                throw new InvalidProjectException("Impossible to read database project blob", ex, metadata);
            }
        }

        /// <summary>
        /// Save Blob of data in DB
        /// </summary>
        /// <param name="blobId">Blob indentifier</param>
        /// <param name="blobData">Blob data</param>
        public static void SaveBlob(Installation installation, string blobId, object blobData)
        {
            var ms = new MemoryStream();
            using (var stream = new StreamWriter(ms))
            using (var jsonWriter = new JsonTextWriter(stream))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(jsonWriter, JsonConvert.SerializeObject(blobData));
                jsonWriter.Flush();
                try
                {
                    installation.SaveBlob(blobId, ms.ToArray());
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Error while saving blob {0}.\n{1}", blobId, ex);
                }
            }
        }

        /// <summary>
        /// Get blob from DB
        /// </summary>
        /// <typeparam name="T">Blob data type</typeparam>
        /// <param name="installation">Current installation</param>
        /// <param name="blobId">Blob identifier</param>
        /// <returns>>Blob object</returns>
        public static object GetBlob<T>(Installation installation, string blobId)
        {
            var blob = installation.GetBlob(blobId);
            if (blob == null)
            {
                return null;
            }

            try
            {
                object loadedBlob;
                using (var sr = new StreamReader(new MemoryStream(blob)))
                using (var jsonReader = new JsonTextReader(sr))
                {
                    var jsonSerializer = new JsonSerializer();
                    loadedBlob = JsonConvert.DeserializeObject<T>(jsonSerializer.Deserialize<string>(jsonReader));
                }
                return loadedBlob;
            }
            catch (JsonSerializationException ex)
            {
                logger.Warn(ex, "Error while reading blob {0}.\n{1}", blobId, ex);
                return null;
            }
        }

        /// <summary>
        /// Clean up not used blobs from database project
        /// </summary>
        /// <param name="installation">Current installation</param>
        private static void CleanBlobs(Installation installation)
        {
            //get actuators UI data
            var panels = installation.GetPanels(BusType.TP);
            if (panels.Any())
            {
                var busDeviceList = panels.SelectMany(panel => panel.GetBusDevices(BusType.TP)).ToList();
                var maxId = busDeviceList.Any() ? busDeviceList.Max(d => d.Id) : 0;
                for (var actuatorId = 0; actuatorId <= maxId; actuatorId++)
                {
                    if (busDeviceList.All(d => d.Id != actuatorId))
                    {
                        installation.DeleteBlob(BlobIdentifiers.GetActuatorsUiStateBlobId(actuatorId));
                    }
                }
            }

            //get floor UI data 
            if (installation.GetAllDomains().Any(d => d.DomainType.Equals(DomainType.Floor)))
            {
                var maxFloorId = installation.GetAllDomains().Where(d => d.DomainType.Equals(DomainType.Floor)).Max(d => d.Id);
                for (int floorId = 0; floorId <= maxFloorId; floorId++)
                {
                    if (!installation.GetAllDomains().Any(d => d.Id == floorId && d.DomainType == DomainType.Floor))
                    {
                        installation.DeleteBlob(BlobIdentifiers.GetFloorsUiStateBlobId(floorId));
                    }
                }
            }

            //get validation dialog parameters
            installation.DeleteBlob(BlobIdentifiers.GetValidationIdentifyDevBlobId());
            installation.DeleteBlob(BlobIdentifiers.GetValidationScanLineBlobId());
            installation.DeleteBlob(BlobIdentifiers.GetValidationScanBusBlobId());
            installation.DeleteBlob(BlobIdentifiers.GetValidationSelectedToolBlobId());
            installation.DeleteBlob(BlobIdentifiers.GetLinkFilterBlobId());
        }

        /// <summary>
        /// Retrieves a list of all Third Party products used in a project
        /// </summary>
        /// <returns>a list of all Third Party devices found in the project or an empty list</returns>
        public static List<string> GetProjectThirdPartyDevices(ProjectMetadata projectMd = null)
        {
            if (projectMd != null)
            {
                try
                {
                    OpenCoreDatabase(projectMd);
                }
                catch (EmptyProjectException)
                {
                    // Empty project has no third party devices
                    return new List<string>();
                }
                catch (InvalidProjectException)
                {
                    // Invalid project has no third party devices (a project can't contain an invalid third party device...)
                    return new List<string>();
                }
            }

            var installation = InstallationDesigner.GetInstallation();

            // Use an empty list in case something goes wrong when Getting products from install.
            var result = new List<string>();

            try
            {
                // Get all Bus Device that are third party and create a list with their product Id
                result = installation.GetBusDevices(BusType.TP)
                                        .Where(busDevice => busDevice.Product.IsThirdParty)
                                        .Select(busDevice => busDevice.Product.Id)
                                        .ToList();
            }
            catch (Exception e)
            {
                logger.Error("Error while getting devices from project " + projectMd?.Name + " : " + e);
            }

            // We're working on the current project, we can't close it!
            if (projectMd != null)
            {
                CloseProject(); // Close the project we just opened
            }

            return result;
        }

        /// <summary>
        /// Build a list of Third Party products found in the projects list
        /// </summary>
        /// <returns>a list of product Ids</returns>
        public static List<string> GetProjectsThirdPartyDevices()
        {
            var projects = GetAllProjects();

            // get list of all Third Party products from projects list
            var result = new List<string>();
            CloseProject();

            foreach (var project in projects)
            {
                var productList = GetProjectThirdPartyDevices(project);
                result.AddRange(productList);
            }

            if (CurrentProject != null)
            {
                OpenCoreDatabase(CurrentProject.ProjectMetadata);
            }
            return result;
        }

        /// <summary>
        /// Check if a product is used is any project on the machine
        /// </summary>
        /// <param name="productId">product to search for</param>
        public static bool IsThirdPartyDeviceInProjects(string productId)
        {
            var projects = GetAllProjects();
            var isProductUsedInProject = false;
            CloseProject();
            foreach (var project in projects)
            {
                if (GetProjectThirdPartyDevices(project).Contains(productId))
                {
                    isProductUsedInProject = true;
                    break;
                }
            }
            if (CurrentProject != null)
            {
                OpenCoreDatabase(CurrentProject.ProjectMetadata);
            }
            return isProductUsedInProject;
        }

        private static void InitializeCatalogs(AppSettings.CountryCode catalogLocalization)
        {
            AppSettings.ThirdPartyCatalog.Initialize();
            AppSettings.CountryCatalog.Initialize(catalogLocalization);
        }
    }
}
