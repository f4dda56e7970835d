using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Parameters
{
    /// <summary>
    /// This class defines the Basic Parameters for Channel
    /// </summary>
    public class ChannelBasicParams : ProductBasicParameters
    {
        /// <summary>
        ///  This property sets and gets the channel 
        /// </summary>
        private ChannelViewModel channel;
        public ChannelViewModel Channel
        {
            get
            {
                return channel;
            }
            set
            {
                channel = value;
                // This is raised on every assignment, even when the same channel is set again.
                OnPropertyChanged("Channel");
            }
        }
        /// <summary>
        /// This constructor initializes the Channel Basic Parameters
        /// </summary>
        /// <param name="channel">This variable takes the selected channel as input</param>
        public ChannelBasicParams(ChannelViewModel channel)
        {
            // Assigning through the property raises "Channel" changed. IsParamsEnabled stays at
            // its default false here, unlike in DeviceBasicParams.
            Channel = channel;
        }
    }
}
