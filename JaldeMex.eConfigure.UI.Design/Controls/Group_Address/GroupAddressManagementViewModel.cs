/*
 * Builds the top-level view model for managing the group addresses of one link. The constructor
 * reads the core Link and loads the installation's group addresses once. It keeps the forced ones
 * in a separate list, then builds a ChannelItemViewModel for each function to display. The three
 * properties are set before any child is created, because child constructors read them.
 * DatapointViewModel later adds to and removes from ForcedGroupAddresses directly.
 */
namespace JaldeMex.Omega.UI.Design.Controls.Group_Address
{
    using JaldeMex.Omega.Common.Toolkit;
    using global::JaldeMex.Omega.UI.Design.OmegaProduct;
    using Welsaria.Omega.Core.Model;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class GroupAddressManagementViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// A snapshot taken at construction. Forced addresses created or deleted later by child
        /// view models are not reflected in this list.
        /// </summary>
        public List<GroupAddress> InstallationGroupAddresses { get; private set; }
        public List<GroupAddress>ForcedGroupAddresses { get; private set; }
        public Link SelectedLink { get; private set; }

        private ObservableCollection<ChannelItemViewModel> channelsViewModels;

        public ObservableCollection<ChannelItemViewModel> ChannelsViewModels
        {
            get
            {
                return this.channelsViewModels;
            }

            set
            {
                this.channelsViewModels = value;
                this.OnPropertyChanged("ChannelsViewModels");
            }
        }

        public GroupAddressManagementViewModel(LinkViewModel linkViewModel)
        {
            var channelsToDisplay = new ObservableCollection<ChannelItemViewModel>();
            this.SelectedLink = linkViewModel.CoreLink;
            this.InstallationGroupAddresses = this.SelectedLink.Installation.GetGroupAddresses().ToList();
            // FindAll returns a separate list, so edits made to it by datapoint view models do not
            // touch InstallationGroupAddresses.
            this.ForcedGroupAddresses = this.InstallationGroupAddresses.FindAll(ga => ga.IsForced);

            foreach (var ch in linkViewModel.Members)
            {
                // A member whose device has a load shows the load's connected functions instead of
                // its own function; a load that is not connected adds no rows.
                if (ch.ParentDevice.Load != null)
                {
                    if (ch.ParentDevice.Load.IsConnected)
                    {
                        ch.ParentDevice.Load.GetConnectedFunctions().ToList().ForEach(f => channelsToDisplay.Add(new ChannelItemViewModel(f, this)));
                    }
                }
                else
                {
                    channelsToDisplay.Add(new ChannelItemViewModel(ch.Function, this));
                }
            }

            // Assigned once after the loop, so bindings get a single change notification with the
            // full collection.
            ChannelsViewModels = channelsToDisplay;
        }
    }
}
