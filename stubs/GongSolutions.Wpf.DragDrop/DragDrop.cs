// Stand-in for GongSolutions.Wpf.DragDrop (gong-wpf-dragdrop), which is not served here: the attached properties
// that part 002's XAML sets on its ListViews. IsDragSource starts a WPF drag of the item under the mouse;
// IsDropTarget passes the drag over and the drop to the DropHandler (or to a DefaultDropHandler when none is set).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        private const string DataFormat = "GongSolutions.Wpf.DragDrop";
        private static readonly IDropTarget defaultDropHandler = new DefaultDropHandler();
        private static Point dragStart;
        private static object dragItem;

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);

        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);

        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget)target.GetValue(DropHandlerProperty);

        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= DragSourceMouseDown;
            element.PreviewMouseMove -= DragSourceMouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += DragSourceMouseDown;
                element.PreviewMouseMove += DragSourceMouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.PreviewDragEnter -= DropTargetDragOver;
            element.PreviewDragOver -= DropTargetDragOver;
            element.PreviewDrop -= DropTargetDrop;
            if ((bool)e.NewValue)
            {
                element.PreviewDragEnter += DropTargetDragOver;
                element.PreviewDragOver += DropTargetDragOver;
                element.PreviewDrop += DropTargetDrop;
            }
        }

        private static void DragSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            var itemsControl = (ItemsControl)sender;
            var container = ItemsControl.ContainerFromElement(itemsControl, e.OriginalSource as DependencyObject);
            dragStart = e.GetPosition(itemsControl);
            dragItem = container == null ? null : itemsControl.ItemContainerGenerator.ItemFromContainer(container);
        }

        private static void DragSourceMouseMove(object sender, MouseEventArgs e)
        {
            var itemsControl = (ItemsControl)sender;
            Vector moved = e.GetPosition(itemsControl) - dragStart;
            if (dragItem == null || e.LeftButton != MouseButtonState.Pressed
                || (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
            {
                return;
            }

            var dragInfo = new DragInfo(dragItem, itemsControl.ItemsSource ?? itemsControl.Items);
            dragItem = null;
            System.Windows.DragDrop.DoDragDrop(itemsControl, new DataObject(DataFormat, dragInfo), DragDropEffects.Move);
        }

        private static void DropTargetDragOver(object sender, DragEventArgs e)
        {
            var dropInfo = CreateDropInfo((ItemsControl)sender, e);
            (GetDropHandler((UIElement)sender) ?? defaultDropHandler).DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void DropTargetDrop(object sender, DragEventArgs e)
        {
            var dropInfo = CreateDropInfo((ItemsControl)sender, e);
            (GetDropHandler((UIElement)sender) ?? defaultDropHandler).Drop(dropInfo);
            e.Handled = true;
        }

        // The insert index is that of the item under the mouse, or the one after it when the mouse is on its lower half.
        private static DropInfo CreateDropInfo(ItemsControl itemsControl, DragEventArgs e)
        {
            int insertIndex = itemsControl.Items.Count;
            if (ItemsControl.ContainerFromElement(itemsControl, e.OriginalSource as DependencyObject) is FrameworkElement container)
            {
                insertIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
                if (e.GetPosition(container).Y > container.ActualHeight / 2)
                {
                    insertIndex++;
                }
            }

            return new DropInfo(e.Data.GetData(DataFormat) as IDragInfo, itemsControl, itemsControl.ItemsSource ?? itemsControl.Items, insertIndex);
        }
    }
}
