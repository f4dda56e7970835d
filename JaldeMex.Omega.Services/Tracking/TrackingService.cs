/*
 * A singleton sends usage data (user details, projects and their devices) to a remote tracking
 * server. The public Track methods only build a model and queue it as an action in
 * LocalTrackingService. ProcessActions later drains that queue through TrackingApi, but only when
 * tracking is enabled and BaseUrl can be opened. When a send fails, the action is queued again and
 * the exception is rethrown, which stops the drain until the next call. The server settings are
 * static fields filled by UpdateConfiguration, and they are shared across the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using OmegaBusDevice = Welsaria.Omega.Core.Model.BusDevice;
using OmegaPowerDevice = Welsaria.Omega.Core.Model.PowerDevice;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.Tracking.Config;
using JaldeMex.Omega.Services.Tracking.Exceptions;
using JaldeMex.Omega.Services.Tracking.Local;
using JaldeMex.Omega.Services.Tracking.Models;
using BDesigner = Welsaria.Omega.Core.Design.BusDeviceDesigner;

namespace JaldeMex.Omega.Services.Tracking
{
    public sealed class TrackingService
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Built on first use of the class, so its constructor's configuration load runs then.
        /// </summary>
        private static readonly TrackingService instance = new TrackingService();

        // Tracking server configuration
        public static string BaseUrl;
        public static string ClientId;
        public static string ClientSecret;
        public static string ClientScope;

        // if true, send data to tracking server
        // else, save data locally only (and try to sync later when tracking is enabled)
        private bool isTrackingEnabled;

        public static TrackingService Instance => instance;
        /// <summary>
        /// A default token is never cancelled, so the drain loop then stops only for other reasons.
        /// </summary>
        public static CancellationToken Token { get; set; }

        private TrackingService()
        {
            UpdateConfiguration();
        }

        /// <summary>
        /// Reloads the server settings and the enabled flag. When no connection dictionary is
        /// returned, every field keeps its previous value, so after construction tracking stays
        /// disabled.
        /// </summary>
        public void UpdateConfiguration()
        {
            TrackingConfiguration trackingConfig = LocalTrackingService.Instance.LoadConfiguration();
            var dic = ConfigSettings.GetTrackingConnectionDic();

            if (dic == null)
            {
                return;
            }

            ClientId = dic["ClientId"];
            ClientSecret = dic["ClientSecret"];
            ClientScope = dic["ClientScope"];
            // The server type from the local configuration selects which dictionary entry becomes
            // the base URL.
            BaseUrl = dic[trackingConfig.ServerType];
            isTrackingEnabled = trackingConfig.IsTrackingEnabled;
        }

        /// <summary>
        /// Treats the ability to open a read on BaseUrl as being online. A missing URL or any
        /// exception while connecting yields false.
        /// </summary>
        private bool CheckForInternetConnection()
        {
            if (String.IsNullOrEmpty(BaseUrl))
            {
                return false;
            }

            try
            {
                using (var client = new WebClient())
                using (client.OpenRead(BaseUrl))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a user model from the running assembly version, the stored user id and the
        /// product edition. Each new user model starts with an empty project list.
        /// </summary>
        private UserModel CreateUserModel()
        {
            string cultureInfo = CultureInfo.CurrentCulture.EnglishName;
            // Takes the text between the first '(' and the last ')' of the culture's English name,
            // e.g. "English (United States)" gives "United States".
            string userCountry = cultureInfo.Substring(cultureInfo.IndexOf('(') + 1,
                cultureInfo.LastIndexOf(')') - cultureInfo.IndexOf('(') - 1);

            UserModel userModel = new UserModel
            {
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                UserGuid = Preferences.Instance.Infos.UserId,
                Software = ConfigSettings.IsIntegratorVersion ? SoftwareProduct.Expert.ToString() : SoftwareProduct.Lite.ToString(),
                UserAccountId = "",
                UserCountry = userCountry,
                UserProjects = new List<ProjectModel>()
            };

            return userModel;
        }

        /// <summary>
        /// Flattens a project into a model. Every field except the device list comes from the
        /// argument.
        /// </summary>
        private ProjectModel CreateProjectModel(Project project)
        {
            // Uses the country enum when it is set, and otherwise falls back to the older index
            // field.
            string projectCultureInfoFixed = project.CustomerCountry != CountryEnum.None ? CountryTemp.GetCountryByEnum(project.CustomerCountry).ToString() : CountryTemp.GetCountryFromOldIndex(project.CustomerCountryIndex).ToString();

            string projectCountry = String.IsNullOrWhiteSpace(projectCultureInfoFixed) ? "No country" : projectCultureInfoFixed.Substring(projectCultureInfoFixed.IndexOf('(') + 1,
                projectCultureInfoFixed.LastIndexOf(')') - projectCultureInfoFixed.IndexOf('(') - 1);

            ProjectModel projectModel = new ProjectModel
            {
                ProjectGuid = project.Guid.ToString(),
                ProjectType = project.ProjectType.ToString(),
                ProjectStatus = project.ProjectStatus.ToString(),
                FinalClientCity = project.CustomerTown,
                ProjectName = project.ProjectName,
                NumberFloors = project.Floors,
                ProjectCountry = projectCountry,
                ProjectCountryCatalog = project.ProjectPreferences.Catalog,
                ProjectSurface = project.Surface,
                ProjectDevices = CreateDevicesObjects()
            };

            return projectModel;
        }

        /// <summary>
        /// Builds one DTO per bus or power device. Link devices are skipped, and any other device
        /// type throws, which aborts the whole list. An exception while building one device is
        /// logged, and that device is omitted.
        /// </summary>
        private List<DeviceDto> CreateDevicesObjects()
        {
            List<DeviceDto> devices = new List<DeviceDto>();
            foreach (var device in ProjectManagerService.CurrentProject.Installation.GetDevices(DeviceType.None))
            {
                switch (device.DeviceType)
                {
                    case DeviceType.BusDevice: //BusDevice 
                        if (device is OmegaBusDevice busDevice)
                        {
                            try
                            {
                                DeviceDto deviceObject = new DeviceDto()
                                {
                                    DeviceManufacturer = busDevice.Reference != null ? busDevice.Reference.Manufacturer : busDevice.Product.References.FirstOrDefault()?.Manufacturer,
                                    DeviceReference = busDevice.Reference != null ? busDevice.Reference.Model : busDevice.Product.References.FirstOrDefault()?.Model,
                                    DeviceStatus = BDesigner.IsConfigured(busDevice) ? DeviceState.Configured.ToString() : DeviceState.NotConfigured.ToString()
                                };
                                devices.Add(deviceObject);
                            }
                            catch (Exception e)
                            {
                                logger.Error(
                                    $"=== Tracking ===  Not able to add device {busDevice.Product.Id} : {e.Message}");
                            }
                        }

                        break;
                    case DeviceType.PowerDevice: //PowerDevice
                        if (device is OmegaPowerDevice powerDevice)
                        {
                            try
                            {
                                DeviceDto deviceObject = new DeviceDto()
                                {
                                    DeviceManufacturer = powerDevice.Product.References.FirstOrDefault() == null ? "Power Device" : powerDevice.Product.References.FirstOrDefault()?.Manufacturer,
                                    DeviceReference = powerDevice.Product.Id,
                                    DeviceStatus = powerDevice.IsConnected ? DeviceState.Connected.ToString() : DeviceState.NotConnected.ToString()
                                };
                                devices.Add(deviceObject);
                            }
                            catch (Exception e)
                            {
                                logger.Error(
                                    $"=== Tracking ===  Not able to add device {powerDevice.Product.Id} : {e.Message}");
                            }
                        }

                        break;
                    case DeviceType.Link:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return devices;
        }

        #region Methods and Background thread

        /// <summary>
        /// Drains queued actions one at a time until the queue is empty, the token is cancelled,
        /// the server becomes unreachable, or a send throws. An exception is logged here, and the
        /// actions not yet taken stay queued for a later call. Being async void, the method returns
        /// to its caller at the first await.
        /// </summary>
        public async void ProcessActions()
        {
            if (!isTrackingEnabled) return;

            LocalTrackingService locInstance = LocalTrackingService.Instance;

            if (!CheckForInternetConnection()) return;

            // Checked once before entering the try block, so an empty queue returns without any
            // further work.
            if (!locInstance.ActionsToProcess()) return;

            try
            {
                while (locInstance.ActionsToProcess())
                {
                    if (Token.IsCancellationRequested)
                        return;
                    // Connectivity is rechecked before each action, because a failed send would
                    // only queue it again.
                    if (!CheckForInternetConnection()) return;
                    ActionModel actionNextValue = locInstance.GetNextAction();
                    if (actionNextValue == null)
                        return;
                    // The payload is either a user or a project model, so exactly one of these
                    // casts succeeds for a known action.
                    UserModel user = actionNextValue.Item2 as UserModel;
                    ProjectModel project = actionNextValue.Item2 as ProjectModel;
                    if (user != null)
                    {
                        await ProcessUser(actionNextValue.Item1, user);
                    }

                    if (project != null)
                    {
                        await ProcessProject(actionNextValue.Item1, project);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Tracking : " + e);
            }
        }

        /// <summary>
        /// Updates the user when the server already knows the id, and creates it otherwise. On any
        /// failure, the action is queued again with the same flag TrackUser uses, then rethrown to
        /// end the drain.
        /// </summary>
        private async Task ProcessUser(ActionType type, UserModel user)
        {
            try
            {
                bool userExists = await TrackingApi.GetUserExistsByIdAsync(user.UserGuid);

                if (userExists)
                    await TrackingApi.UpdateUserAsync(user);
                else
                {
                    await TrackingApi.CreateUserAsync(user);
                }
            }
            catch (Exception)
            {
                ActionModel newAction = new ActionModel(type, user);
                LocalTrackingService.Instance.AddAction(newAction, true);
                throw;
            }
        }

        /// <summary>
        /// An update creates or updates the project, then sends its device list. A delete sends
        /// only the guid.
        /// </summary>
        private async Task ProcessProject(ActionType type, ProjectModel project)
        {
            try
            {
                switch (type)
                {
                    case ActionType.ProjectUpdate:
                        bool projectExists = await TrackingApi.GetProjectExistsByIdAsync(project.ProjectGuid);
                        if (projectExists)
                            await TrackingApi.UpdateProjectAsync(project);
                        else
                            await TrackingApi.CreateProjectAsync(Preferences.Instance.Infos.UserId, project);

                        await TrackingApi.AddDevicesToProjectAsync(project.ProjectGuid, project.ProjectDevices);
                        break;
                    case ActionType.ProjectDelete:
                        await TrackingApi.DeleteProjectAsync(project.ProjectGuid);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }
            catch (UserNotFoundException)
            {
                // The server lacks the owning user, so a user action and the project action are
                // both queued again. This exception is not rethrown, so the drain continues.
                TrackUser();
                ActionModel newAction = new ActionModel(type, project);
                LocalTrackingService.Instance.AddAction(newAction);
            }
            catch (Exception)
            {
                // Other failures queue the project again and rethrow, which stops ProcessActions.
                ActionModel newAction = new ActionModel(type, project);
                LocalTrackingService.Instance.AddAction(newAction);
                throw;
            }
        }

        #endregion

        #region External calls

        /// <summary>
        /// Track creation of User
        /// </summary>
        public void TrackUser()
        {
            // Always queues an update action; ProcessUser decides between create and update when
            // the action is sent.
            UserModel userModel = CreateUserModel();
            ActionModel newAction = new ActionModel(ActionType.UserUpdate, userModel);

            LocalTrackingService.Instance.AddAction(newAction, true);
        }

        /// <summary>
        /// Track create or update project for the current user
        /// </summary>
        /// <param name="project">Current project</param>
        public void TrackUpdateProject(Project project)
        {
            // A null project is ignored. Failures while building the model are logged rather than
            // thrown, so callers are not interrupted.
            if (project == null)
                return;

            try
            {
                ProjectModel projectModel = CreateProjectModel(project);
                ActionModel newAction = new ActionModel(ActionType.ProjectUpdate, projectModel);
                LocalTrackingService.Instance.AddAction(newAction);
            }
            catch (Exception e)
            {
                logger.Error("Error during track updated project : " + e);
            }
        }

        /// <summary>
        /// Track delete project for the current user
        /// </summary>
        /// <param name="projectId">Project identifier</param>
        public void TrackDeleteProject(string projectId)
        {
            // Only the guid is set, because a delete sends nothing else.
            ProjectModel projectModel = new ProjectModel
            {
                ProjectGuid = projectId
            };
            ActionModel newAction = new ActionModel(ActionType.ProjectDelete, projectModel);

            LocalTrackingService.Instance.AddAction(newAction);
        }

        #endregion
    }
}
