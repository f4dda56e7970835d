using System;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    /// <summary>
    /// Exceptions thrown when a project has been deserialized but contains an invalid installation
    /// </summary>
    public class InvalidProjectException : Exception
    {
        /// <summary>
        /// Not possible to open the project. If exist setting project to null
        /// </summary>
        public ProjectMetadata ProjectMetadata { get; set; }

        /// <summary>
        /// Exceptions thrown when a project has been deserialized but contains an invalid installation
        /// </summary>
        public InvalidProjectException(string message, Exception inner, ProjectMetadata projectMetadata) 
            : base(message, inner) {
            // Kept as passed, without any check. The setter is public, so a handler may replace it
            // and later readers see the last value assigned.
            ProjectMetadata = projectMetadata;
        }
    }
}
