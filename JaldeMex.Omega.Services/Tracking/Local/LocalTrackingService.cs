/*
 * Keeps a per-user queue of pending tracking actions on disk as JSON, with the encrypted tracking
 * configuration beside it, in one process-wide singleton. Queue operations run under one static
 * lock. GetNextAction and ActionsToProcess reload the file first, and each change is written
 * straight back, so the file stays the source of truth. Before the queue is deserialized with
 * embedded type names, every "$type" entry is checked against a fixed allow-list. Configuration is
 * loaded once, cached, and created with defaults when absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using JaldeMex.Omega.Modules.AESEncrypteDecrypte;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.Tracking.Config;
using JaldeMex.Omega.Services.Tracking.Helpers;
using JaldeMex.Omega.Services.Tracking.Models;

namespace JaldeMex.Omega.Services.Tracking.Local
{
    /// <summary>
    /// Pairs an action kind with its payload; the queue code casts Item2 to UserModel or
    /// ProjectModel according to the kind.
    /// </summary>
    public class ActionModel : Tuple<ActionType, object>
    {
        public ActionModel(ActionType item1, object item2) : base(item1, item2)
        {
        }
    }

    public class ActionsModel
    {
        public string UserId { get; set; }
        /// <summary>
        /// A linked list lets AddAction push to either end and lets UpdateAction swap a node's
        /// value in place without moving it.
        /// </summary>
        public System.Collections.Generic.LinkedList<ActionModel> Actions { get; set; }

        public ActionsModel(string userId)
        {
            UserId = userId;
            Actions = new System.Collections.Generic.LinkedList<ActionModel>();
        }
    }

    public sealed class LocalTrackingService
    {
        private static readonly object syncRoot = new object();
        private static volatile LocalTrackingService instance;
        private static readonly string UserDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private const string ActionsFolder = "\\JaldeMex\\eConfigure\\data\\";
        /// <summary>
        /// ActionsFolder begins with a backslash so it joins directly onto the application-data
        /// path; the queue file and the config file share this folder.
        /// </summary>
        private static readonly string ActionsFolderFullPath = $"{UserDataFolder}{ActionsFolder}";
        private const string ActionsFileName = "tmp_data.json";
        private static readonly string ActionsFileFullPath = ActionsFolderFullPath + ActionsFileName;
        private const string ConfigFileName = "config.json";
        private static readonly string ConfigFileFullPath = ActionsFolderFullPath + ConfigFileName;

        /// <summary>
        /// Only these types may appear as "$type" names in the queue file; anything else aborts
        /// loading before Json.NET creates an instance.
        /// </summary>
        private static readonly HashSet<Type> StoredActionTypes = new HashSet<Type>
        {
            typeof(ActionsModel),
            typeof(System.Collections.Generic.LinkedList<ActionModel>),
            typeof(ActionModel),
            typeof(UserModel),
            typeof(ProjectModel),
            typeof(List<ProjectModel>),
            typeof(DeviceDto),
            typeof(List<DeviceDto>)
        };
        private static readonly DefaultSerializationBinder StoredTypeBinder = new DefaultSerializationBinder();

        private ActionsModel localActions;
        private TrackingConfiguration trackingConfig;

        /// <summary>
        /// Double-checked locking: the volatile field lets the fast path skip the lock once the
        /// instance is set, and the second null test stops two threads from both constructing one.
        /// </summary>
        public static LocalTrackingService Instance
        {
            get
            {
                if (instance != null) return instance;
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new LocalTrackingService();
                }
                return instance;
            }
        }

        private LocalTrackingService()
        {
            Load();
        }

        /// <summary>
        /// Replaces the in-memory queue with the file's contents. An empty file gives a fresh queue
        /// for the user id from Preferences; a parse or type-check failure throws and leaves
        /// localActions as it was. The lock is re-entrant, so callers that already hold it can call
        /// this.
        /// </summary>
        private void Load()
        {
            ActionsModel tmpLocalActions = null;

            lock (syncRoot)
            {
                if (!Directory.Exists(ActionsFolderFullPath))
                {
                    Directory.CreateDirectory(ActionsFolderFullPath);
                }

                string text;

                using (var access = new SynchronizedAccess(ActionsFileFullPath))
                using (var sr = new StreamReader(access.FileStream))
                {
                    text = sr.ReadToEnd();
                }

                if (!String.IsNullOrEmpty(text))
                {
                    EnsureStoredActionTypes(JToken.Parse(text));
                    tmpLocalActions = JsonConvert.DeserializeObject<ActionsModel>(text, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
                }

                localActions = tmpLocalActions ?? new ActionsModel(Preferences.Instance.Infos.UserId);
            }
        }

        /// <summary>
        /// Walks every nested property, so "$type" markers inside lists and payloads are checked as
        /// well as the root's. A root that is not a container has nothing to check. A "$type" value
        /// that is not a string is rejected too.
        /// </summary>
        private static void EnsureStoredActionTypes(JToken token)
        {
            var container = token as JContainer;
            if (container == null)
                return;

            foreach (JProperty property in container.Descendants().OfType<JProperty>())
            {
                if (property.Name != "$type")
                    continue;

                if (property.Value.Type != JTokenType.String ||
                    !StoredActionTypes.Contains(ResolveStoredType((string)property.Value)))
                {
                    throw new JsonSerializationException($"Unexpected type in {ActionsFileName}: {property.Value}");
                }
            }
        }

        /// <summary>
        /// Splits an assembly-qualified name at its first comma outside brackets. For
        /// "System.Collections.Generic.List`1[[X.ProjectModel, A]], mscorlib", the comma inside
        /// [[...]] sits at depth 2 and is skipped, giving the type
        /// "System.Collections.Generic.List`1[[X.ProjectModel, A]]" and the assembly "mscorlib".
        /// With no top-level comma, the assembly is null.
        /// </summary>
        private static Type ResolveStoredType(string fullName)
        {
            int depth = 0;
            int split = -1;
            for (int i = 0; i < fullName.Length; i++)
            {
                char c = fullName[i];
                if (c == '[')
                    depth++;
                else if (c == ']')
                    depth--;
                else if (c == ',' && depth == 0)
                {
                    split = i;
                    break;
                }
            }

            string typeName = split < 0 ? fullName.Trim() : fullName.Substring(0, split).Trim();
            string assemblyName = split < 0 ? null : fullName.Substring(split + 1).Trim();
            return StoredTypeBinder.BindToType(assemblyName, typeName);
        }

        private void Save()
        {
            lock (syncRoot)
            {
                if (!Directory.Exists(ActionsFolderFullPath))
                {
                    Directory.CreateDirectory(ActionsFolderFullPath);
                }

                // Type names are written for every object so that the object-typed Item2 comes
                // back as its concrete model on Load.
                string text = JsonConvert.SerializeObject(localActions, Formatting.Indented,
                    new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
                System.IO.File.WriteAllText(ActionsFileFullPath, text);
            }
        }

        /// <summary>
        /// Dequeues: reloads so entries written by others are seen, removes the head and saves the
        /// shorter queue before returning it. Returns null when the queue is empty.
        /// </summary>
        public ActionModel GetNextAction()
        {
            lock (syncRoot)
            {
                Load();
                if (localActions.Actions.Count == 0)
                    return null;

                ActionModel firstAction = localActions.Actions.First.Value;
                localActions.Actions.RemoveFirst();
                Save();
                return firstAction;
            }
        }

        /// <summary>
        /// For UserUpdate, ProjectUpdate and ProjectDelete, a queued action with the same guid is
        /// overwritten in place, keeping its position and ignoring first. Example: with queue [A,
        /// ProjectUpdate p1], adding ProjectDelete p1 gives [A, ProjectDelete p1]. If Item2 does
        /// not match the kind, the cast throws InvalidCastException.
        /// </summary>
        public void AddAction(ActionModel action, bool first = false)
        {
            lock (syncRoot)
            {
                ActionModel actionToUpdate = null;

                if (action.Item1 == ActionType.UserUpdate)
                {
                    actionToUpdate = GetActionByUserId(((UserModel)action.Item2).UserGuid);
                }

                if (action.Item1 == ActionType.ProjectUpdate || action.Item1 == ActionType.ProjectDelete)
                {
                    // The lookup matches on the payload guid alone, so a queued action of any kind
                    // carrying the same project gets replaced.
                    actionToUpdate = GetActionByProjectId(((ProjectModel)action.Item2).ProjectGuid);
                }

                if (actionToUpdate != null)
                {
                    UpdateAction(action);
                    return;
                }

                if (first)
                {
                    localActions.Actions.AddFirst(action);
                }
                else
                {
                    localActions.Actions.AddLast(action);
                }

                Save();
            }
        }

        /// <summary>
        /// Searches the in-memory queue without reloading it and returns the first action whose
        /// payload is a ProjectModel with this guid, or null.
        /// </summary>
        public ActionModel GetActionByProjectId(string projectId)
        {
            lock (syncRoot)
            {
                if (localActions.Actions.Count == 0)
                    return null;

                return localActions.Actions.FirstOrDefault(a => a.Item2 is ProjectModel && ((ProjectModel)a.Item2).ProjectGuid == projectId);
            }
        }

        public ActionModel GetActionByUserId(string userId)
        {
            lock (syncRoot)
            {
                if (localActions.Actions.Count == 0)
                    return null;

                return localActions.Actions.FirstOrDefault(a => a.Item2 is UserModel && ((UserModel)a.Item2).UserGuid == userId);
            }
        }

        /// <summary>
        /// Picks the branch from the payload's runtime type, checking for a project first. Find
        /// locates the node by Tuple value equality, and the node's value is then swapped and
        /// saved. Returns false, writing nothing, when the payload is neither model or no queued
        /// action shares its guid.
        /// </summary>
        public bool UpdateAction(ActionModel action)
        {
            object actionToUpdate = action.Item2;

            var projectToUpdate = actionToUpdate as ProjectModel;
            var userToUpdate = actionToUpdate as UserModel;

            lock (syncRoot)
            {

                if (projectToUpdate != null)
                {
                    ActionModel actionOld = GetActionByProjectId(projectToUpdate.ProjectGuid);
                    if (actionOld == null)
                        return false;
                    var nodeToUpdate = localActions.Actions.Find(actionOld);
                    if (nodeToUpdate == null)
                        return false;
                    nodeToUpdate.Value = action;

                    Save();
                    return true;
                }

                if (userToUpdate != null)
                {

                    ActionModel actionOld = GetActionByUserId(userToUpdate.UserGuid);
                    if (actionOld == null)
                        return false;

                    var nodeToUpdate = localActions.Actions.Find(actionOld);
                    if (nodeToUpdate == null)
                        return false;
                    nodeToUpdate.Value = action;

                    Save();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reloads first, so the answer reflects the file and not a stale in-memory copy.
        /// </summary>
        public bool ActionsToProcess()
        {
            lock (syncRoot)
            {
                Load();
                return localActions.Actions.Count > 0;
            }
        }

        /// <summary>
        /// After the first call this returns the cached object. When no file exists, the defaults
        /// are tracking on and the Prod server key, written out at once; otherwise the file is
        /// decrypted and parsed.
        /// </summary>
        public TrackingConfiguration LoadConfiguration()
        {
            if (trackingConfig != null)
                return trackingConfig;

            trackingConfig = new TrackingConfiguration();

            if (!File.Exists(ConfigFileFullPath))
            {
                //Default values for tracking config
                trackingConfig.IsTrackingEnabled = true;
                trackingConfig.ServerType = TrackingServer.Prod.ToKey();
                SaveConfiguration();
            }
            else
            {
                StreamReader sr = new StreamReader(ConfigFileFullPath);
                string text = sr.ReadToEnd();
                sr.Close();
                string jsonText = AESEncrypteDecrypte.DecrypteStringWithPassword(text, "CONFIG_PASSWORD_PLACEHOLDER");
                trackingConfig = JsonConvert.DeserializeObject<TrackingConfiguration>(jsonText);
            }

            return trackingConfig;
        }

        /// <summary>
        /// Writes the cached configuration in encrypted form, then lets the TrackingService
        /// instance, if one exists, pick up the change.
        /// </summary>
        public void SaveConfiguration()
        {
            if (!Directory.Exists(ActionsFolderFullPath))
            {
                Directory.CreateDirectory(ActionsFolderFullPath);
            }

            string jsonText = JsonConvert.SerializeObject(trackingConfig);
            string encryptedJson = AESEncrypteDecrypte.EncrypteStringWithPassword(jsonText, "CONFIG_PASSWORD_PLACEHOLDER");

            StreamWriter sw = new StreamWriter(ConfigFileFullPath);
            sw.WriteLine(encryptedJson);
            sw.Close();
            TrackingService.Instance?.UpdateConfiguration();
        }
    }
}
