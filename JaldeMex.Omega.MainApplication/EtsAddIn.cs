using System.Windows;
using JaldeMex.Omega.KNX;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Configuration.Ets;

namespace JaldeMex.Omega.MainApplication
{
    /// <summary>
    /// Start of the program in ETS (Expert edition): ETS calls it with the project it has open and its window
    /// </summary>
    public static class EtsAddIn
    {
        /// <summary>
        /// Opens ETS's project and shows the <see cref="MainWindow"/> in a shell window owned by ETS's window
        /// </summary>
        /// <param name="project">the ETS project</param>
        /// <param name="etsWindow">ETS's window</param>
        public static void Start(Project project, Window etsWindow)
        {
            OpenProject(project);
            App.ShowShell(etsWindow, true);
        }

        /// <summary>
        /// Hands ETS's project to the ETS services (in-process) and to the ETS project access
        /// </summary>
        /// <param name="project">the ETS project</param>
        public static void OpenProject(Project project)
        {
            EtsServiceFactory.SetEtsProject(project);
            EtsProjectStaticClass.EtsProject = project;
        }
    }
}
