/*
 * Draws a zone's rectangle, name label and eight resize handles on a canvas, scaled by the design
 * view's zoom, and turns a handle drag into a resize request. Layout is recomputed when the data
 * context changes, when one of its geometry properties changes or when the zoom changes, but only
 * once the control is loaded. Pressing a handle shows a preview rectangle, captures the mouse and
 * hooks move and release handlers on that handle. Moves resize only the preview. Release unhooks
 * the handlers and raises a bubbling routed event whose geometry is divided back by the zoom, so
 * the zone itself is left unchanged here.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Domains;

namespace JaldeMex.Omega.UI.Design.Controls
{
	/// <summary>
	/// Control for manipulating rectangular zones. Handles on the edges and corners of the zone resize it
	/// when dragged.
	/// </summary>
	public partial class ZoneRectControl : ZoneInteractiveControl
	{
        /// <summary>
        /// Canvas pixels, not scaled by zoom; every handle position subtracts half of it so the
        /// handle's centre sits on the edge.
        /// </summary>
        public const double HandleSize = 10;
		
		/// <summary>
		/// Bubbles, so an ancestor can apply the resize; its arguments are a
		/// ZoneRectResizedEventArgs in zone units.
		/// </summary>
		public static readonly RoutedEvent ZoneResizedEvent = EventManager.RegisterRoutedEvent("ZoneResizedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZoneRectControl));

		/// <summary>
		/// The handle under drag, null between drags; the size and position helpers compare against
		/// it to decide which edges follow the cursor.
		/// </summary>
		private Rectangle DragSource;

 		public ZoneRectControl()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
			// The data context can be set before loading, when RepositionComponents does nothing,
			// so OnLoaded lays out again.
			Loaded += OnLoaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			DesignView.GetDesignOptions(this).ZoomChanged += OnZoomChanged;
			RepositionComponents();
		}

		protected override UIElement ProvidePreviewElement()
		{
			var zoom = DesignView.GetDesignOptions(this).Zoom;
			
			// Example: zoom 2, zone X 10 and Width 50 give a preview at left 20 with width 100.
			GesturePreview.Width = zoom * Zone.Width;
			GesturePreview.Height = zoom * Zone.Height;
			GesturePreview.SetValue(Canvas.LeftProperty, zoom * Zone.X);
			GesturePreview.SetValue(Canvas.TopProperty, zoom * Zone.Y);
			GesturePreview.Visibility = Visibility.Visible;

			return GesturePreview;
		}

		protected override void ClearPreviewElement()
		{
			GesturePreview.Visibility = Visibility.Collapsed;
		}

	    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	    {
			var oldNotifier = e.OldValue as INotifyPropertyChanged;
			// Detaching from the old view model before attaching to the new one leaves only the
			// current zone driving layout.
			if (oldNotifier != null) oldNotifier.PropertyChanged -= OnDataContextPropertyChanged;
            RepositionComponents();
	        var newNotifier = e.NewValue as INotifyPropertyChanged;
			if (newNotifier != null) newNotifier.PropertyChanged += OnDataContextPropertyChanged;
	    }

        private void OnDataContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			// An empty property name is taken to mean every property changed.
			if (e.PropertyName == "X" || e.PropertyName == "Y" || e.PropertyName == "Width" || e.PropertyName == "Height" || e.PropertyName == string.Empty) RepositionComponents();
        }

		private void OnZoomChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			RepositionComponents();
		}

        private ZoneViewModel Zone
        {
            get { return DataContext as ZoneViewModel; }
        }

        private void RepositionComponents()
        {
            // Zone is null whenever the data context is not a ZoneViewModel, and the canvas has no
            // layout before loading.
            if (IsLoaded && Zone != null)
            {
                var zoom = DesignView.GetDesignOptions(this).Zoom;

                RepositionHandles(zoom);
                RepositionName(zoom);
                RepositionShape(zoom);
            }
        }

        private void RepositionHandles(double zoom)
        {
		    // Example: zoom 2, X 10, Y 20, Width 50, Height 30 give left 15, hCenter 65, right
		    // 115, top 35, vCenter 65, bottom 95, so the handle centres land at 20, 70, 120 across
		    // and 40, 70, 100 down.
		    double left = zoom * Zone.X - HandleSize / 2;
            double hCenter = zoom * Zone.X + (zoom * Zone.Width - HandleSize) / 2;
            double right = zoom * Zone.X + zoom * Zone.Width - HandleSize / 2;
            double top = zoom * Zone.Y - HandleSize / 2;
            double vCenter = zoom * Zone.Y + (zoom * Zone.Height - HandleSize) / 2;
            double bottom = zoom * Zone.Y + zoom * Zone.Height - HandleSize / 2;

            LeftHandle.SetValue(Canvas.LeftProperty, left);
            LeftHandle.SetValue(Canvas.TopProperty, vCenter);

            RightHandle.SetValue(Canvas.LeftProperty, right);
            RightHandle.SetValue(Canvas.TopProperty, vCenter);

            TopHandle.SetValue(Canvas.LeftProperty, hCenter);
            TopHandle.SetValue(Canvas.TopProperty, top);

            BottomHandle.SetValue(Canvas.LeftProperty, hCenter);
            BottomHandle.SetValue(Canvas.TopProperty, bottom);

	        TopLeftHandle.SetValue(Canvas.LeftProperty, left);
	        TopLeftHandle.SetValue(Canvas.TopProperty, top);

	        TopRightHandle.SetValue(Canvas.LeftProperty, right);
	        TopRightHandle.SetValue(Canvas.TopProperty, top);

            BottomLeftHandle.SetValue(Canvas.LeftProperty, left);
            BottomLeftHandle.SetValue(Canvas.TopProperty, bottom);

            BottomRightHandle.SetValue(Canvas.LeftProperty, right);
            BottomRightHandle.SetValue(Canvas.TopProperty, bottom);
	    }

        private void RepositionName(double zoom)
        {
            Canvas.SetLeft(ZoneName, zoom * Zone.X);
            Canvas.SetTop(ZoneName, zoom * Zone.Y);
        }

        private void RepositionShape(double zoom)
        {
            Canvas.SetLeft(PART_Shape, zoom * Zone.X);
            Canvas.SetTop(PART_Shape, zoom * Zone.Y);
            PART_Shape.Width = zoom * Zone.Width;
            PART_Shape.Height = zoom * Zone.Height;
        }

        private void OnHandleClicked(object sender, MouseButtonEventArgs e)
        {
			// Starts the preview at the current geometry; the returned element is not needed here.
			ProvidePreviewElement();
		    DragSource = (Rectangle)sender;
            // Capture keeps move and release events coming to this handle even when the cursor
            // leaves it.
            DragSource.CaptureMouse();
            DragSource.MouseMove += OnMouseMoveDuringDrag;
            DragSource.MouseLeftButtonUp += OnMouseUpAfterDrag;
            e.Handled = true;
        }

        private void OnMouseMoveDuringDrag(object sender, MouseEventArgs e)
        {
            double w, h;
	        GetGraphicalSizeAtDragCursor(e, out w, out h);
	        double x, y;
			GetGraphicalPositionAtDragCursor(e, out x, out y);
			
			// Only the preview follows the cursor, so the view model stays as it was until
			// release.
			GesturePreview.Width = w;
			GesturePreview.Height = h;
			GesturePreview.SetValue(Canvas.LeftProperty, x);
			GesturePreview.SetValue(Canvas.TopProperty, y);

            e.Handled = true;
        }

        private void OnMouseUpAfterDrag(object sender, MouseButtonEventArgs e)
        {
			ClearPreviewElement();
			
            // The zoom value that converts canvas pixels back to zone units below.
            var matrix = DesignView.GetDesignOptions(this).Zoom;
            
            double w, h;
            GetGraphicalSizeAtDragCursor(e, out w, out h);
			double x, y;
			GetGraphicalPositionAtDragCursor(e, out x, out y);
			
			// Detaching and releasing capture before raising the event leaves no drag state behind
			// for the handlers.
			DragSource.MouseLeftButtonUp -= OnMouseUpAfterDrag;
			DragSource.MouseMove -= OnMouseMoveDuringDrag;
			DragSource.ReleaseMouseCapture();
			DragSource = null;

			// Example: at zoom 2 a preview width of 120 is reported as Width 60.
			RaiseEvent(new ZoneRectResizedEventArgs(Zone, w / matrix, h / matrix, x / matrix, y / matrix, this, ZoneResizedEvent));
			
			e.Handled = true;
        }

        /// <summary>
        /// Left-side handles keep the right edge at zoom*(X+Width) fixed, and right-side handles
        /// keep the left edge fixed. Corner handles match one horizontal and one vertical test,
        /// while edge handles match only one. Example: zoom 2, X 10, Width 50 puts the right edge
        /// at 120. With the left handle and the cursor at 90 the width is 30, and at 130 it clamps
        /// to 0.
        /// </summary>
        private void GetGraphicalSizeAtDragCursor(MouseEventArgs e, out double width, out double height)
        {
            var zoomlevel = DesignView.GetDesignOptions(this).Zoom;
            width = zoomlevel * Zone.Width;
            height = zoomlevel * Zone.Height;

            if (DragSource == LeftHandle || DragSource == TopLeftHandle || DragSource == BottomLeftHandle)
                width = Math.Max(zoomlevel * (Zone.Width + Zone.X) - e.GetPosition(this).X, 0);
            if (DragSource == RightHandle || DragSource == TopRightHandle || DragSource == BottomRightHandle)
                width = Math.Max(e.GetPosition(this).X - zoomlevel * Zone.X, 0);
            if (DragSource == TopHandle || DragSource == TopLeftHandle || DragSource == TopRightHandle)
                height = Math.Max(zoomlevel * (Zone.Height + Zone.Y) - e.GetPosition(this).Y, 0);
            if (DragSource == BottomHandle || DragSource == BottomLeftHandle || DragSource == BottomRightHandle)
                height = Math.Max(e.GetPosition(this).Y - zoomlevel * Zone.Y, 0);
        }

        /// <summary>
        /// Only left and top handles move the origin. Min stops it at the opposite edge, matching
        /// the zero clamp on size. Example: the cursor at 130 gives x 120 with width 0.
        /// </summary>
        private void GetGraphicalPositionAtDragCursor(MouseEventArgs e, out double x, out double y)
		{
			var zoomlevel = DesignView.GetDesignOptions(this).Zoom;
			x = zoomlevel * Zone.X;
			y = zoomlevel * Zone.Y;
			
			if (DragSource == LeftHandle || DragSource == TopLeftHandle || DragSource == BottomLeftHandle)
				x = Math.Min(e.GetPosition(this).X, zoomlevel * (Zone.X + Zone.Width));
			if (DragSource == TopHandle || DragSource == TopLeftHandle || DragSource == TopRightHandle)
				y = Math.Min(e.GetPosition(this).Y, zoomlevel * (Zone.Y + Zone.Height));
		}

		/// <summary>
		/// Moves keyboard focus from the ValidatingTextBox to its inner PART_TextBox part. When no
		/// such part is found, the event is left unhandled.
		/// </summary>
		private void PART_TextBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var validatingTextBox = (ValidatingTextBox) sender;
			var textbox = (TextBox)validatingTextBox?.FindName("PART_TextBox");
			if (textbox == null) return;
			textbox.Focus();
			Keyboard.Focus(textbox);
			e.Handled = true;
		}
	}
	
	/// <summary>
	/// Carries a zone and a position, set only through the internal constructor.
	/// </summary>
	public class ZoneMovedEventArgs : RoutedEventArgs
	{
		public ZoneViewModel Zone { get; private set; }
		public double X { get; private set; }
		public double Y { get; private set; }

		internal ZoneMovedEventArgs(ZoneViewModel zone, double x, double y, object source, RoutedEvent routedEvent) : base(routedEvent, source)
		{
            this.Zone = zone;
            this.X = x;
            this.Y = y;
		}
	}

	/// <summary>
	/// Raised on handle release with width, height and origin already divided by the zoom, so the
	/// values are in the zone's own units.
	/// </summary>
	public class ZoneRectResizedEventArgs : RoutedEventArgs
	{
		public ZoneViewModel Zone { get; private set; }
		public double Width { get; private set; }
		public double Height { get; private set; }
		public double X { get; private set; }
		public double Y { get; private set; }

		internal ZoneRectResizedEventArgs(ZoneViewModel zone, double width, double height, double x, double y, object source, RoutedEvent routedEvent) : base(routedEvent, source)
		{
            this.Zone = zone;
            this.Width = width;
            this.Height = height;
            this.X = x;
            this.Y = y;
		}
	}
}
