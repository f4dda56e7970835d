/*
 * Builds the view model for one datapoint of a function. It shows the datapoint's computed, linked
 * and forced group addresses, and validates edits to the forced address through IDataErrorInfo.
 * The constructor reads the selected link and the address lists from its parent and grandparent.
 * The "ForcedAddress" indexer does more than validate. It deletes the previously forced address
 * and creates the new one through LinkDesigner, and keeps the shared ForcedGroupAddresses list in
 * step, so each validation pass can change the model. lastForcedAddress records what is currently
 * stored, so validating the same text again creates nothing.
 */
namespace JaldeMex.Omega.UI.Design.Controls.Group_Address
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Omega.Common.Toolkit;
    using Omega.Services.Extension;
    using Welsaria.Omega.Core.Design;
    using Welsaria.Omega.Core.Library.ChannelTypes;
    using Welsaria.Omega.Core.Model;
    using Strings = Welsaria.Omega.Core.Design.Strings;

    public class DatapointViewModel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        /// Holds error messages keyed by property name; only "ForcedAddress" is used. Exposed
        /// through Messages, which is announced as changed after every non-early validation pass.
        /// </summary>
        private readonly Dictionary<string, string> messages;
        private readonly ChannelItemViewModel parentViewModel;
        private readonly Datapoint datapoint;

        private string datapointText;
        private string datapointTooltip;
        private string computedAddress;
        private string linkedAddresses;
        private string forcedAddress;
        
        /// <summary>
        /// The forced address text currently written to the model, or empty when none is stored.
        /// Comparing it with ForcedAddress decides whether to delete, create or leave things alone.
        /// </summary>
        private string lastForcedAddress;

        public string DatapointText
        {
            get
            {
                return this.datapointText;
            }

            set
            {
                this.datapointText = value;
                this.OnPropertyChanged("DatapointText");
            }
        }

        public string DatapointTooltip
        {
            get
            {
                return this.datapointTooltip;
            }

            set
            {
                this.datapointTooltip = value;
                this.OnPropertyChanged("DatapointTooltip");
            }
        }

        public string ComputedAddress
        {
            get
            {
                return this.computedAddress;
            }

            set
            {
                this.computedAddress = value;
                this.OnPropertyChanged("ComputedAddress");
            }
        }

        public string LinkedAddress
        {
            get
            {
                return this.linkedAddresses;
            }

            set
            {
                this.linkedAddresses = value;
                this.OnPropertyChanged(nameof(LinkedAddress));
            }
        }

        public string ForcedAddress
        {
            get
            {
                return this.forcedAddress;
            }

            set
            {
                this.forcedAddress = value;
                this.OnPropertyChanged("ForcedAddress");
            }
        }

        public DatapointViewModel(Datapoint dp, ChannelItemViewModel parent)
        {
            this.messages = new Dictionary<string, string>();

            this.parentViewModel = parent;
            this.datapoint = dp;

            // The row text leaves out the localized label; the tooltip includes it.
            this.DatapointText = FormatDatapoint(false);
            this.DatapointTooltip = FormatDatapoint(true);

            List<GroupAddress> computed = this.parentViewModel.FunctionGroupAddresses;
            List<GroupAddress> forced = this.parentViewModel.ParentViewModel.ForcedGroupAddresses;
            // SelectedLink must be non-null, because link.Id is read in the queries below.
            Link link = this.parentViewModel.ParentViewModel.SelectedLink;
            IFunction f = this.parentViewModel.Function;


            // Finds the address computed for this datapoint on the selected link only.
            var compGa = computed.FirstOrDefault(ga => ga.DatapointId == this.datapoint.Id && ga.LinkId == link.Id);
            // Finds the forced address by function and datapoint, with no link check.
            var forcedGa = forced.FirstOrDefault(ga => ga.FunctionId == f.Id && ga.DatapointId == this.datapoint.Id);

            // Lists the addresses this datapoint uses on other links, minus the one already shown
            // as computed, each only once. Example: the selected link uses X, and three other
            // links use Y, Y and X. LinkedAddress then shows just Y.
            var distinctGaAsDatapointId = computed.Where(ga => ga.DatapointId == this.datapoint.Id && ga.LinkId != link.Id && ga.Address != compGa?.Address)
                                                    .DistinctBy(ga => ga.Address)
                                                    .Select(ga => Strings.GaToString(ga.Address));

            this.ComputedAddress = compGa != null ? Strings.GaToString(compGa.Address) : string.Empty;
            this.LinkedAddress = string.Join(", ", distinctGaAsDatapointId);
            this.ForcedAddress = forcedGa != null ? Strings.GaToString(forcedGa.Address) : string.Empty;

            // Starts in step with the stored forced address, so a first validation of the
            // unchanged text deletes and creates nothing.
            this.lastForcedAddress = this.ForcedAddress;
        }

        /// <summary>
        /// Formats the text as the abbreviation, then the size and DPT. When full is true, " - "
        /// and the localized label are inserted after the abbreviation. Example: with abbreviation
        /// A, label L, size 1 and DPT D, the short form is "A- &lt;size caption&gt;: 1 bit (D)".
        /// The full form is "A - L- &lt;size caption&gt;: 1 bit (D)".
        /// </summary>
        private string FormatDatapoint(bool full)
        {
            var cc = this.datapoint.MainCC;

            string formatted = cc.Abbrev;
            if (full)
            {
                formatted += string.Format(" - {0}", Welsaria.Omega.Core.Library.Catalog.LocalizationManager.Label(cc));
            }

            formatted += string.Format("- {0}: {1} bit ({2})", JaldeMex.Omega.Common.Controls.Resources.Resources_Controls.txtCcSize, cc.Size, cc.DPT);

            return formatted;
        }

        /// <summary>
        /// Only "ForcedAddress" is validated; any other column returns an empty string and has no
        /// side effects.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string msg = string.Empty;

                switch (columnName)
                {
                    case "ForcedAddress":
                        IFunction f = this.parentViewModel.Function;
                        // The device is cast without a null check, and d.GetFunction is called on
                        // every path that deletes or creates an address.
                        var d = this.parentViewModel.Function.Device as BusDevice;
                        var l = this.parentViewModel.ParentViewModel.SelectedLink;
                        List<GroupAddress> forced = this.parentViewModel.ParentViewModel.ForcedGroupAddresses;


                        // Blank input clears the forced address: the stored one, if any, is
                        // deleted from the link and from the shared list.
                        if (string.IsNullOrWhiteSpace(this.ForcedAddress))
                        {
                            if (this.lastForcedAddress != string.Empty)
                            {
                                var clearedGa = Strings.StringToGa(this.lastForcedAddress);
                                LinkDesigner.DeleteForcedGroupAddress(l, d.GetFunction(f.Channel.Id), this.datapoint.Id, clearedGa);
                                // Removes the first entry in the shared list with that address,
                                // whatever function it belongs to.
                                forced.Remove(forced.FirstOrDefault(ga => ga.Address == clearedGa));
                                this.lastForcedAddress = string.Empty;
                            }

                            this.messages.Remove("ForcedAddress");
                        }
                        else
                        {
                            // Needs exactly two slashes: "1/2/3" passes, while "1/2" or "1/2/3/4"
                            // fails here. Parts that do not parse are caught as FormatException
                            // below. On failure, the block at the end also removes any stored
                            // forced address.
                            if (this.ForcedAddress.Trim().Split('/').Length != 3)
                            {
                                msg = Resources.Resources_Design.txtGaValidationFormat;
                                if (!this.Messages.ContainsKey("ForcedAddress"))
                                {
                                    this.messages.Add("ForcedAddress", msg);
                                }
                            }
                            else
                            {
                                try
                                {
                                    var intGa = Strings.StringToGa(this.ForcedAddress);
                                    var existingAddr = forced.FirstOrDefault(ga => ga.Address == intGa);
                                    GroupAddress createdGa;

                                    // An address already forced somewhere may be reused only when
                                    // the other datapoint has the same MainCC size.
                                    if (existingAddr != null) 
                                    {

                                        var existsDtp = existingAddr.Function.GetDatapoints().FirstOrDefault(dp => dp.Id == existingAddr.DatapointId);

                                        // A size mismatch rejects the input and also drops this
                                        // datapoint's stored forced address, so the model holds
                                        // none for it.
                                        if (existsDtp != null && existsDtp.MainCC.Size != this.datapoint.MainCC.Size)
                                        {
                                            msg = Resources.Resources_Design.txtGaValidationAlreadyUsed;
                                            if (!this.Messages.ContainsKey("ForcedAddress"))
                                            {
                                                this.messages.Add("ForcedAddress", msg);
                                            }
                                            else
                                            {
                                                this.messages["ForcedAddress"] = msg;
                                            }

                                            if (this.lastForcedAddress != string.Empty)
                                            {
                                                var gaInt = Strings.StringToGa(this.lastForcedAddress);
                                                LinkDesigner.DeleteForcedGroupAddress(l, d.GetFunction(f.Channel.Id), this.datapoint.Id, Strings.StringToGa(this.lastForcedAddress));
                                                forced.Remove(forced.FirstOrDefault(ga => ga.Address == gaInt));
                                                this.lastForcedAddress = string.Empty;
                                            }


                                            // Returns early, so the cleanup block and the
                                            // "Messages" notification below are skipped on this
                                            // path.
                                            return msg;
                                        }
                                    }

                                    // When the text changed, the old forced address is deleted
                                    // before the new one is created, so a datapoint keeps at most
                                    // one through this path.
                                    if (this.lastForcedAddress != string.Empty && this.lastForcedAddress != this.ForcedAddress)
                                    {
                                        var gaProcessedInt = Strings.StringToGa(this.lastForcedAddress);
                                        LinkDesigner.DeleteForcedGroupAddress(l, d.GetFunction(f.Channel.Id), this.datapoint.Id, gaProcessedInt);
                                        forced.Remove(forced.FirstOrDefault(ga => ga.Address == gaProcessedInt));
                                    }

                                    // Unchanged text creates nothing, so the binding can validate
                                    // repeatedly without adding duplicates.
                                    if (this.lastForcedAddress != this.ForcedAddress)
                                    {
                                        createdGa = LinkDesigner.CreateForcedGroupAddress(l, d.GetFunction(f.Channel.Id), this.datapoint.Id, intGa);
                                        forced.Add(createdGa);
                                    }

                                    this.lastForcedAddress = this.ForcedAddress;
                                    this.messages.Remove("ForcedAddress");
                                }
                                catch (System.FormatException)
                                {
                                    // Reached when StringToGa cannot parse the three parts.
                                    msg = Resources.Resources_Design.txtGaValidationFormat;
                                    if (!this.Messages.ContainsKey("ForcedAddress"))
                                    {
                                        this.messages.Add("ForcedAddress", msg);
                                    }
                                    else
                                    {
                                        this.messages["ForcedAddress"] = msg;
                                    }
                                }
                            }

                            // Any error while a forced address is stored removes that address.
                            // Invalid input therefore leaves this datapoint with no forced address
                            // in the model until a valid one is entered.
                            if (msg != string.Empty && this.lastForcedAddress != string.Empty)
                            {
                                var gaProcessedInt = Strings.StringToGa(this.lastForcedAddress);
                                LinkDesigner.DeleteForcedGroupAddress(l, d.GetFunction(f.Channel.Id), this.datapoint.Id, Strings.StringToGa(this.lastForcedAddress));
                                forced.Remove(forced.FirstOrDefault(ga => ga.Address == gaProcessedInt));
                                this.lastForcedAddress = string.Empty;
                            }
                        }

                        // Lets bindings on Messages refresh after the dictionary was changed in
                        // place.
                        this.OnPropertyChanged("Messages");
                        break;
                }

                return msg;
            }
        }

        public string Error
        {
            get
            {
                // Returns null, so no object-level error is reported; only the per-column indexer
                // reports errors.
                return null;
            }
        }

        public Dictionary<string, string> Messages
        {
            get
            {
                return this.messages;
            }
        }
    }
}
