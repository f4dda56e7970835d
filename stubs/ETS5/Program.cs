// Stand-in for the ETS 5 program (ETS is a host program this machine lacks): started by EtsLauncher, it opens an
// in-memory ETS project (named by the first argument) and, as ETS does with the add-in that the workspace names, hands
// the project to Omega's add-in, whose services then serve it until the process is stopped.
using System.Threading;
using Knx.Ets.Sdk.Project;
using Welsaria.Omega.Core.Configuration.Ets;

namespace Knx.Ets
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var project = new Project(args.Length > 0 ? args[0] : "Omega");
            using (var addIn = new EtsServiceHost())
            {
                addIn.Start(project);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
