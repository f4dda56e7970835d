/*
 * Lets a zone be clicked, dragged and renamed inside a design view. OnApplyTemplate wires the
 * named parts to handlers. A left press on the shape, when drawing and scene mode are both off,
 * raises ZoneClicked and starts a drag. Once the pointer passes a zoom-weighted threshold, a
 * derived control supplies a preview that follows the pointer, and release raises ZoneMovedEvent
 * with the offset divided by zoom. The pen button or a double click turns on editing, and Return
 * commits the name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Design.Controls
{
	/// <summary>
	/// A UserControl containing a zone presentation that can respond to user gestures.
	/// </summary>
	[TemplatePart(Name = "PART_Shape", Type = typeof(UIElement))]
	[TemplatePart(Name = "PART_TextBox", Type = typeof(UIElement))]
	[TemplatePart(Name = "PART_TextBlock", Type = typeof(UIElement))]
	[TemplatePart(Name = "PART_PenButton", Type = typeof(Button))]
	public class ZoneInteractiveControl : UserControl
	{
		/// <summary>
		/// Bubbles up from the control, so containers can listen for zone selection without holding
		/// each zone.
		/// </summary>
		public static readonly RoutedEvent ZoneClickedEvent = EventManager.RegisterRoutedEvent("ZoneClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoneInteractiveControl));

		public event RoutedEventHandler ZoneClicked
		{
			add { AddHandler(ZoneClickedEvent, value); }
			remove { RemoveHandler(ZoneClickedEvent, value); }
		}

		/// <summary>
		/// Raised once per drag, on release after the threshold was passed.
		/// </summary>
		public static readonly RoutedEvent ZoneMovedEvent = EventManager.RegisterRoutedEvent("ZoneMovedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoneInteractiveControl));

		/// <summary>
		/// Raised on every mouse move during a drag gesture, including moves still under the
		/// threshold.
		/// </summary>
		public static readonly RoutedEvent ZoneMoveEvent = EventManager.RegisterRoutedEvent("ZoneMoveEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoneInteractiveControl));

		private UIElement shape;
		private UIElement textBox;
		private UIElement textBlock;
		private Button penButton;

		private double xAtStartOfMoveGesture;
		private double yAtStartOfMoveGesture;
		private UIElement preview;
		private TranslateTransform previewTranslateTransform;
		/// <summary>
		/// False until the drag passes the threshold; the preview and its transform exist only
		/// while this is true.
		/// </summary>
		private bool moveThresholdCleared;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Handlers come off the old parts first so that reapplying a template does not leave
			// duplicate subscriptions.
			if (this.shape != null)
			{
				this.shape.MouseLeftButtonDown -= this.OnShapeClicked;
			}
			if (this.textBox != null)
			{
				this.textBox.KeyDown -= this.OnTextBoxKeyDown;
			}
			if(this.penButton != null)
			{
				this.penButton.Click -= this.OnPenClicked;
			}
			if(this.textBlock != null)
			{
				this.textBlock.MouseLeftButtonDown -= this.OnTextBlockClicked;
			}

			// A missing part stays null and is simply not wired.
			this.shape = (UIElement)this.FindName("PART_Shape");
			this.textBox = (UIElement)this.FindName("PART_TextBox");
			this.textBlock = (UIElement)this.FindName("PART_TextBlock");
			this.penButton = (Button)this.FindName("PART_PenButton");

			if (this.shape != null)
			{
				this.shape.MouseLeftButtonDown += this.OnShapeClicked;
			}
			if (this.textBox != null)
			{
				this.textBox.KeyDown += this.OnTextBoxKeyDown;
			}
			if(this.penButton != null)
			{
				this.penButton.Click += this.OnPenClicked;
			}
			if(this.textBlock != null)
			{
				this.textBlock.MouseLeftButtonDown += this.OnTextBlockClicked;
			}
		}

		private void OnShapeClicked(object sender, MouseButtonEventArgs e)
		{
			var options = DesignView.GetDesignOptions(this);
			// While drawing or in scene mode the press is ignored and left unhandled for other
			// listeners.
			if (!options.CanDraw && !options.SceneMode)
			{
				this.RaiseEvent(new ZoneClickedEventArgs((Domains.ZoneViewModel)this.DataContext, this, ZoneClickedEvent));

				this.InitializeMoveGesture(e);

				e.Handled = true;
			}
		}

		/// <summary>
		/// Called only once a drag passes the threshold, so the base control handles plain clicks
		/// but needs an override to drag.
		/// </summary>
		protected virtual UIElement ProvidePreviewElement()
		{
			throw new NotSupportedException("A derived control must provide the preview element.");
		}

		protected virtual void ClearPreviewElement()
		{
			throw new NotSupportedException("A derived control must clear the preview element.");
		}

		private void InitializeMoveGesture(MouseButtonEventArgs e)
		{
			// Capture keeps move and release events coming to the shape even after the pointer
			// leaves it.
			this.shape.CaptureMouse();
			this.xAtStartOfMoveGesture = e.GetPosition(this).X;
			this.yAtStartOfMoveGesture = e.GetPosition(this).Y;

			this.moveThresholdCleared = false;

			this.shape.MouseMove += this.OnMouseMoveDuringDrag;
			this.shape.MouseLeftButtonUp += this.OnMouseUpAfterDrag;
		}

		private void OnMouseMoveDuringDrag(object sender, MouseEventArgs e)
		{
			var pos = e.GetPosition(this);
			double dx = pos.X - this.xAtStartOfMoveGesture;
			double dy = pos.Y - this.yAtStartOfMoveGesture;

			// Squared distance times zoom must exceed 25: a move of 3 by 4 gives 25, which passes
			// at zoom 2 (50) but not at zoom 1.
			if (!this.moveThresholdCleared && (dx * dx + dy * dy) * DesignView.GetDesignOptions(this).Zoom > 5 * 5)
			{
				this.moveThresholdCleared = true;

				this.preview = this.ProvidePreviewElement();
				this.previewTranslateTransform = new TranslateTransform();
				this.preview.RenderTransform = this.previewTranslateTransform;
			}

			if (this.moveThresholdCleared)
			{
				// The preview follows the raw pointer delta, not divided by zoom.
				this.previewTranslateTransform.X = dx;
				this.previewTranslateTransform.Y = dy;
			}

			this.RaiseEvent(new ZoneMoveEventArgs(this, ZoneMoveEvent));

			e.Handled = true;
		}

		private void OnMouseUpAfterDrag(object sender, MouseButtonEventArgs e)
		{
			double zoom = DesignView.GetDesignOptions(this).Zoom;

			if (this.moveThresholdCleared)
			{
				this.moveThresholdCleared = false;

				this.ClearPreviewElement();
				this.preview.RenderTransform = null;
				this.previewTranslateTransform = null;
				this.preview = null;

				// Offsets are divided by zoom: a 40-pixel move at zoom 2 reports 20.
				this.RaiseEvent(
					new ZoneMovedEventArgs(
						this.DataContext as Domains.ZoneViewModel,
						(e.GetPosition(this).X - this.xAtStartOfMoveGesture) / zoom,
						(e.GetPosition(this).Y - this.yAtStartOfMoveGesture) / zoom,
						this,
						ZoneMovedEvent));
			}

			// Runs on every release, dragged or not, so a plain click also drops capture and
			// detaches the drag handlers.
			this.shape.MouseLeftButtonUp -= this.OnMouseUpAfterDrag;
			this.shape.MouseMove -= this.OnMouseMoveDuringDrag;
			this.shape.ReleaseMouseCapture();

			e.Handled = true;
		}

		private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Other keys pass through unhandled; Return commits the typed text only if the
				// command allows it, and is marked handled either way.
				var text = ((TextBox)e.OriginalSource).Text;
				if(((Domains.ZoneViewModel)this.DataContext).NameChangedCommand.CanExecute(text))
				{
					((Domains.ZoneViewModel)this.DataContext).NameChangedCommand.Execute(text);
				}
				e.Handled = true;
			}
		}

		private void OnPenClicked(object sender, RoutedEventArgs e)
		{
			((Domains.ZoneViewModel)this.DataContext).CanEdit = true;
			// The part is fetched again before focusing; if none is found nothing gets focus.
			this.textBox = (Omega.Common.Controls.ValidatingTextBox)this.FindName("PART_TextBox");
			this.textBox?.Focus();

			e.Handled = true;
		}

		private void OnTextBlockClicked(object sender, MouseButtonEventArgs e)
		{
			// Single clicks stay unhandled; only a double click enters editing.
			if (e.ClickCount == 2)
			{
				((Domains.ZoneViewModel)this.DataContext).CanEdit = true;
				this.textBox = (Omega.Common.Controls.ValidatingTextBox)this.FindName("PART_TextBox");
				this.textBox?.Focus();

				e.Handled = true;
			}
		}
	}
}
