using System;
using System.Configuration;
using System.IO;
using JaldeMex.Omega.Services.Standalone.NetworkInterfaces;
using Welsaria.Omega.Core.Configuration.Ets;

namespace JaldeMex.Omega.Services.Standalone.EtsManagement
{
    /// <summary>
    /// The ETS of the program: 001's launcher, started hidden in the background with the bus interface the user selected.
    /// The ETS program is the setting "EtsPath" (appSettings or environment), by default ETS5 in Program Files.
    /// </summary>
    public class EtsManager : EtsLauncher
    {
        private const string EtsPathSetting = "EtsPath";
        private const string AddInId = "Omega";
        private const int StartTimeout = 120;

        private static EtsManager instance;

        public static EtsManager Instance => instance ?? (instance = new EtsManager());

        private EtsManager()
            : base(ConfigurationManager.AppSettings[EtsPathSetting] ?? Environment.GetEnvironmentVariable(EtsPathSetting)
                   ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "ETS5", "ETS5.exe"),
                new[] { "ETS5" },
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KNX", "ETS5"),
                AddInId)
        {
        }

        public bool IsEtsRunning() => Process != null && !Process.HasExited;

        public void ShowETS() => Show();

        public void HideETS() => Hide();

        /// <summary>
        /// Starts ETS hidden, connected through the interface (restarted when the interface got a new address).
        /// </summary>
        /// <exception cref="EtsLaunchFailedException">ETS did not start</exception>
        public static void LaunchEtsBackgroundApplication(DisplayConnectionInterface connectionInterface, bool individualAddressChanged)
        {
            if (Instance.IsEtsRunning())
            {
                if (!individualAddressChanged)
                {
                    return;
                }
                Instance.Stop();
            }
            try
            {
                if (Instance.StartHidden(StartTimeout, AddInId, connectionInterface?.ToEtsBusInterface()))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                throw new EtsLaunchFailedException("ETS could not be started: " + e.Message);
            }
            throw new EtsLaunchFailedException("ETS did not start within " + StartTimeout + " s");
        }
    }
}
