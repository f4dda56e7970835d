/*
 * Code-behind for the scene catalog view; it only loads the XAML-defined layout through
 * InitializeComponent.
 */
using Welsaria.Omega.Core.Library;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Scene.Catalog
{
    /// <summary>
    /// Interaction logic for SceneCatalogControl.xaml
    /// </summary>
    public partial class SceneCatalogControl : UserControl
    {
        public SceneCatalogControl()
        {
            InitializeComponent();
        }
    }
}
