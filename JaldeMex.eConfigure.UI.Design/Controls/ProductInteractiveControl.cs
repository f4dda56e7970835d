/*
 * Base class for product controls that turns mouse gestures on a named element, "PART_Product",
 * into three bubbling routed events: ProductMouseDown, ProductMouseUp and ProductMouseMove.
 * OnApplyTemplate finds the element and attaches only the press handler. A press then attaches the
 * release and move handlers, and the release detaches them again, so moves are reported only
 * between a press and its release. Each handler acts only while ProductControl's attached
 * IsSelectable value is true on this control, and then marks the mouse event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.Design.Controls
{
	/// <summary>
	/// A UserControl containing a product presentation that can respond to user gestures.
	/// </summary>
	[TemplatePart(Name = "PART_Product", Type = typeof(UIElement))]
	public class ProductInteractiveControl : UserControl
	{
		/// <summary>
		/// Bubbling lets ancestors of the control handle product presses by adding a handler for
		/// this event.
		/// </summary>
		public static readonly RoutedEvent ProductMouseDownEvent = EventManager.RegisterRoutedEvent("ProductMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductIconControl));

		public event RoutedEventHandler ProductMouseDown
		{
			add { AddHandler(ProductMouseDownEvent, value); }
			remove { RemoveHandler(ProductMouseDownEvent, value); }
		}

		public static readonly RoutedEvent ProductMouseUpEvent = EventManager.RegisterRoutedEvent("ProductMouseUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductIconControl));

		public event RoutedEventHandler ProductMouseUp
		{
			add { AddHandler(ProductMouseUpEvent, value); }
			remove { RemoveHandler(ProductMouseUpEvent, value); }
		}

		public static readonly RoutedEvent ProductMouseMoveEvent = EventManager.RegisterRoutedEvent("ProductMouseMove", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductIconControl));

		public event RoutedEventHandler ProductMouseMove
		{
			add { AddHandler(ProductMouseMoveEvent, value); }
			remove { RemoveHandler(ProductMouseMoveEvent, value); }
		}

		private UIElement product;

		private void OnProductMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (ProductControl.GetIsSelectable(this))
			{
				// Removing before adding keeps a single handler each if two presses arrive without
				// a release in between.
				product.MouseLeftButtonUp -= OnProductMouseUp;
				product.MouseMove -= OnProductMouseMove;
				product.MouseLeftButtonUp += OnProductMouseUp;
				product.MouseMove += OnProductMouseMove;
				RaiseEvent(new RoutedEventArgs(ProductMouseDownEvent, this));

				// Marking the press handled stops it from bubbling further as a plain mouse event.
				e.Handled = true;
			}
		}

		private void OnProductMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (ProductControl.GetIsSelectable(this))
			{
				product.MouseMove -= OnProductMouseMove;
				product.MouseLeftButtonUp -= OnProductMouseUp;
				RaiseEvent(new RoutedEventArgs(ProductMouseUpEvent, this));

				e.Handled = true;
			}
		}

		private void OnProductMouseMove(object sender, MouseEventArgs e)
		{
			// A move is reported only while the left button is held.
			if (ProductControl.GetIsSelectable(this) && e.LeftButton == MouseButtonState.Pressed)
			{
				RaiseEvent(new RoutedEventArgs(ProductMouseMoveEvent, this));

				e.Handled = true;
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Detaches from the element found by an earlier template pass so it stops raising
			// events for this control.
			if (product != null)
			{
				product.MouseLeftButtonDown -= OnProductMouseDown;
				product.MouseLeftButtonUp -= OnProductMouseUp;
				product.MouseMove -= OnProductMouseMove;
			}

			// FindName searches this control's namescope; if nothing has that name, product stays
			// null and no events are raised.
			product = (UIElement)FindName("PART_Product");

			if (product != null)
			{
				product.MouseLeftButtonDown += OnProductMouseDown;
			}
		}

	}
}
