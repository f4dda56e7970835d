/*
 * Holds, for one ThirdPartyDevice, the channel view models and the device-level lists of available
 * parameters and data points. UpdateViewModel builds everything from the device. Child
 * ChannelViewModels then move items between these lists and the device's own lists. SaveToDevice
 * rebuilds device.Channels from the channel view models, and IsValid and ForceValidation work on
 * the current channels.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters
{
    public class ParametersViewModel : NotifyPropertyChangedBase
    {
        private ObservableCollection<ChannelViewModel> channels;
        private ObservableCollection<ItemViewModel> availableParameters;
        private ObservableCollection<ItemViewModel> availableDataPoints;
        private ChannelViewModel selectedChannel;
        /// <summary>
        /// Shared with every ChannelViewModel, whose commands add entries to and remove entries
        /// from its Parameters and DataPoints lists.
        /// </summary>
        private ThirdPartyDevice device;

        public ObservableCollection<ChannelViewModel> Channels
        {
            get => channels;
            set
            {
                channels = value;
                OnPropertyChanged(nameof(Channels));
            }
        }

        public ObservableCollection<ItemViewModel> AvailableParameters
        {
            get => availableParameters;
            set
            {
                availableParameters = value;
                OnPropertyChanged(nameof(AvailableParameters));
            }
        }

        public ObservableCollection<ItemViewModel> AvailableDataPoints
        {
            get => availableDataPoints;
            set
            {
                availableDataPoints = value;
                OnPropertyChanged(nameof(AvailableDataPoints));
            }
        }

        public ChannelViewModel SelectedChannel
        {
            get => selectedChannel;
            set
            {
                selectedChannel = value;
                OnPropertyChanged(nameof(SelectedChannel));
            }
        }

        public ThirdPartyDevice Device
        {
            get => device;
            set
            {
                device = value;
                OnPropertyChanged(nameof(Device));
            }
        }

        /// <summary>
        /// Empty collections let bindings and IsValid work before UpdateViewModel has run; IsValid
        /// returns true for an empty Channels list.
        /// </summary>
        public ParametersViewModel(ThirdPartyDevice device)
        {
            this.device = device;
            Channels = new ObservableCollection<ChannelViewModel>();
            AvailableParameters = new ObservableCollection<ItemViewModel>();
            AvailableDataPoints = new ObservableCollection<ItemViewModel>();
        }

        /// <summary>
        /// Returns without changes when there is no device or no channel list. Otherwise it
        /// guarantees a general channel, replaces null channel lists with empty ones because the
        /// ChannelViewModel constructor enumerates them, and builds new view models. The available
        /// lists are replaced only when the device's lists are non-null.
        /// </summary>
        public void UpdateViewModel()
        {
            if (device?.Channels == null)
            {
                return;
            }

            var channelList = new ObservableCollection<ChannelViewModel>();
            // verify general Channel
            if (device.Channels.FirstOrDefault(c => c.IsGeneralChannel) == null)
            {
                // The general channel is inserted into the device model itself at index 0, so it
                // is saved back and listed first.
                device.Channels.Insert(0, new Channel(0, device.Mounting, true, 0, 5, 5));
            }
            foreach (var channel in device.Channels)
            {
                channel.Parameters = channel.Parameters ?? new ObservableCollection<Parameter>();
                channel.DataPoints = channel.DataPoints ?? new ObservableCollection<DataPoint>();
                channelList.Add(new ChannelViewModel(this, channel));
            }

            if (device.Parameters != null)
            {
                AvailableParameters = new ObservableCollection<ItemViewModel>(device.Parameters.Select(p => new ItemViewModel(p, this, null)));
            }
            if (device.DataPoints != null)
            {
                AvailableDataPoints = new ObservableCollection<ItemViewModel>(device.DataPoints.Select(p => new ItemViewModel(p, this, null)));
            }
            Channels = new ObservableCollection<ChannelViewModel>(channelList);
            // First cannot throw here, because the general-channel check above leaves
            // device.Channels with at least one entry.
            SelectedChannel = Channels.First();
        }

        // Saves the channel and model
        public void SaveToDevice()
        {
            // Without this guard, Clear would run on a null list. It also keeps the device
            // untouched if the view model was never filled.
            if (device == null || Channels == null || device.Channels == null) return;

            // Channels are re-added in view-model order, each after its own lists have been
            // written back.
            device.Channels.Clear();
            foreach (var channel in Channels)
            {
                // Update the Channel from the underlying view model (sync)
                channel.SaveChannelToModel();

                device.Channels.Add(channel.Channel);
            }
        }

        /// <summary>
        /// Stops at the first invalid channel.
        /// </summary>
        public bool IsValid()
        {
            foreach (var channel in Channels )
            {
                if (!channel.IsValid())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Raises a change notification for "SelectedCCode" on each data point of the selected
        /// channel, so bindings to that property query it again. It does nothing when no channel is
        /// selected or the channel has no data points.
        /// </summary>
        public void ForceValidation()
        {
            if (selectedChannel == null || selectedChannel.ChannelDataPoints.Count == 0) return;

            foreach (var itemViewModel in SelectedChannel.ChannelDataPoints)
            {
                itemViewModel.OnPropertyChanged("SelectedCCode");
            }
        }
    }
}
