using System;
using System.Windows;

namespace JaldeMex.Omega.MainApplication
{
    /// <summary>
    /// Start of the program (Lite edition): the shell window hosting the <see cref="MainWindow"/>
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Current.MainWindow = ShowShell(null, false);
        }

        /// <summary>
        /// Shows the <see cref="MainWindow"/> in a new shell window
        /// </summary>
        /// <param name="owner">window owning the shell window, or null</param>
        /// <param name="isIntegratorVersion">true if Integrator version</param>
        /// <returns>the shell window</returns>
        internal static Window ShowShell(Window owner, bool isIntegratorVersion)
        {
            Window window = new Window { Title = "eConfigure", WindowStyle = WindowStyle.None, Owner = owner };
            window.Content = new MainWindow(window, isIntegratorVersion);
            window.Show();
            return window;
        }
    }
}
