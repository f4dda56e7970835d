using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    /// <summary>
    /// The Project, except OpenProject, contains the clear text metadata of the xml file.
    /// </summary>
    public class OmegaProject {
        /// <summary>
        /// The clear text Metadata of the project. Contains general information about the customer, project, type, etc...
        /// </summary>
        public ProjectMetadata ProjectMetadata { get; set; }

        /// <summary>
        /// The final serialized project.
        /// Emitting this for <see cref="Welsaria.Omega.Core.Actions.ProjectActions"/> makes noop actions not trigger accidental
        /// serializations.
        /// </summary>
        public Project Project { get; set; }

        /// <summary>
        /// The Installation found in the file
        /// </summary>
        public Installation Installation { get; set; }

        /// <summary>
        /// Full path to the loaded or last saved project
        /// </summary>
        public string ProjectPath { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="projectMetadata">Metadata of the project</param>
        /// <param name="project">Binary content of the project</param>
        /// <param name="installation">The Installation in omega</param>
        public OmegaProject(ProjectMetadata projectMetadata, Project project, Installation installation, string projectPath) {
            ProjectMetadata = projectMetadata;
            Project = project;
            Installation = installation;
            ProjectPath = projectPath;
            // The links' group addresses skip the project's unusable range
            installation.SetUnusableGroupAddresses(project.ProjectPreferences.UnusableGroupAddress.Start, project.ProjectPreferences.UnusableGroupAddress.Stop);
        }
    }
}
