/*
 * Wraps a channel view model as an advanced-parameters entry, ordered by the channel's function
 * and carrying a visibility flag for binding.
 */
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    public class ChannelAdvancedParams : ProductAdvancedParameters
    {
        ChannelViewModel channel;
        public ChannelViewModel Channel
        {
            get { return channel; }
            set { channel = value; OnPropertyChanged("Channel"); }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            // Notifies only on a real change, unlike the Channel setter, which notifies on every
            // assignment.
            set { if (isVisible != value) { isVisible = value; OnPropertyChanged("IsVisible"); } }
        }
        public ChannelAdvancedParams(ChannelViewModel channel, bool isVisible)
        {
            // The channel must not be null, because its Function.Channel.Order is read before
            // anything is stored.
            Order = channel.Function.Channel.Order;
            Channel = channel;
            IsVisible = isVisible;
        }
    }
}
