// Stand-in for the ETS 5 program (ETS is a host program this machine lacks): it opens an in-memory ETS project (named
// by the first argument). Started by EtsLauncher (its argument: the add-in id), as ETS does with the add-in that the
// workspace names, it hands the project to Omega's add-in, whose services then serve it until the process is stopped.
// Started as the user starts ETS (no argument), it shows its window and calls Omega's add-in start with the project and
// that window: the Expert edition.
using System.Threading;
using System.Windows;
using JaldeMex.Omega.MainApplication;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Configuration.Ets;

namespace Knx.Ets
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var project = new Project(args.Length > 0 ? args[0] : "Omega");
            if (args.Length == 0)
            {
                var ets = new Thread(() => ShowAddIn(project));
                ets.SetApartmentState(ApartmentState.STA);
                ets.Start();
                ets.Join();
                return;
            }
            using (var addIn = new EtsServiceHost())
            {
                addIn.Start(project);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>ETS's window, with Omega's add-in started in it, until ETS's window closes.</summary>
        private static void ShowAddIn(Project project)
        {
            var application = new Application();
            var window = new Window { Title = "ETS5 - " + project.Name };
            window.Show();
            EtsAddIn.Start(project, window);
            application.Run(window);
        }
    }
}
