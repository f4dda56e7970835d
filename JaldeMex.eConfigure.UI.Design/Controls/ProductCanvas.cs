/*
 * Specializes the selectable canvas for products, creating one selectable, linkable ProductControl
 * per ProductViewModel. Every ProductChannelControl inside a product control raises a
 * link-invalidation event: AddedOrUpdated after each reposition, and Removed before the control is
 * taken off the canvas.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Design.Controls
{
    public class ProductCanvas : SelectableCanvas<ProductViewModel, ProductControl>
    {
        protected override ProductControl ProvideControlForItem(ProductViewModel item)
        {
            // A new control is built for each item; the base class records it and adds it to
            // Children only once the canvas is loaded.
            return new ProductControl { DataContext = item, IsSelectable = true, IsLinkable = true };
        }

        protected override void OnPositionUpdated(ProductViewModel item, ProductControl control)
        {
            // The base class calls this after every placement, including zoom changes and X or Y
            // edits, so each channel's links are refreshed.
            foreach (var channel in control.FindVisualChildren<ProductChannelControl>())
            {
                channel.RaiseEvent(new LinkInvalidationSuggestedEventArgs(LinkInvalidationCause.AddedOrUpdated, channel, LinkCanvas.LinkInvalidationSuggestedEvent));
            }
        }

        protected override void DisposeControl(ProductControl control)
        {
            // remove all the members of this control from the link canvas
            foreach (var channel in control.FindVisualChildren<ProductChannelControl>())
            {
                // The base class calls DisposeControl before Children.Remove, so the channels are
                // still in the visual tree while these events route.
                channel.RaiseEvent(new LinkInvalidationSuggestedEventArgs(LinkInvalidationCause.Removed, channel, LinkCanvas.LinkInvalidationSuggestedEvent));
            }
        }
    }
}
