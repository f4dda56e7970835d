/*
 * Code-behind that builds a user control's markup and binds it to a view model made from an
 * installation and project type.
 */
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Services.ProjectManagement;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Panels.Controllers
{

    /// <summary>
    /// Interaction logic for ControllerView.xaml
    /// </summary>
    public partial class ControllerView : UserControl
    {
        public ControllerView(Installation installation,
                              ProjectTypeEnum projectType)
        {
            InitializeComponent();
            // Assigned after InitializeComponent so the markup's bindings resolve against this
            // model.
            DataContext = new ControllerViewModel(installation, projectType);
        }
    }
}
