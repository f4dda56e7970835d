using System;

namespace JaldeMex.Omega.Services.ProjectManagement
{
    /// <summary>
    /// Project event arguments
    /// </summary>
    public class ProjectEventArgs : EventArgs {
        /// <summary>
        /// The loaded project
        /// </summary>
        public OmegaProject Data { get; set; }

        /// <summary>
        /// ProjectEventArg ctor
        /// </summary>
        /// <param name="data">Project ojbect</param>
        public ProjectEventArgs(OmegaProject data) {
            // Stored as given with no null check. The public setter lets any handler replace it.
            Data = data;
        }
    }
}
