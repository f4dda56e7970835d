using System.Windows;
using JaldeMex.Omega.UI.Design.OmegaProduct;

namespace JaldeMex.Omega.UI.Design.Controls
{
    public class ChannelClickedEventArgs : RoutedEventArgs
    {
        #region Public Properties
        /// <summary>
        /// Le Channel qui a été cliqué
        /// </summary>
        public ChannelViewModel Channel { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initialise l'event
        /// </summary>
        /// <param name="channel">Le Channel qui a ete clique</param>
        /// <param name="source">Fait reference au contrôle DiagramSheet qui a déclenche l'event</param>
        /// <param name="routedEvent">Cet event</param>
        internal ChannelClickedEventArgs(ChannelViewModel channel, object source, RoutedEvent routedEvent) 
            : base(routedEvent, source)
        {
            // Channel is set only here; the private setter keeps it fixed for the life of the
            // event.
            this.Channel = channel;
        }
        #endregion
    }
}
