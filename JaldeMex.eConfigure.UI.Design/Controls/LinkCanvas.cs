/*
 * Draws line controls that join link nodes to channel controls on a canvas and keeps them in step
 * with both sides. ProvideControlForItem builds each node's control. It also creates a line for
 * every member channel whose control is already registered, and it subscribes to the node's
 * Members collection so that member changes add or remove lines. UpdateLinksToChannel registers
 * channel controls, fills in missing lines and moves line ends to the channel centre. Node moves
 * reach UpdateLinksToNode through OnPositionUpdated. A nested dictionary keyed by node and channel
 * keeps line controls and canvas children in step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using System.Collections.Specialized;
using NLog;
using System.Windows.Data;

namespace JaldeMex.Omega.UI.Design.Controls
{
    public class LinkCanvas : SelectableCanvas<LinkViewModel, UserControl>
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// A bubbling routed event registered with ProductChannelControl as its owner type, not
        /// LinkCanvas.
        /// </summary>
        public static readonly RoutedEvent LinkInvalidationSuggestedEvent = EventManager.RegisterRoutedEvent("LinkInvalidationSuggested",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProductChannelControl));

        /// <summary>
        /// Holds dictionaries for quick access of link controls from Node and Channel view models.
        /// </summary>
        private class LinkControlDictionary
        {
            /// <summary>
            /// The key is a (node, channel) pair, and Tuple equality compares its components, so
            /// there is at most one line per pair.
            /// </summary>
            private readonly Dictionary<System.Tuple<LinkViewModel, ChannelViewModel>, LinkControl> dict =
                new Dictionary<System.Tuple<LinkViewModel, ChannelViewModel>, LinkControl>();

            private readonly LinkCanvas canvas;

            public LinkControlDictionary(LinkCanvas canvas)
            {
                this.canvas = canvas;
            }

            /// <summary>
            /// The dictionary insert runs first, so a duplicate pair throws before the control
            /// joins Children. The error is logged and then rethrown to the caller.
            /// </summary>
            public void Add(LinkViewModel node, ChannelViewModel channel, LinkControl control)
            {
                try
                {
                    dict.Add(System.Tuple.Create(node, channel), control);
                    canvas.Children.Add(control);
                }
                catch (System.Exception e)
                {
                    logger.Error(e, "duplicate in links: {0}", e);
                    throw;
                }
            }

            /// <summary>
            /// Removing a pair that has no line does nothing.
            /// </summary>
            public void Remove(LinkViewModel node, ChannelViewModel channel)
            {
                LinkControl control;
                if (dict.TryGetValue(System.Tuple.Create(node, channel), out control))
                {
                    canvas.Children.Remove(control);
                    dict.Remove(System.Tuple.Create(node, channel));
                }
            }

            /// <summary>
            /// GetAllLinksFromNode returns a fresh list, so removing entries inside the loop does
            /// not disturb the enumeration. Each key is rebuilt from the Channel that MakeNewLink
            /// stored on the control.
            /// </summary>
            public void Remove(LinkViewModel node)
            {
                foreach (var l in GetAllLinksFromNode(node))
                {
                    dict.Remove(System.Tuple.Create(node, l.Channel));
                    canvas.Children.Remove(l);
                }
            }

            /// <summary>
            /// Each key is rebuilt from the control's DataContext, which MakeNewLink sets to the
            /// node view model.
            /// </summary>
            public void Remove(ChannelViewModel channel)
            {
                foreach (var l in GetAllLinksToChannel(channel))
                {
                    dict.Remove(System.Tuple.Create((LinkViewModel)l.DataContext, channel));
                    canvas.Children.Remove(l);
                }
            }

            public bool Contains(LinkViewModel node, ChannelViewModel channel)
            {
                return dict.ContainsKey(System.Tuple.Create(node, channel));
            }

            /// <summary>
            /// Throws KeyNotFoundException when the pair has no line, so callers should check
            /// Contains first.
            /// </summary>
            public LinkControl Get(LinkViewModel node, ChannelViewModel channel)
            {
                return dict[System.Tuple.Create(node, channel)];
            }

            /// <summary>
            /// Scans every key in a linear pass, so the cost grows with the total number of lines
            /// on the canvas.
            /// </summary>
            public IList<LinkControl> GetAllLinksFromNode(LinkViewModel node)
            {
                var result = new List<LinkControl>();
                foreach (var pair in dict.Keys)
                {
                    if (pair.Item1 == node)
                    {
                        result.Add(dict[pair]);
                    }
                }
                return result;
            }

            public IList<LinkControl> GetAllLinksToChannel(ChannelViewModel channel)
            {
                var result = new List<LinkControl>();
                foreach (var pair in dict.Keys)
                {
                    if (pair.Item2 == channel)
                    {
                        result.Add(dict[pair]);
                    }
                }
                return result;
            }

        }

        private readonly LinkControlDictionary allLinks;
        /// <summary>
        /// Only channels recorded here get lines from CreateControlForNewLink; entries are added
        /// and removed by UpdateLinksToChannel.
        /// </summary>
        private readonly Dictionary<ChannelViewModel, ProductChannelControl> knownChannels = new Dictionary<ChannelViewModel, ProductChannelControl>();
        /// <summary>
        /// Each handler is kept so the same delegate instance can be unsubscribed later; the lambda
        /// captures its node.
        /// </summary>
        private readonly Dictionary<LinkViewModel, NotifyCollectionChangedEventHandler> membersChangedHandlers = new Dictionary<LinkViewModel, NotifyCollectionChangedEventHandler>();

        public LinkCanvas()
            : base()
        {
            this.allLinks = new LinkControlDictionary(this);
        }

        protected override void OnPositionUpdated(LinkViewModel item, UserControl control)
        {
            this.UpdateLinksToNode(control);
        }

        protected override UserControl ProvideControlForItem(LinkViewModel item)
        {
            UserControl control;
            // Product-domain links get a multifloor node control; all other domains get the plain
            // node control.
            if (item.CoreLink.Domain.DomainType == Welsaria.Omega.Core.Model.DomainType.Product)
            {
                control = new MultifloorLinkNodeControl { DataContext = item };
            }
            else
            {
                control = new LinkNodeControl { DataContext = item };
            }
            // Z-index 1 places the node above the line controls, which are added without a
            // Z-index.
            Panel.SetZIndex(control, 1);
            // Channels that are not yet registered are skipped here; UpdateLinksToChannel creates
            // their lines once the channel reports in.
            foreach (var channel in item.Members)
            {
                this.CreateControlForNewLink(item, channel, DesignView.GetDesignOptions(this).Zoom);
            }
            this.AttachMembersChangedHandler(item);
            return control;
        }

        private void AttachMembersChangedHandler(LinkViewModel node)
        {
            var handler = new NotifyCollectionChangedEventHandler((s, e) => this.OnLinkMembersChanged(node, e));
            this.membersChangedHandlers[node] = handler;
            node.Members.CollectionChanged += handler;
        }

        private void DetachMembersChangedHandler(LinkViewModel node)
        {
            // Throws KeyNotFoundException unless AttachMembersChangedHandler ran for this node.
            node.Members.CollectionChanged -= this.membersChangedHandlers[node];
            this.membersChangedHandlers.Remove(node);
        }

        private void OnLinkMembersChanged(LinkViewModel linkVM, NotifyCollectionChangedEventArgs changes)
        {
            // Added channels are handled before removed ones, so a Replace action creates the new
            // line and then drops the old one. A Reset action carries neither list and changes no
            // lines.
            var zoom = DesignView.GetDesignOptions(this).Zoom;
            if (changes.NewItems != null)
            {
                foreach (ChannelViewModel channel in changes.NewItems)
                {
                    this.CreateControlForNewLink(linkVM, channel, zoom);
                }
            }
            if (changes.OldItems != null)
            {
                foreach (ChannelViewModel channel in changes.OldItems)
                {
                    this.allLinks.Remove(linkVM, channel);
                }
            }
        }

        /// <summary>
        /// The line end is the centre of the channel control mapped into canvas coordinates. For
        /// example, a 40×20 channel gives the local point (20,10) before the transform. Unknown
        /// channels get no line.
        /// </summary>
        private void CreateControlForNewLink(LinkViewModel linkVM, ChannelViewModel channelVM, double zoom)
        {
            if (this.knownChannels.ContainsKey(channelVM))
            {
                var channel = this.knownChannels[channelVM];
                var position =
                    channel.TransformToVisual(this)
                    .Transform(new Point(channel.ActualWidth / 2, channel.ActualHeight / 2));
                this.allLinks.Add(linkVM, channelVM, this.MakeNewLink(linkVM, channelVM, zoom, position.X, position.Y));
            }
        }

        protected override void DisposeControl(UserControl control)
        {
            // take care of membership in nested dictionaries
            this.allLinks.Remove((LinkViewModel)control.DataContext);
            // The control's DataContext must still be the LinkViewModel that the handler was
            // recorded under.
            this.DetachMembersChangedHandler((LinkViewModel)control.DataContext);
        }


        public void UpdateLinksToChannel(LinkInvalidationSuggestedEventArgs args)
        {
            // A removal is handled even when the canvas is not loaded. It drops every line to the
            // channel and forgets the channel control.
            if (args.Cause == LinkInvalidationCause.Removed)
            {
                var channelVM = (ChannelViewModel)args.Channel.DataContext;
                this.allLinks.Remove(channelVM);
                this.knownChannels.Remove(channelVM);
                return;
            }

            // When the canvas is not loaded, a non-removal notice is ignored, and the channel is
            // not registered.
            if (this.IsLoaded)
            {
                var channelVM = (ChannelViewModel)args.Channel.DataContext;
                this.knownChannels[channelVM] = args.Channel;

                var zoom = DesignView.GetDesignOptions(this).Zoom;
                if (this.Items != null)
                {
                    foreach (LinkViewModel linkVM in this.Items)
                    {
                        if (linkVM.Members.Contains(channelVM) && !this.allLinks.Contains(linkVM, channelVM))
                        {
                            // The (0,0) channel end is a placeholder; the loop below sets the real
                            // position on every line to this channel, including the new ones.
                            this.allLinks.Add(linkVM, channelVM, this.MakeNewLink(linkVM, channelVM, zoom, 0, 0));
                        }
                    }
                }
                foreach (var link in this.allLinks.GetAllLinksToChannel(channelVM))
                {
                    // The same centre point is recomputed for each line; it depends only on the
                    // channel control.
                    var position =
                        args.Channel.TransformToVisual(this)
                        .Transform(new Point(args.Channel.ActualWidth / 2, args.Channel.ActualHeight / 2));
                    link.ChannelX = position.X;
                    link.ChannelY = position.Y;
                }
            }
        }

        private void UpdateLinksToNode(UserControl node)
        {
            var linkVM = (LinkViewModel)node.DataContext;
            var zoom = DesignView.GetDesignOptions(this).Zoom;
            foreach (var link in this.allLinks.GetAllLinksFromNode(linkVM))
            {
                // The node end is the view-model position scaled by zoom; for example, X = 100 at
                // zoom 1.5 gives NodeX = 150.
                link.NodeX = linkVM.X * zoom;
                link.NodeY = linkVM.Y * zoom;
            }
        }

        private LinkControl MakeNewLink(
            LinkViewModel link, ChannelViewModel channel, double zoom, double channelX, double channelY)
        {
            // Node ends use the view-model position times zoom, while channel ends come from the
            // caller, already in canvas coordinates.
            var result = new LinkControl
            {
                DataContext = link,
                Channel = channel,
                NodeX = link.X * zoom,
                NodeY = link.Y * zoom,
                ChannelX = channelX,
                ChannelY = channelY
            };
            // Each line control is bound to the canvas's Width and Height, so it follows later
            // changes to them.
            result.SetBinding(WidthProperty, new Binding("Width") { Source = this });
            result.SetBinding(HeightProperty, new Binding("Height") { Source = this });
            return result;
        }
    }
}
