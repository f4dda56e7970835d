/*
 * Groups the channels that a core Link connects and presents them as one selectable item on the
 * map. Selection is pushed down to every member channel. Filtering by business category sets the
 * link's CanShow and re-shows the members on a match. The link's X and Y are written into its core
 * link's map for a given floor. A multifloor node name is held alongside, either computed from the
 * building or set directly, and a command opens the group address management dialog for this link.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.UI.Design.Controls.Group_Address;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using DataType = Welsaria.Omega.Core.Library.ChannelTypes.DataType;

namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
    public class LinkViewModel : SelectableItem
    {
        /// <summary>
        /// Created empty in the constructor and exposed read-only; callers add channels to the
        /// collection itself.
        /// </summary>
        ObservableCollection<ChannelViewModel> members;
        Link coreLink;
        bool hasSelectedChannel;
        bool canShow;
        bool isCompatible;

        /// <summary>
        /// Contains the name given to the node, from the link node properties view
        /// </summary>
        private string multifloorId;


        /// <summary>
        /// Visibility of the link (used to hide scene link for example)
        /// </summary>
        private double opacity;


        public ObservableCollection<ChannelViewModel> Members
        {
            get { return members; }
        }

        public Link CoreLink
        {
            get { return coreLink; }
            set
            {
                this.coreLink = value;
                this.OnPropertyChanged("CoreLink");
            }
        }


        public bool HasSelectedChannel
        {
            get
            {
                return this.hasSelectedChannel;
            }

            set
            {
                if (this.hasSelectedChannel != value)
                {
                    this.hasSelectedChannel = value;
                    OnPropertyChanged("HasSelectedChannel");
                }
            }
        }

        public bool CanShow
        {
            get
            {
                return this.canShow;
            }
            set
            {
                if (this.canShow != value)
                {
                    this.canShow = value;
                    OnPropertyChanged("CanShow");
                }
            }
        }

        public bool IsCompatible
        {
            get
            {
                return this.isCompatible;
            }
            set
            {
                if (this.isCompatible != value)
                {
                    this.isCompatible = value;
                    OnPropertyChanged("IsCompatible");
                }
            }
        }

        /// <summary>
        /// Check if the current link must be filtered
        /// Return if the channel can be shown
        /// </summary>
        /// <param name="selectedFilters"></param>
        /// <returns></returns>
        public bool FilterLink(System.Collections.Generic.IEnumerable<string> selectedFilters)
        {
            bool result = false;
            // All returns true on an empty collection, so a link with no members also follows this
            // branch. For example, members with categories null and null give true with filters
            // {"other"} and false without it.
            if (this.members.All(m => m.BusinessCat == null))
            {
                if (selectedFilters.Contains("other"))
                {
                    result = true;
                }
            }
            else
            {
                // One member whose category is selected is enough: members "light" and "shutter"
                // with filters {"shutter"} give true.
                foreach (ChannelViewModel channel in this.members)
                {
                    if (selectedFilters.Cast<string>().Contains(channel.BusinessCat))
                    {
                        result = true;
                    }
                }
            }

            this.CanShow = result;

            // Only a match changes the members, making each of them showable. A failed match hides
            // the link but leaves the members' CanShow as it was.
            if (result == true)
            {
                foreach (ChannelViewModel channel in this.members)
                {
                    channel.CanShow = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Node name entered (multifloor only)
        /// </summary>
        public string MultifloorLinkNodeId
        {
            get { return this.multifloorId; }
            set
            {
                multifloorId = value;
                this.OnPropertyChanged("MultifloorLinkNodeId");
            }
        }


        /// <summary>
        /// Visibility of the link
        /// </summary>
        public double Opacity
        {
            get
            {
                return this.opacity;
            }
            set
            {
                if (this.opacity != value)
                {
                    this.opacity = value;
                    OnPropertyChanged("Opacity");
                }
            }
        }

        public LinkViewModel()
        {
            this.members = new ObservableCollection<ChannelViewModel>();
            // Set through the field, so no notice is raised during construction.
            this.canShow = true;
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(LinkViewModel_PropertyChanged);
            // Set after the handler is attached, but the handler reacts only to IsSelected and
            // ignores this change.
            MultifloorLinkNodeId = "";
        }

        private void LinkViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                // Copies the link's new selection state onto every member channel.
                foreach (ChannelViewModel channel in this.Members)
                {
                    channel.IsSelected = this.IsSelected;
                }
            }
        }

        /// <summary>
        /// Logic to update the map associated with the link
        /// </summary>
        /// <param name="floor"></param>
        public void UpdateLinkNode(Domain floor)
        {
            // Uses this item's current X and Y as the node position on the given floor.
            LinkDesigner.SetMap(this.CoreLink, floor, this.X, this.Y, true);
        }

        /// <summary>
        /// Refresh the link id
        /// </summary>
        public void ComputeMultifloorLinkNodeName(Domain building)
        {
            // The next name is computed from the building as a whole, not from this link.
            MultifloorLinkNodeId = LinkHelper.ComputeNextMultifloorLinkName(building);
        }

        /// <summary>
        /// Set the id of the link
        /// </summary>
        /// <param name="name"></param>
        public void SetMultifloorLinkNodeName(string name)
        {
            MultifloorLinkNodeId = name;
        }


        /// <summary>
        /// Open a window to manage the group address
        /// </summary> 
        ICommand manageGroupAddCommand;
        public ICommand ManageGroupAddCommand
        {
            get
            {
                // Created lazily on first read and reused afterwards.
                if (manageGroupAddCommand == null)
                    manageGroupAddCommand = new DelegateCommand(ManageGroupAddExecute);
                return manageGroupAddCommand;
            }
        }

        public void ManageGroupAddExecute()
        {
            GroupAddressManagementView groupAddressWindow = new GroupAddressManagementView(this);
            double height = Application.Current.MainWindow.ActualHeight;
            // Caps the dialog at five sixths of the main window's height: a 900-pixel window
            // allows 750.
            groupAddressWindow.MaxHeight = height - (height / 6);
            ModalDialogWindow window = new ModalDialogWindow(Application.Current.MainWindow, groupAddressWindow, true, Resources_Design.txtManageGroupAddressTitle);
            window.ShowDialog(false);
        }

    }
}
