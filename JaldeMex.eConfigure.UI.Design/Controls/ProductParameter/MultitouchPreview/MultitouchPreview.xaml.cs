/*
 * Shows the screens of the given product in a tab control and lets a horizontal mouse drag step
 * between them, wrapping at both ends. A press records the start point and attaches the move and
 * release handlers. A move selects at most one screen per drag, and a release clears the flag and
 * detaches both handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.eConfigure.Services;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
	public partial class MultitouchPreview : UserControl
	{
		/// <summary>
		/// A drag must travel this many units horizontally from the press point to count as a
		/// swipe.
		/// </summary>
		private const int swipeLength = 100;
		private Point mouseStartPoint;
		/// <summary>
		/// Set after the first screen change of a drag, so one drag changes at most one screen.
		/// </summary>
		bool currentlySwipping;

		public MultitouchPreview(ProductViewModel selectedProduct)
		{
			this.InitializeComponent();

			MultitouchPreviewViewModel multitouchViewModel = new MultitouchPreviewViewModel(selectedProduct);
			this.DataContext = multitouchViewModel;
		}

		private void SelectPreviousScreen()
		{
			if (!TabScreens.HasItems)
			{
				return;
			}
			// Wraps from the first tab to the last; with three tabs, index 0 becomes 2.
			if (TabScreens.SelectedIndex == 0)
			{
				TabScreens.SelectedIndex = TabScreens.Items.Count - 1;
			}
			else
			{
				TabScreens.SelectedIndex--;
			}
		}
		private void SelectNextScreen()
		{
			if (!TabScreens.HasItems)
			{
				return;
			}
			// Wraps from the last tab back to index 0.
			if (TabScreens.Items.Count - 1 == TabScreens.SelectedIndex)
			{
				TabScreens.SelectedIndex = 0;
			}
			else
			{
				TabScreens.SelectedIndex++;
			}
		}
		private void OnScreen_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.currentlySwipping = false;
			this.mouseStartPoint = e.GetPosition(this);
			this.MouseMove += ProductPreview_MouseMove;
			this.MouseUp += ProductPreview_MouseUp;
		}

		void ProductPreview_MouseMove(object sender, MouseEventArgs e)
		{
			if (!currentlySwipping)
			{
				var mousePoint = e.GetPosition(this);
				// Dragging right goes back. With a start X of 50, passing 150 selects the previous
				// screen, and passing -50 selects the next.
				if (mousePoint.X > mouseStartPoint.X + swipeLength)
				{
					SelectPreviousScreen();
					currentlySwipping = true;
				}
				if (mousePoint.X < mouseStartPoint.X - swipeLength)
				{

					SelectNextScreen();
					currentlySwipping = true;
				}
			}
			e.Handled = true;
		}

		private void ProductPreview_MouseUp(object sender, MouseButtonEventArgs e)
		{
			this.currentlySwipping = false;

			// Detaching here means moves are ignored until the next press attaches the handlers
			// again.
			this.MouseMove -= ProductPreview_MouseMove;
			this.MouseUp -= ProductPreview_MouseUp;
		}
	}
}
