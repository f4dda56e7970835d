/*
 * Wraps one Channel model as two bindable lists, the channel's parameters and its data points,
 * each with its own 1-based order numbering. The lists are built from the channel in the
 * constructor and then edited by the add and remove commands. Those commands also change the
 * parent ParametersViewModel's available lists and its Device's Parameters and DataPoints
 * directly, so the parent is shared, mutable state. SaveChannelToModel writes the edited lists
 * back into the Channel, and IsValid checks them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.ThirdPartyTool.Models;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters.Controls;

namespace JaldeMex.Omega.UI.ThirdPartyTool.ThirdPartyParameters
{
    public class ChannelViewModel : NotifyPropertyChangedBase
    {
        #region private properties

        /// <summary>
        /// Parent view model whose AvailableParameters, AvailableDataPoints and Device lists are
        /// changed by the add and remove commands below.
        /// </summary>
        private readonly ParametersViewModel parametersViewModel;

        private string channelName;
        /// <summary>
        /// The model this view model was built from. Its Parameters and DataPoints only take the
        /// edits once SaveChannelToModel runs.
        /// </summary>
        private Channel channel;
        private bool isGeneral;
        private ObservableCollection<ItemViewModel> channelParameters;
        private ObservableCollection<ItemViewModel> channelDataPoints;

        private ICommand addItemToChannelCommand;
        private ICommand removeItemFromChannelCommand;
        private Dictionary<string, string> messages;

        #endregion

        #region public properties

        public ParametersViewModel ParametersViewModel => parametersViewModel;

        public string ChannelName
        {
            get => channelName;
            set
            {
                channelName = value;
                OnPropertyChanged(nameof(ChannelName));
            }
        }

        public Channel Channel
        {
            get => channel;
            set
            {
                channel = value;
                OnPropertyChanged(nameof(Channel));
            }
        }

        public bool IsGeneral
        {
            get => isGeneral;
            set
            {
                isGeneral = value;
                OnPropertyChanged(nameof(IsGeneral));
            }
        }

        public ObservableCollection<ItemViewModel> ChannelParameters
        {
            get => channelParameters;
            set
            {
                channelParameters = value;
                OnPropertyChanged(nameof(ChannelParameters));
            }
        }

        public ObservableCollection<ItemViewModel> ChannelDataPoints
        {
            get => channelDataPoints;
            set
            {
                channelDataPoints = value;
                OnPropertyChanged(nameof(ChannelDataPoints));
            }
        }

        public ItemType ParameterType => ItemType.Parameter;

        public ItemType DatapointType => ItemType.Datapoint;

        #endregion

        #region ctor
        /// <summary>
        /// The channel and its Parameters and DataPoints must be non-null; UpdateViewModel in
        /// ParametersViewModel replaces null lists before calling here. Parameters are wrapped with
        /// a null parent channel, while data points get this instance as parent.
        /// </summary>
        public ChannelViewModel(ParametersViewModel paramVm, Channel channel)
        {
            this.channel = channel;
            parametersViewModel = paramVm;
            IsGeneral = channel.IsGeneralChannel;
            // For a channel numbered 3 and labelled "Dimmer", this gives "Channel 3 - Dimmer".
            ChannelName = IsGeneral ? Resources_ThirdPartyTool.txtGeneralChannel : $"Channel {channel.ChannelNb} - {channel.Label}";
            ChannelParameters = new ObservableCollection<ItemViewModel>();
            foreach (var param in channel.Parameters)
            {
                ChannelParameters.Add(new ItemViewModel(param, parametersViewModel, null));
            }
            ChannelDataPoints = new ObservableCollection<ItemViewModel>(channel.DataPoints.Select(p => new ItemViewModel(p, parametersViewModel, this)));

            // Set order numbers in the new observable collection based on the CHANNEL collection order numbers
            var order = 1;
            // This overwrites any Order the models carried with list positions, so three
            // parameters become 1, 2 and 3.
            ChannelParameters.ToList().ForEach(p => p.Order = order++);
            // repeat since there are 2 groups of order numbers
            order = 1;
            // Data points are numbered separately, so both lists start at 1.
            ChannelDataPoints.ToList().ForEach(p => p.Order = order++);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public ICommand AddItemToChannelCommand =>
            addItemToChannelCommand ?? (addItemToChannelCommand = new DelegateCommand<ItemViewModel>(AddItemToChannelExecute));
        public ICommand RemoveItemFromChannelCommand=>
            removeItemFromChannelCommand ?? (removeItemFromChannelCommand = new DelegateCommand<ItemViewModel>(RemoveItemFromChannelExecute));

        #endregion

        #region Add or Remove Commands
        /// <summary>
        /// There are three cases. A configurable parameter is moved out of the available list and
        /// the device's parameter list. A non-configurable parameter is copied, so it stays
        /// available for other channels. A data point is moved and re-parented to this channel. An
        /// item with neither model does nothing.
        /// </summary>
        private void AddItemToChannelExecute(ItemViewModel item)
        {
            if (item.Parameter != null)
            {
                if (item.IsConfigurable)
                {
                    // The item is numbered as the next position before it is appended: with two
                    // parameters already present, it gets 3.
                    item.Order = ChannelParameters.Count + 1;
                    parametersViewModel.AvailableParameters.Remove(item);
                    ChannelParameters.Add(item);
                    parametersViewModel.Device.Parameters.Remove(item.Parameter);
                }
                else if (ChannelParameters.FirstOrDefault(p => !p.IsConfigurable && p.Parameter.EtsParameter.Id == item.Parameter.EtsParameter.Id) == null)
                {
                    // The copy is added only when no non-configurable item with the same
                    // EtsParameter.Id is already in this channel, so each such parameter appears
                    // once per channel. The original available item is left in place.
                    var channelItem = new ItemViewModel(new Parameter
                    {
                        EtsParameter = item.Parameter.EtsParameter,
                        IsBasic = item.Parameter.IsBasic,
                        BasicLabel = item.Parameter.BasicLabel,
                        Label = item.Parameter.Label,
                    }, parametersViewModel, null);
                    channelItem.Order = ChannelParameters.Count + 1;
                    ChannelParameters.Add(channelItem);
                }
            }
            else if (item.DataPoint != null)
            {
                // Data points follow the same rule as configurable parameters: they are moved, not
                // copied, and take the next order number.
                item.Order = ChannelDataPoints.Count + 1;
                parametersViewModel.AvailableDataPoints.Remove(item);
                ChannelDataPoints.Add(item);
                parametersViewModel.Device.DataPoints.Remove(item.DataPoint);
                item.ParentChannel = this;
            }
        }

        /// <summary>
        /// After confirmation, the item is Reset and taken out of its channel list. Moved items go
        /// back to the available and device lists, and the remaining items are renumbered to close
        /// the gap.
        /// </summary>
        private void RemoveItemFromChannelExecute(ItemViewModel item)
        {
            var result = ModalDialogWindow.ShowModalDialog(System.Windows.Application.Current.MainWindow, Resources_ThirdPartyTool.msgParameterRemove, true, Resources_ThirdPartyTool.titleConfirmation, DialogButtons.YesNo, DialogIcon.Question, string.Empty, string.Empty);
            // Only an explicit No cancels; any other dialog result goes ahead with the removal.
            if (result == DialogButtonResult.No) return;

            item.Reset();

            if (item.Parameter != null)
            {
                ChannelParameters.Remove(item);
                // A non-configurable copy is simply dropped, because its original never left the
                // available list.
                if (item.IsConfigurable)
                {
                    parametersViewModel.AvailableParameters.Add(item);
                    // Set the devices parameter list
                    parametersViewModel.Device.Parameters.Add(item.Parameter);
                }
                // Update order numbers in the collection
                var order = 1;
                // Removing the second of items numbered 1, 2, 3 leaves 1, 2.
                ChannelParameters.ToList().ForEach(p => p.Order = order++);
            }
            else if (item.DataPoint != null)
            {
                ChannelDataPoints.Remove(item);
                parametersViewModel.AvailableDataPoints.Add(item);
                // Set the devices datapoint list
                parametersViewModel.Device.DataPoints.Add(item.DataPoint);
                // Update order numbers in the collection
                var order = 1;
                ChannelDataPoints.ToList().ForEach(p => p.Order = order++);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the channel's lists with new model objects built from the current item values.
        /// Parameters keep their Order, and data points keep their sequence by list position.
        /// ParametersViewModel.SaveToDevice calls this before re-adding the channel to the device.
        /// </summary>
        public void SaveChannelToModel()
        {
            channel.Parameters.Clear();
            channel.DataPoints.Clear();
            foreach (var param in ChannelParameters)
            {
                channel.Parameters.Add(new Parameter
                {
                    EtsParameter = param.Parameter.EtsParameter,
                    IsBasic = param.IsBasic,
                    BasicLabel = param.BasicLabel,
                    Label = param.Label,
                    Order = param.Order,
                });
            }
            foreach (var dp in ChannelDataPoints)
            {
                channel.DataPoints.Add(new DataPoint
                {
                    EtsDatapoint = dp.DataPoint.EtsDatapoint,
                    ConnectionCode = dp.ConnectionCode,
                    Label = dp.Label,
                    Type = dp.Type
                });
            }
        }

        /// <summary>
        /// A non-general channel needs at least one data point, and all of its data points must be
        /// valid. On any channel, every parameter must be valid. The general channel's data points
        /// are not checked, so a general channel with no data points and valid parameters passes.
        /// </summary>
        public bool IsValid()
        {
            if (!IsGeneral && ChannelDataPoints.Count == 0)
            {
                return false;
            }
            if (ChannelParameters.Any(itemViewModel => !itemViewModel.IsValid()))
            {
                return false;
            }
            if (!IsGeneral)
            {
                return ChannelDataPoints.All(itemViewModel => itemViewModel.IsValid());
            }
            return true;
        }
    }
}
