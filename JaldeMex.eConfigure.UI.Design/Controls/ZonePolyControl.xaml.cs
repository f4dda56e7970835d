/*
 * Shows a polygonal zone on a canvas at the current design zoom, with one square handle per corner
 * that can be dragged to move that corner. Zone points stay unzoomed, and RepositionComponents
 * multiplies them by the zoom to place the outline, name label and handles whenever the data
 * context, its Points or the zoom changes. Pressing a handle captures the mouse and shows a
 * preview polygon. Releasing it raises a bubbling ZoneResizedEvent carrying a new point list, and
 * the zone itself is left unchanged here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Domains;

namespace JaldeMex.Omega.UI.Design.Controls
{
	/// <summary>
	/// Control for manipulating polygonal zones. Each corner point of the zone has a handle; dragging a handle
	/// moves that corner of the zone.
	/// </summary>
	public partial class ZonePolyControl : ZoneInteractiveControl
	{
	    /// <summary>
	    /// Half of this size is subtracted so each handle is centred on its corner.
	    /// </summary>
	    private const double HandleSize = 10;

		public static readonly RoutedEvent ZoneResizedEvent = EventManager.RegisterRoutedEvent("ZoneResizedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ZonePolyControl));
		
		/// <summary>
		/// Maps each handle to the zone point it was built from; rebuilt on every reposition.
		/// </summary>
		private readonly Dictionary<Rectangle, Point> handles = new Dictionary<Rectangle, Point>();
		/// <summary>
		/// Null unless a drag is in progress; set on mouse down and cleared on mouse up.
		/// </summary>
		private Rectangle DragSource;
		/// <summary>
		/// Zoomed copy of the zone points shown during a drag; null outside one.
		/// </summary>
		private PointCollection PreviewPoints;

		public ZonePolyControl()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
			Loaded += OnLoaded;
		}
		
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			DesignView.GetDesignOptions(this).ZoomChanged += OnZoomChanged;
			// Positioning waits for Loaded because RepositionComponents returns early until
			// IsLoaded is true.
			RepositionComponents();
		}

		protected override UIElement ProvidePreviewElement()
		{
			var zoom = DesignView.GetDesignOptions(this).Zoom;
			PreviewPoints = new PointCollection(Zone.Points.Select(point => new Point(zoom * point.X, zoom * point.Y)));

			GesturePreview.Points = PreviewPoints;
			GesturePreview.Visibility = Visibility.Visible;

			return GesturePreview;
		}

		protected override void ClearPreviewElement()
		{
			GesturePreview.Visibility = Visibility.Collapsed;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing from the old context first keeps a replaced context's changes from
			// moving this control.
			var oldNotifier = e.OldValue as INotifyPropertyChanged;
			if (oldNotifier != null) oldNotifier.PropertyChanged -= OnDataContextPropertyChanged;
			RepositionComponents();
			var newNotifier = e.NewValue as INotifyPropertyChanged;
			if (newNotifier != null) newNotifier.PropertyChanged += OnDataContextPropertyChanged;
		}

		private void OnDataContextPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An empty property name means any property may have changed, so it is treated like a
			// Points change.
			if (e.PropertyName == "Points" || e.PropertyName == string.Empty) RepositionComponents();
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
			// The Any check matters because RepositionName reads Points[0] and would throw on an
			// empty zone.
			if (IsLoaded && Zone != null && Zone.Points.Any())
			{
				var zoom = DesignView.GetDesignOptions(this).Zoom;
				RepositionHandles(zoom);
				RepositionName(zoom);
				RepositionShape(zoom);
			}
		}

        private void RepositionHandles(double zoom)
        {
            // Handles are rebuilt rather than moved, so their count always matches the current
            // points.
            foreach (var curHandle in handles.Keys)
            {
                PART_Canvas.Children.Remove(curHandle);
            }
            handles.Clear();
            
            var handleTemplate = (ControlTemplate)FindResource("HandleTemplate");

			foreach (var point in Zone.Points)
			{
				var handle = (Rectangle)handleTemplate.LoadContent();
				
				// Example: zoom 2 and point (40, 20) give Left 75 and Top 35, centring the 10-unit
				// handle on (80, 40).
				handle.SetValue(Canvas.LeftProperty, zoom * point.X - HandleSize / 2);
				handle.SetValue(Canvas.TopProperty, zoom * point.Y - HandleSize / 2);
				handles.Add(handle, point);
				
				PART_Canvas.Children.Add(handle);
			}
		}

		private void RepositionName(double zoom)
		{
			Canvas.SetLeft(ZoneName, zoom * Zone.Points[0].X);
			Canvas.SetTop(ZoneName, zoom * Zone.Points[0].Y);
		}

		private void RepositionShape(double zoom)
		{
			PART_Shape.Points = new PointCollection(Zone.Points.Select(pt => new Point(zoom * pt.X, zoom * pt.Y)));
		}

		private void OnHandleClicked(object sender, MouseButtonEventArgs e)
		{
			DragSource = (Rectangle)sender;
			DragSource.CaptureMouse();
			DragSource.MouseMove += OnMouseMoveDuringDrag;
			DragSource.MouseLeftButtonUp += OnMouseUpAfterDrag;
			ProvidePreviewElement();
			e.Handled = true;
		}

		private void OnMouseMoveDuringDrag(object sender, MouseEventArgs e)
		{
			// Preview points are already zoomed, so the raw pointer position is stored without
			// dividing.
			var newposition = e.GetPosition(this);
			var oldposition = handles[DragSource];
			// The corner is found by value, so if two corners share coordinates IndexOf returns
			// the first.
			var index = Zone.Points.IndexOf(oldposition);
			PreviewPoints[index] = newposition;
			e.Handled = true;
		}

		private void OnMouseUpAfterDrag(object sender, MouseButtonEventArgs e)
		{
			ClearPreviewElement();
			PreviewPoints = null;
			
			var zoom = DesignView.GetDesignOptions(this).Zoom;
			// Back to zone units: at zoom 2, a release at (100, 60) becomes (50, 30).
			var newposition = new Point(e.GetPosition(this).X / zoom, e.GetPosition(this).Y / zoom);
			var oldposition = handles[DragSource];
			var index = Zone.Points.IndexOf(oldposition);
			// Only a copy is edited; listeners of ZoneResizedEvent receive the new list.
			var points = new List<Point>(Zone.Points);
			points[index] = newposition;

			// Detaching both handlers and releasing capture ends the drag, so later moves over the
			// handle do nothing.
			DragSource.MouseLeftButtonUp -= OnMouseUpAfterDrag;
			DragSource.MouseMove -= OnMouseMoveDuringDrag;
			DragSource.ReleaseMouseCapture();
			DragSource = null;
			
			RaiseEvent(new ZonePolyResizedEventArgs(Zone, points, this, ZoneResizedEvent));

			e.Handled = true;
		}

		private void PART_TextBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var validatingTextBox = (ValidatingTextBox) sender;
			// Focus passes to the inner PART_TextBox; if none is found the event stays unhandled.
			var textbox = (TextBox)validatingTextBox?.FindName("PART_TextBox");
			if (textbox == null) return;
			textbox.Focus();
			Keyboard.Focus(textbox);
			e.Handled = true;
		}
	}
	
	/// <summary>
	/// Carries the zone and its proposed corner list, with the dragged corner replaced, to
	/// ZoneResizedEvent handlers.
	/// </summary>
	public class ZonePolyResizedEventArgs : RoutedEventArgs
	{
		public ZoneViewModel Zone { get; private set; }
		public IList<Point> Points { get; private set; }

		internal ZonePolyResizedEventArgs(ZoneViewModel zone, IList<Point> points, object source, RoutedEvent routedEvent) : base(routedEvent, source)
		{
            this.Zone = zone;
            this.Points = points;
		}
	}
}
