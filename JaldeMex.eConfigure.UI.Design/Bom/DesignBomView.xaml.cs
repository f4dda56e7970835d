/*
 * Binds the bill-of-materials view to a view model built from the project and records whether its
 * window was closed through the button.
 */
using JaldeMex.Omega.Services.ProjectManagement;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Bom
{
	/// <summary>
	/// Interaction logic for DesignBomView.xaml
	/// </summary>
	public partial class DesignBomView : UserControl
	{
		public DesignBomView(OmegaProject project, bool fromTopology)
		{
			InitializeComponent();

			DesignBomViewModel nvm = new DesignBomViewModel(project, fromTopology);
			DataContext = nvm;

			BomReportFlagPlan = false;
		}

		public bool BomReportFlagPlan { get; set; }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Other ways of closing the window leave this false.
			BomReportFlagPlan = true;

			Window.GetWindow(this).Close();
		}
	}
}
