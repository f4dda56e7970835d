using System.Windows.Controls;

namespace JaldeMex.Omega.MainApplication.ApplicationMenu
{
    /// <summary>
    /// Application menu: projects, preferences and help (data context: <see cref="ApplicationMenuViewModel"/>)
    /// </summary>
    public partial class ApplicationMenu : UserControl
    {
        public ApplicationMenu()
        {
            InitializeComponent();
        }
    }
}
