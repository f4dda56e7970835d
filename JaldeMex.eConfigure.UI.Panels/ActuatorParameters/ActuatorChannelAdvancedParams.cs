/*
 * Advanced-parameter entry for one actuator channel that copies its sort order from the channel's
 * function.
 */
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;

namespace JaldeMex.Omega.UI.Panels.ActuatorParameters
{
    public class ActuatorChannelAdvancedParams : ProductAdvancedParameters
    {
        #region Properties

        private ChannelContainer channel;
        public ChannelContainer Channel
        {
            get { return channel; }
            set { channel = value; OnPropertyChanged("Channel"); }
        }

        #endregion

        #region Constructors

        public ActuatorChannelAdvancedParams(ChannelContainer channel)
        {
            this.Channel = channel;
            // Needs a channel whose Function and Function.Channel are non-null; a channel with
            // order 4 gets Order 4.
            this.Order = channel.Function.Channel.Order;
        }

        #endregion
    }
}
