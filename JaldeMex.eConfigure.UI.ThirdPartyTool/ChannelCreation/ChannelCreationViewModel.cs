/*
 * Keeps the grid of channels for one third-party device and lets the UI add, find, delete, reorder
 * and check them. When the device already has a channel collection, that same instance is used, so
 * every edit here changes the device's Channels as well. Regular channels are found by row and
 * column. General channels are left out of grid lookups and of renumbering after a drop. New
 * channels take the highest number plus one, deleting shifts higher numbers down, and a drop
 * renumbers channels by their position in the collection. IsValid also reads the parent's
 * parameter channels, so both lists must hold the same count.
 */
using GongSolutions.Wpf.DragDrop;

using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyDevices;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation
{
    /// <summary>
    /// Acts as the drop target for reordering. The default handler moves the item in the
    /// collection, and this class then renumbers the channels.
    /// </summary>
    public class ChannelCreationViewModel : NotifyPropertyChangedBase, IDropTarget
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        ICommand deleteChannel;

        private readonly ThirdPartyDevice device;
        ObservableCollection<Channel> channelsAdded;
        private readonly ThirdPartyToolMainWindowViewModel parentViewModel;

        /// <summary>
        /// Built once from every DirectionEnum value, in declaration order, so the view can offer
        /// them as choices.
        /// </summary>
        private readonly List<DirectionEnum> directionList;
        public List<DirectionEnum> DirectionList { get { return directionList; } }


        public ChannelCreationViewModel(ThirdPartyDevice device, ThirdPartyToolMainWindowViewModel parent)
        {
            if (device != null)
            {
                this.device = device;
                if (device.Channels != null)
                {
                    ChannelsAdded = device.Channels;
                }
                else
                {
                    ChannelsAdded = new ObservableCollection<Channel>();
                }
            }
            else
            {
                ChannelsAdded = new ObservableCollection<Channel>();
            }
            parentViewModel = parent;
            directionList = Enum.GetValues(typeof(DirectionEnum)).Cast<DirectionEnum>().ToList();
            defaultDropHandler = new DefaultDropHandler();
        }

        public delegate void OnChannelDrop();

        /// <summary>
        /// Performs the actual insert or move in the bound collection during drag and drop.
        /// </summary>
        private readonly DefaultDropHandler defaultDropHandler;

        /// <summary>
        /// Numbers are capped at 30 and gaps are never filled. Channels 1 and 5 give a new channel
        /// 6, and with channel 30 present the new number is 31, so an alert is shown and false is
        /// returned.
        /// </summary>
        public bool CreateChannel(int row, int column)
        {
            int lastchanNb = GetLastChannelNb();
            int newchanNb = lastchanNb + 1;
            if (newchanNb > 30)
            {
                ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_ThirdPartyTool.txt30Channels, true, Resources_ThirdPartyTool.titleConfirmation, DialogButtons.OK, DialogIcon.Alert);
                return false;
            }

            ChannelsAdded.Add(new Channel(newchanNb, device.Mounting, false, lastchanNb + 1, row, column));
            return true;
        }


        /// <summary>
        /// Returns 0 for a null or empty list, so the first channel becomes 1. The maximum counts
        /// general channels too.
        /// </summary>
        public int GetLastChannelNb()
        {
            int chanNumber = 0;
            if (ChannelsAdded != null)
            {
                if (ChannelsAdded.Any())
                {
                    chanNumber = ChannelsAdded.Max(chan => chan.ChannelNb);
                }
            }
            return chanNumber;
        }

        /// <summary>
        /// Skips general channels, so only grid cells match. If two channels share a cell, the
        /// first in collection order wins.
        /// </summary>
        Channel GetChannelFromRowColumn(int row, int column) 
        {
            if (ChannelsAdded != null)
            {
                if (ChannelsAdded.Any())
                {
                    return ChannelsAdded.FirstOrDefault(c => !c.IsGeneralChannel && c.Row == row && c.Col == column);
                }
            }
            return null;
        }

        public int GetChannelNb(int row, int column)
        {
            return GetChannelFromRowColumn(row, column).ChannelNb;
        }

        /// <summary>
        /// Matches by number alone, so general channels can be returned here as well.
        /// </summary>
        public Channel GetChannel(int channelNb)
        {
            Channel chan = null;
            if (ChannelsAdded != null)
            {
                if (ChannelsAdded.Any())
                {
                    chan = ChannelsAdded.Where(c => c.ChannelNb == channelNb).FirstOrDefault();
                }
            }
            return chan;
        }

        public Channel GetChannel(int row, int column)
        {
            Channel chan = null;
            if (ChannelsAdded != null)
            {
                if (ChannelsAdded.Any())
                {
                    chan = ChannelsAdded.Where(c => (!c.IsGeneralChannel && c.Row == row && c.Col == column)).FirstOrDefault();
                }
            }
            return chan;
        }

        /// <summary>
        /// A channel counts as in use if it has any data points or any parameters. An unknown
        /// number gives false.
        /// </summary>
        public bool HasChannelParam(int channelNb)
        {
            bool hasGroupAddress = false;
            bool hasParam = false;
            if (ChannelsAdded != null && ChannelsAdded.Any())
            {
                Channel chan = GetChannel(channelNb);
                if (chan != null)
                {
                    hasGroupAddress = chan.DataPoints.Any();
                    hasParam = chan.Parameters.Any();
                }
            }
            return hasGroupAddress || hasParam;
        }

        /// <summary>
        /// Higher numbers are shifted before the removal. With channels 1, 2, 3, 4, deleting 2
        /// turns 3 into 2 and 4 into 3, leaving 1, 2, 3. The deleted channel keeps its own number
        /// because it is not greater than itself. General channels with a higher number are shifted
        /// too.
        /// </summary>
        public void DeleteChannelFromCoordinates(int row, int column)
        {
            Channel chan = GetChannelFromRowColumn(row, column);
            foreach (Channel chanTemp in this.ChannelsAdded)
            {
                if (chanTemp.ChannelNb > chan.ChannelNb)
                    chanTemp.ChannelNb -= 1;
            }
            ChannelsAdded.Remove(chan);
        }


        public ICommand DeleteChannel
        {
            // Created on first access, and the same command instance is returned afterwards.
            get { return deleteChannel ?? (deleteChannel = new DelegateCommand<Channel>(DeleteChannelExecute)); }
        }

        public ObservableCollection<Channel> ChannelsAdded
        {
            get { return channelsAdded; }
            // No change notification is raised here. Views only follow changes made inside the
            // collection.
            set { channelsAdded = value; }
        }


        /// <summary>
        /// Invoked after every drop, once renumbering is done.
        /// </summary>
        public OnChannelDrop OnChannelDropEvent { get; set; }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            defaultDropHandler.DragOver(dropInfo);
        }

        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            defaultDropHandler.Drop(dropInfo);
            // Numbers follow the new order. If C is dragged in front of A and B, the order becomes
            // C=1, A=2, B=3. General channels keep their number and do not use one up.
            int n = 1;
            foreach (Channel chan in ChannelsAdded)
            {
                if (!chan.IsGeneralChannel)
                    chan.ChannelNb = n++;
            }

            // Notify event subscribers
            OnChannelDropEvent();
        }


        /// <summary>
        /// The confirmation text adds a warning when the channel has data points or parameters.
        /// Removal then goes through the channel's row and column.
        /// </summary>
        void DeleteChannelExecute(Channel selectedChan)
        {
            if (ChannelsAdded != null && ChannelsAdded.Any())
            {
                bool hasParam = HasChannelParam(selectedChan.ChannelNb);
                string msg = String.Empty;
                if (hasParam)
                {
                    msg = Resources_ThirdPartyTool.msgChannelHasParams + ". " + Resources_ThirdPartyTool.msgChannelRemove + selectedChan.ChannelNb + " ?";
                }
                else
                {
                    msg = Resources_ThirdPartyTool.msgChannelRemove + selectedChan.ChannelNb + " ?";
                }
                // Only an explicit No cancels. Any other result goes on to delete.
                if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, msg, true, Resources_ThirdPartyTool.titleConfirmation, DialogButtons.NoYes, DialogIcon.Alert) == DialogButtonResult.No)
                {
                    return;
                }

                DeleteChannelFromCoordinates(selectedChan.Row, selectedChan.Col);
            }
        }

        /// <summary>
        /// Returns (0, 0) when the list is empty or the number is not found. The second case is
        /// also logged.
        /// </summary>
        internal Tuple<int, int> GetChannelCellFromNb(int chanNb)
        {
            int row = 0;
            int col = 0;
            if (ChannelsAdded != null && ChannelsAdded.Any())
            {
                Models.Channel channel = GetChannel(chanNb);
                if (channel != null)
                {
                    row = channel.Row;
                    col = channel.Col;
                }
                else
                {
                    Console.Write("error finding channel: " + chanNb);
                    logger.Error("error finding channel: "+chanNb);
                }
            }

            return new Tuple<int, int>(row, col);
        }

        /// <summary>
        /// Valid only when all of these hold: every channel has a label and passes its own check, a
        /// general channel exists, every non-general parameter channel has at least one data point,
        /// both lists have the same count, and there are at least two channels.
        /// </summary>
        public bool IsValid()
        {
            bool hasGeneralChannel = false;
            foreach (Channel channel in ChannelsAdded)
            {
                if (channel.IsGeneralChannel)
                    hasGeneralChannel = true;

                if (String.IsNullOrWhiteSpace(channel.Label))
                    return false;
                if (!channel.IsValid())
                    return false;
            }

            // Reads the parent's parameter view, which must be set before validation.
            foreach (ChannelViewModel item in parentViewModel.ParametersViewModel.Channels)
            {
                if (!item.IsGeneral && item.ChannelDataPoints.Count == 0)
                    return false;
            }

            if(this.channelsAdded.Count != parentViewModel.ParametersViewModel.Channels.Count)
            {
                return false;
            }

            if (this.channelsAdded.Count <= 1)  // general channel + 1 channel
            {
                return false;
            }

            return hasGeneralChannel;
        }
    }
}
