/*
 * A user control with no logic of its own; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Controls
{
	public partial class ProductChannelDescriptionControl : UserControl
	{
		public ProductChannelDescriptionControl()
		{
			InitializeComponent();
		}
	}
}
