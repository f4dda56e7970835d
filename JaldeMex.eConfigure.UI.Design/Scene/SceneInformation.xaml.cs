/*
 * Code-behind for the scene details dialog. Each constructor loads the XAML and attaches a
 * SceneInformationViewModel, either blank for a new scene or filled from an existing
 * SceneViewModel. It then queues keyboard focus onto the SceneName box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace JaldeMex.Omega.UI.Design.Scene
{
    /// <summary>
    /// Interaction logic for SceneInformation.xaml
    /// </summary>
    public partial class SceneInformation : UserControl
    {
        #region Constructor

        public SceneInformation()
        {
            InitializeComponent();

            DataContext = new SceneInformationViewModel();

            // Queued at Input priority, so it runs after the control is built and laid out. Focus
            // sets logical focus and Keyboard.Focus places the caret in the box.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(delegate ()
            {
                SceneName.Focus();
                Keyboard.Focus(SceneName);
            }));
        }

        public SceneInformation(SceneViewModel scene)
        {
            InitializeComponent();

            DataContext = new SceneInformationViewModel(scene);

            Dispatcher.BeginInvoke(DispatcherPriority.Input, new System.Action(delegate ()
            {
                SceneName.Focus();
                Keyboard.Focus(SceneName);
            }));
        }

        #endregion
    }
}
