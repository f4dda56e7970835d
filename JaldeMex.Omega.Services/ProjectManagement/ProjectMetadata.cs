using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    /// <summary>
    /// A class to store metadata that were used to be stored as an auxiliary .metadata file
    /// We store that as a single JSon string inside the Omega DB file
    /// </summary>
    public sealed class ProjectMetadata
    {
        /// <summary>
        /// Members marked JsonIgnore come from the file location or the session each time, and are
        /// never read from the stored JSON.
        /// </summary>
        [JsonIgnore] public string Path { get; private set; }
        [JsonProperty] public string Name { get; private set; }
        [JsonProperty] public Guid Id { get; private set; }
        [JsonProperty] public ProjectStatusEnum Status { get; private set; }
        [JsonProperty] public DateTime CreationDate { get; private set; }
        [JsonProperty] public DateTime LastWriteDate { get; private set; }
        /// <summary>
        /// In "dd/MM/yyyy" the '/' is replaced by the current culture's date separator. These
        /// display strings are written to JSON, but having no setter, they are not read back.
        /// </summary>
        [JsonProperty] public String DisplayCreationDate => CreationDate.ToString("dd/MM/yyyy");

        [JsonProperty] public String DisplayLastWriteDate => LastWriteDate.ToString("dd/MM/yyyy");

        [JsonProperty]
        public string Customer { get; private set; } // keep the compatibility with old version project created when customer was hardcoded in project

        [JsonProperty] public double Surface { get; private set; }
        [JsonProperty] public int NumberOfFloors { get; private set; }
        [JsonIgnore] public bool IsProjectOpened { get; set; }
        [JsonIgnore] public string ProjectImageSource { get; private set; }

        /// <summary>
        /// Is the project corrupted, if problems appear during import?
        /// </summary>
        [JsonProperty]
        public bool IsProjectCorrupted { get; set; }

        /// <summary>
        /// Is the project only for tests and will never be used in a real project => will be excluded from reporting
        /// </summary>
        [JsonProperty]
        public bool IsTestOnlyProject { get; set; }

        /// <summary>
        /// Is the project created or opened by expert mode?
        /// </summary>
        [JsonProperty]
        public bool IsCreatedByExpert { get; set; }

        /// <summary>
        /// Used by the deserializer
        /// </summary>
        [JsonConstructor]
        protected ProjectMetadata() { }
        [JsonIgnore]
        public bool IsNewProject { get; set; }

        //used for loading metadata before OpenProject was called 
        public ProjectMetadata(string path)
        {
            // Built from the file alone: Id stays Guid.Empty, Status keeps its default, and the
            // counts stay zero.
            Path = path;
            Name = System.IO.Path.GetFileNameWithoutExtension(path);
            CreationDate = File.GetCreationTime(path);
            LastWriteDate = File.GetLastWriteTime(path);
            GetThumbnailForProject(path);
        }

        //used before SaveProject is called 
        public ProjectMetadata(Project project, string path, bool isNew)
        {
            Path = path;
            Name = project.ProjectName;
            Id = project.Guid;
            Status = project.ProjectStatus;
            CreationDate = GetCreationDate(path);
            // The project may not be on disk yet, so this falls back to default(DateTime).
            LastWriteDate = File.Exists(path) ? File.GetLastWriteTime(path) : new DateTime();
            IsNewProject = isNew;
            Customer = project.CustomerName;
            Surface = project.Surface;
            NumberOfFloors = project.Floors;
            GetThumbnailForProject(path);
        }

        /// <summary>
        /// read jointly created .omd file to get project creation date
        /// </summary>
        private DateTime GetCreationDate(string projectPath)
        {
            // When no sidecar exists, the creation date is the time of this call.
            var presentDateTime = DateTime.Now;
            // ChangeExtension replaces the last extension and adds the dot, so "house.db" becomes
            // "house.omd".
            var metadataPath = System.IO.Path.ChangeExtension(projectPath, "omd");
            if (!File.Exists(metadataPath))
                return presentDateTime;
            // Malformed sidecar content throws here, and this method catches nothing.
            return JsonConvert.DeserializeObject<ProjectMetadata>(File.ReadAllText(metadataPath))
                .CreationDate;
        }

        /// <summary>
        /// Trying to load jpg thumbnail for the project.
        /// Assuming that the thumbnail has the same name as the project
        /// If screenshot does not exist, default image will be used
        /// </summary>
        /// <param name="path"></param>
        private void GetThumbnailForProject(string path)
        {
            string screenshotPath = System.IO.Path.ChangeExtension(path, "jpg");

            if (File.Exists(screenshotPath))
            {
                ProjectImageSource = screenshotPath;
            }
            else
            {
                // CodeBase is a URI string, so this directory keeps its scheme prefix instead of
                // being a plain file path.
                string executableDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
                string pictureUri = @"\Resources\unvailablePicture.jpg";
                ProjectImageSource = executableDir + pictureUri;
            }
        }

        /// <summary>
        /// This rebuilds stored metadata for a new path. IsNewProject and IsProjectOpened are not
        /// copied and stay false.
        /// </summary>
        public ProjectMetadata(ProjectMetadata projectMetadata, string path)
        {
            Path = path;
            Name = projectMetadata.Name;
            Id = projectMetadata.Id;
            Status = projectMetadata.Status;
            // default(DateTime) marks a date missing from the stored JSON. Both dates then fall
            // back to the file's last write time, including CreationDate.
            CreationDate = projectMetadata.CreationDate == default(DateTime) ? File.GetLastWriteTime(path) : projectMetadata.CreationDate;
            LastWriteDate = projectMetadata.LastWriteDate == default(DateTime) ? File.GetLastWriteTime(path) : projectMetadata.LastWriteDate;
            Customer = projectMetadata.Customer;
            Surface = projectMetadata.Surface;
            NumberOfFloors = projectMetadata.NumberOfFloors;
            IsProjectCorrupted = projectMetadata.IsProjectCorrupted;
            IsTestOnlyProject = projectMetadata.IsTestOnlyProject;
            IsCreatedByExpert = projectMetadata.IsCreatedByExpert;
            GetThumbnailForProject(path);
        }
    }
}
