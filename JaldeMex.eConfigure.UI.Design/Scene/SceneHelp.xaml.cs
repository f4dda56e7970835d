/*
 * Code-behind for a help user control that only loads its XAML-defined content when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Scene
{
    /// <summary>
    /// Interaction logic for SceneHelp.xaml
    /// </summary>
    public partial class SceneHelp : UserControl
    {
        #region Constructor

        public SceneHelp()
        {
            InitializeComponent(); 
        }

        #endregion
    }
}
