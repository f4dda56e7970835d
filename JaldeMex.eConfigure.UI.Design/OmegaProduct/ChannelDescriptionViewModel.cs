/*
 * Wraps a ChannelViewModel to supply the name and grid cell of its channel description view. Every
 * value is read through ChannelAssociated on each access, so only the ChannelAssociated setter
 * raises a change notice, and ChannelName, Col and Row do not announce their own changes.
 */
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
    /// <summary>
    /// Object with all parameters of the channel description view
    /// </summary>
    public class ChannelDescriptionViewModel : NotifyPropertyChangedBase
    {

        /// <summary>
        /// The channel passed to the constructor; when it is null, the derived properties fall back
        /// to "" or 0.
        /// </summary>
        private ChannelViewModel channelAssociated;
        public ChannelViewModel ChannelAssociated
        {
            get { return channelAssociated; }
            set
            {
                if (value != channelAssociated)
                {
                    channelAssociated = value;
                    OnPropertyChanged("ChannelAssociated");
                }
            }
        }


        public string ChannelName
        {
            get
            {
                // Returns an empty string rather than null when there is no channel or no
                // function.
                if (ChannelAssociated == null || ChannelAssociated.Function == null)
                {
                    return "";
                }
                else
                {
                    return ChannelAssociated.Function.Name;
                }
            }
        }

        public int Col
        {
            get
            {
                // Channel coordinates are stored 1-based and turned 0-based here, so a stored
                // column 3 yields 2. A missing value yields 0, which is the same cell as a stored
                // 1.
                if (ChannelAssociated == null || ChannelAssociated.Function == null || !ChannelAssociated.Function.Channel.Col.HasValue)
                {
                    return 0;
                }
                return ChannelAssociated.Function.Channel.Col.Value - 1;
            }
        }

        public int Row
        {
            get
            {
                if (ChannelAssociated == null || ChannelAssociated.Function == null || !ChannelAssociated.Function.Channel.Row.HasValue)
                {
                    return 0;
                }
                return ChannelAssociated.Function.Channel.Row.Value - 1;
            }
        }

        public int RowSpan
        {
            get { return 1; }
        }

        public int ColSpan
        {
            get { return 1; }
        }

        /// <summary>
    	/// Constructeur
	    /// </summary>
        public ChannelDescriptionViewModel(ChannelViewModel channelParent)
        {
            this.ChannelAssociated = channelParent;
        }
    }
}
