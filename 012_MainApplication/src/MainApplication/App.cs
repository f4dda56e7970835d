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

            Window window = new Window { Title = "eConfigure", WindowStyle = WindowStyle.None };
            Current.MainWindow = window;
            window.Content = new MainWindow(window, false);
            window.Show();
        }
    }
}
