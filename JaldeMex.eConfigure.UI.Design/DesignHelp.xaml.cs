using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design
{
    /// <summary>
    /// Interaction logic for DesignHelp.xaml: the help of the design tab
    /// </summary>
    public partial class DesignHelp : UserControl
    {
        public DesignHelp()
        {
            InitializeComponent();
        }
    }
}
