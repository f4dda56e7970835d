using System;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Commissioning
{
    /// <summary>
    /// Interaction logic for DesignAndPanelStatusView.xaml: the status, and its details when expanded.
    /// </summary>
    public partial class DesignAndPanelStatusView : UserControl
    {
        public event EventHandler IsExpandedChanged;

        public bool IsExpanded => DesignAndPanelDetailsToggle.IsChecked == true;

        public DesignAndPanelStatusView()
        {
            InitializeComponent();
        }

        private void DesignAndPanelDetailsToggle_Changed(object sender, RoutedEventArgs e)
        {
            IsExpandedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
