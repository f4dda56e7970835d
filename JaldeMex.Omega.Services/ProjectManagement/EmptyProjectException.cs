using System;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    /// <summary>
    /// Exceptions thrown when a project has been deserialized but does not contain any devices
    /// </summary>
    public class EmptyProjectException : Exception{
        /// <summary>
        /// Not possible to open the project. If exist setting project to null
        /// </summary>
        public ProjectMetadata ProjectMetadata { get; set; }

        /// <summary>
        /// Exceptions thrown when a project has been deserialized but does not contain any devices
        /// </summary>
        public EmptyProjectException(string message, Exception inner, ProjectMetadata projectMetadata) 
            : base(message, inner) {
            // Kept as passed, without any check, so a handler catching this exception can read the
            // metadata of the project that held no devices.
            ProjectMetadata = projectMetadata;
        }
    }
}
