/*
 * Keeps a Canvas's children in step with a bound collection of view models. Each item that is a
 * TViewModel gets one control from the subclass, tracked in a dictionary. The control is centered
 * on the model's X and Y multiplied by the design zoom. Collection notifications add, remove or
 * rebuild controls, while X or Y edits, zoom changes, loading and child size changes reposition
 * them. Controls join Children lazily, only when positioning runs on a loaded canvas, and
 * subclasses react to placement and removal through OnPositionUpdated and DisposeControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
    /// <summary>
    /// Content written inside the element in XAML is assigned to Items, not to Children.
    /// </summary>
    [ContentProperty("Items")]
    public abstract class SelectableCanvas<TViewModel, TControl> : Canvas
        where TViewModel : SelectableItem
        where TControl : FrameworkElement
    {

        #region Dependency properties

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof(IEnumerable), typeof(SelectableCanvas<TViewModel, TControl>), new PropertyMetadata(null, OnItemsChanged));

        public IEnumerable Items
        {
            get { return (IEnumerable)this.GetValue(ItemsProperty); }
            set { this.SetValue(ItemsProperty, value); }
        }

        private static void OnItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The wait cursor is shown for the whole rebuild, and whatever override was active
            // before is restored afterwards.
            var previousCursor = System.Windows.Input.Mouse.OverrideCursor;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            var thisCanvas = (SelectableCanvas<TViewModel, TControl>)sender;
            var inccOld = e.OldValue as INotifyCollectionChanged;
            var inccNew = e.NewValue as INotifyCollectionChanged;

            // A collection that doesn't implement INotifyCollectionChanged is read once by
            // ResetChildren and not tracked after that.
            if (inccOld != null)
            {
                inccOld.CollectionChanged -= thisCanvas.OnItemsChanged;
            }
            if (inccNew != null)
            {
                inccNew.CollectionChanged += thisCanvas.OnItemsChanged;
            }

            // A full rebuild is used because the new collection may share nothing with the old
            // one.
            thisCanvas.ResetChildren();
            System.Windows.Input.Mouse.OverrideCursor = previousCursor;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move has no case, so reordering leaves controls as they are; placement depends only
            // on X and Y.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.AddChildrenForItems(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.RemoveChildrenForItems(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    this.RemoveChildrenForItems(e.OldItems);
                    this.AddChildrenForItems(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    this.ResetChildren();
                    break;
            }
        }

        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            var control = child as TControl;
            if (control != null)
            {
                var model = control.DataContext as TViewModel;
                if (model != null)
                {
                    // DesiredSize is used for centering here. For example, X=100, zoom 2 and
                    // desired width 40 give Left = 200 - 20 = 180.
                    Canvas.SetLeft(control, model.X * DesignView.GetDesignOptions(this).Zoom - control.DesiredSize.Width / 2);
                    Canvas.SetTop(control, model.Y * DesignView.GetDesignOptions(this).Zoom - control.DesiredSize.Height / 2);
                    this.OnPositionUpdated(model, control);
                }
            }
        }

        #endregion

        #region Children handling

        private void AddChildrenForItems(IList addedItems)
        {
            foreach (var newItem in addedItems)
            {
                this.AddItem(newItem);
            }
        }

        private void RemoveChildrenForItems(IList removedItems)
        {
            foreach (var removedItem in removedItems)
            {
                this.RemoveItem(removedItem);
            }
        }

        private void ResetChildren()
        {
            // The keys are copied because RemoveItem deletes from the dictionary, which can't
            // change while it is enumerated.
            var itemsCopy = new List<TViewModel>(this.itemsToChildren.Keys);
            foreach (var item in itemsCopy)
            {
                this.RemoveItem(item);
            }
            if (this.Items != null)
            {
                foreach (var item in this.Items)
                {
                    this.AddItem(item);
                }
            }
        }

        private void AddItem(object addedItem)
        {
            // Items that aren't TViewModel are skipped, and each item may be tracked only once,
            // since a duplicate makes Dictionary.Add throw.
            var item = addedItem as TViewModel;
            if (item != null)
            {
                var control = this.ProvideControlForItem(item);
                this.itemsToChildren.Add(item, control);
                item.PropertyChanged += this.OnItemPropertyChanged;
                // On a canvas that isn't loaded yet this does nothing; OnLoaded places the control
                // later.
                this.UpdatePositionRelativeToCanvas(item);
            }
        }

        private void RemoveItem(object removedItem)
        {
            var item = removedItem as TViewModel;
            if (item != null)
            {
                // The item must already be tracked; otherwise the indexer throws
                // KeyNotFoundException.
                var control = this.itemsToChildren[item];
                this.DisposeControl(control);
                this.Children.Remove(control);
                item.PropertyChanged -= this.OnItemPropertyChanged;
                this.itemsToChildren.Remove(item);
            }
        }

        #endregion

        /// <summary>
        /// Maps each tracked model to its control; a control can sit here before it has been added
        /// to Children.
        /// </summary>
        private readonly Dictionary<TViewModel, TControl> itemsToChildren = new Dictionary<TViewModel, TControl>();

        protected SelectableCanvas()
            : base()
        {
            // Placement waits for Loaded because UpdatePositionRelativeToCanvas does nothing until
            // IsLoaded is true.
            this.Loaded += this.OnLoaded;
        }

        // when the control is hooked up in a visual tree, make sure 
        // new children's positions are updated based on their viewmodels' positions.
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // From now on any zoom change repositions every tracked control.
            DesignView.GetDesignOptions(this).ZoomChanged += this.OnZoomChanged;
            foreach (var item in this.itemsToChildren.Keys)
            {
                this.UpdatePositionRelativeToCanvas(item);
            }
        }

        protected abstract TControl ProvideControlForItem(TViewModel item);

        private void OnZoomChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            foreach (var item in this.itemsToChildren.Keys)
            {
                this.UpdatePositionRelativeToCanvas(item);
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name means all properties may have changed, so it also triggers
            // repositioning.
            if (e.PropertyName == "X" || e.PropertyName == "Y" || e.PropertyName == string.Empty)
            {
                this.UpdatePositionRelativeToCanvas((TViewModel)sender);
            }
        }

        private void UpdatePositionRelativeToCanvas(TViewModel item)
        {
            var control = this.itemsToChildren[item];
            if (this.IsLoaded)
            {
                // control gets added to the canvas's children only at the time of this notification
                if (!this.Children.Contains(control))
                {
                    this.Children.Add(control);
                    // UpdateLayout forces measure and arrange so ActualWidth and ActualHeight hold
                    // real sizes for centering.
                    control.UpdateLayout();
                }

                // A control that hasn't been laid out is first centered with zero offsets and then
                // placed again once layout gives its size. For example, with X=50, zoom 1 and a
                // width that goes from 0 to 30, Left is set to 50 and then to 35.
                var initialPositionUpdate = control.ActualWidth.Equals(0) && control.ActualHeight.Equals(0);
                Canvas.SetLeft(control, item.X * DesignView.GetDesignOptions(this).Zoom - control.ActualWidth / 2);
                Canvas.SetTop(control, item.Y * DesignView.GetDesignOptions(this).Zoom - control.ActualHeight / 2);
                control.UpdateLayout();

                if (initialPositionUpdate)
                {
                    Canvas.SetLeft(control, item.X * DesignView.GetDesignOptions(this).Zoom - control.ActualWidth / 2);
                    Canvas.SetTop(control, item.Y * DesignView.GetDesignOptions(this).Zoom - control.ActualHeight / 2);
                }
                // Subclasses are notified only on a loaded canvas, after the final placement.
                this.OnPositionUpdated(item, control);
            }
        }

        protected virtual void DisposeControl(TControl control)
        {
            // subclasses can dispose the control if appropriate
        }

        protected virtual void OnPositionUpdated(TViewModel item, TControl control)
        {
            // subclasses can for example hook up to this notification to tell links to update themselves
        }
    }
}
