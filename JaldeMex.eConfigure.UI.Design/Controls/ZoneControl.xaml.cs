/*
 * Chooses a child control from the shape of the zone in DataContext: Rectangle gives a
 * ZoneRectControl, Polygon a ZonePolyControl, and anything else, including a non-zone context, no
 * content. renderedState records the kind shown, so the child is created again only when the kind
 * changes. After the control first gets focus, its bring-into-view requests are marked handled.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Design.Controls
{
	using Omega.UI.Design.Domains;

	public class ZoneControl : ContentControl
	{
		enum RenderedState
		{
			None,
			Rect,
			Poly
		}

		/// <summary>
		/// Starts as None, matching the initial empty Content.
		/// </summary>
		RenderedState renderedState;

		public ZoneControl()
		{
			this.DataContextChanged += this.OnDataContextChanged;
			this.GotFocus += this.ZoneControl_GotFocus;
		}

		private void ZoneControl_GotFocus(object sender, RoutedEventArgs e)
		{
			// From the first focus on, every bring-into-view request from this control is
			// suppressed.
			this.RequestBringIntoView += this.ZoneControl_RequestBringIntoView;
		}

		private void ZoneControl_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			// Prevents the control from wrecking the scroll position when it gets focus.
			e.Handled = true;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var zone = this.DataContext as ZoneViewModel;
			RenderedState newstate = RenderedState.None;

			if (zone != null)
			{
				if (zone.ShapeType == ZoneShapeType.Rectangle)
					newstate = RenderedState.Rect;
				else if (zone.ShapeType == ZoneShapeType.Polygon)
					newstate = RenderedState.Poly;
			}

			// When the shape kind is unchanged, the existing child is kept and goes on inheriting
			// this control's DataContext.
			if (newstate != renderedState)
			{
				switch (newstate)
				{
					case RenderedState.Rect: this.Content = new ZoneRectControl(); break;
					case RenderedState.Poly: this.Content = new ZonePolyControl(); break;
					default: this.Content = null; break;
				}

				this.renderedState = newstate;
			}
		}

	}
}
