/*
 * Builds and maintains the data behind an advanced-parameters view for one product: one entry for
 * the device itself and one per channel. Each entry holds its parameter sections (top-level
 * sections followed by their direct subsections, kept only when they have at least one filled
 * parameter), a preset combo and a selected section. Parameters are read from the product's Load
 * when it has one and from its Device otherwise, and that choice is passed on to the helper calls.
 * Preset changes and parameter edits arrive through the bound commands, are pushed to the model
 * through the helper classes, and then the affected entries are rebuilt and the selection is
 * restored by id. After a preset change, non-binary links on the device whose functions are no
 * longer linkable are collected and the user is asked how to resolve them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Konami;
using NLog;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Extension;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Configuration.SMode;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Model;


namespace JaldeMex.Omega.UI.Design.Parameters
{
    /// <summary>
    ///     ViewModel of the advanced device parameters.
    /// </summary>
    public class AdvancedDeviceParameterViewModel : NotifyPropertyChangedBase
    {
        #region [CTor]

        /// <summary>
        ///     Build the view model for the advanced device parameters.
        /// </summary>
        /// <param name="selectedProduct"> The product. </param>
        /// <param name="selectedFloor"> Current floor. </param>
        /// <param name="proc"> The activation processor used to interact with the bus. </param>
        public AdvancedDeviceParameterViewModel(ProductViewModel selectedProduct, FloorViewModel selectedFloor, ActivationProcessor proc)
        {
            this.selectedProduct = selectedProduct;
            this.selectedFloor = selectedFloor;
            // Load mode is decided once, here, from whether the product has a Load; the field is
            // set directly, so no change notification is raised. The product must not be null,
            // since it is dereferenced on this line.
            isLoad = SelectedProduct.Load != null;
            // The processor is kept only for a product without a Load; in load mode Proc stays
            // null, and that null is what every helper call below receives.
            if (!isLoad)
            {
                this.proc = proc;
            }

            allProductParams = new ObservableCollection<ProductAdvancedParameters>();
            // The device entry is built before the channel entries, and both fill methods read
            // SelectedProduct, IsLoad and Proc, so those must already be set.
            FillProductParams();
            FillChannelParams();
            // First() needs at least one entry; FillProductParams adds the device entry whenever
            // the product is non-null, so the view opens on the first entry of the list.
            SelectedAdvancedParameter = AllProductParams.First();
        }

        #endregion
        
        #region [private methodes]

        /// <summary>
        ///     Fill all product parameters.
        /// </summary>
        private void FillProductParams()
        {
            // With a null product no device entry is added.
            if (SelectedProduct != null)
            {
                // One device entry collects every top-level section and its direct subsections in
                // a single flat list; deeper subsections are not walked.
                DeviceAdvancedParams deviceParams = new DeviceAdvancedParams(SelectedProduct);

                // The section layout comes from Device.Product even in load mode; only the
                // parameter values switch to the Load.
                foreach (Section section in SelectedProduct.Device.Product.Sections.OrderBy(s => s.Order))
                {
                    ParameterSection sectionParams = new ParameterSection(section.Id, LocalizationManager.Label(section), section);

                    IReadOnlyCollection<BusParameter> parameters;
                    if (IsLoad)
                    {
                        // Keeps only the Load's parameters whose definition id is listed in this
                        // section; for a section listing ids A and B while the Load holds A and C,
                        // the result is the one-item list [A].
                        parameters = SelectedProduct.Load.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    }
                    else
                    {
                        parameters = SelectedProduct.Device.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    }

                    if (parameters.Count > 0)
                    {
                        ProductParameterHelper.FillParams(parameters, sectionParams.Parameters, Proc, IsLoad, false, false);
                        // Checked again after FillParams has run, so a section whose matching
                        // parameters produce no entries is also left out.
                        if (sectionParams.Parameters.Count > 0)
                        {
                            deviceParams.Sections.Add(sectionParams);
                        }
                    }

                    // Subsections are handled even when their parent section was skipped, and each
                    // one is added right after its parent; they are built with the extra true
                    // argument used only for subsections here.
                    foreach (Section subSection in section.Sections.OrderBy(s => s.Order))
                    {
                        ParameterSection subSectionParams = new ParameterSection(subSection.Id, LocalizationManager.Label(subSection), subSection, true);

                        IReadOnlyCollection<BusParameter> subParameters;
                        if (IsLoad)
                        {
                            subParameters = SelectedProduct.Load.GetParameters(true).Where(p => subSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                        }
                        else
                        {
                            subParameters = SelectedProduct.Device.GetParameters(true).Where(p => subSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                        }

                        if (subParameters.Count > 0)
                        {
                            ProductParameterHelper.FillParams(subParameters, subSectionParams.Parameters, Proc, IsLoad, false, false);
                            if (subSectionParams.Parameters.Count > 0)
                            {
                                deviceParams.Sections.Add(subSectionParams);
                            }
                        }
                    }
                }

                // The first section is preselected, or null when no section has any parameter.
                deviceParams.SelectedSection = deviceParams.Sections.Count > 0 ? deviceParams.Sections.First() : null;
                // The preset combo is built from the Load, the Device, the load flag and the admin
                // flag.
                deviceParams.Preset = ProductParameterHelper.InitPreset(SelectedProduct.Load, SelectedProduct.Device, IsLoad, KonamiCode.Instance.IsAdmin);
                AllProductParams.AddSorted(deviceParams);
            }
        }

        /// <summary>
        ///     Fill the channels parameters.
        /// </summary>
        private void FillChannelParams()
        {
            // One entry per channel, whatever its visibility; the visibility is handed to the
            // entry.
            foreach (ChannelViewModel channel in SelectedProduct.Channels)
            {
                ChannelAdvancedParams channelParams = new ChannelAdvancedParams(channel, channel.IsVisible);

                // Channel sections come from the channel function's type, and parameters from the
                // function itself, so there is no Load/Device switch here.
                foreach (Section section in channel.Function.Channel.Type.Sections.OrderBy(s => s.Order))
                {
                    ParameterSection sectionParams = new ParameterSection(section.Id, LocalizationManager.Label(section), section);

                    IReadOnlyCollection<BusParameter> parameters = channel.Function.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    if (parameters.Count > 0)
                    {
                        // The fifth argument is true for channel parameters, where the device fill
                        // passes false.
                        ProductParameterHelper.FillParams(parameters, sectionParams.Parameters, Proc, IsLoad, true, false);
                        if (sectionParams.Parameters.Count > 0)
                        {
                            channelParams.Sections.Add(sectionParams);
                        }
                    }

                    foreach (Section subSection in section.Sections.OrderBy(s => s.Order))
                    {
                        ParameterSection subSectionParams = new ParameterSection(subSection.Id, LocalizationManager.Label(subSection), subSection, true);

                        IReadOnlyCollection<BusParameter> subParameters = channel.Function.GetParameters(true).Where(p => subSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                        if (subParameters.Count > 0)
                        {
                            ProductParameterHelper.FillParams(subParameters, subSectionParams.Parameters, Proc, IsLoad, true, false);
                            if (subSectionParams.Parameters.Count > 0)
                            {
                                channelParams.Sections.Add(subSectionParams);
                            }
                        }
                    }
                }

                channelParams.SelectedSection = channelParams.Sections.Count > 0 ? channelParams.Sections.First() : null;
                // The channel preset combo is built from the channel's bus function.
                channelParams.Preset = ProductParameterHelper.InitChannelPreset(channel.BusFunction, IsLoad, KonamiCode.Instance.IsAdmin);
                channelParams.IsParamsEnabled = true;
                AllProductParams.AddSorted(channelParams);
            }
        }
        #endregion

        #region [properties binding]

        /// <summary>
        /// The selected product.
        /// </summary>
        public ProductViewModel SelectedProduct
        {
            get { return selectedProduct; }
            set
            {
                // Setting a new product does not rebuild AllProductParams; the entries are only
                // built in the constructor and the refresh paths.
                selectedProduct = value; 
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The currently selected floor.
        /// </summary>
        public FloorViewModel SelectedFloor
        {
            get { return selectedFloor; }
            set
            {
                selectedFloor = value;
                OnPropertyChanged();
            }
        }

       /// <summary>
        ///     Gets or sets a value indicating whether this instance to test a loaded device.
        /// </summary>
        public bool IsLoad
        {
            get
            {
                return isLoad;
            }

            set
            {
                // Notifies only when the value actually changes.
                if (isLoad != value)
                {
                    isLoad = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets all the parameters.
        /// </summary>
        public ObservableCollection<ProductAdvancedParameters> AllProductParams
        {
            get
            {
                return this.allProductParams;
            }
        }

        /// <summary>
        /// Gets or sets the selected advanced parameter.
        /// </summary>
        public ProductAdvancedParameters SelectedAdvancedParameter
        {
            get
            {
                return this.selectedAdvancedParameter;
            }

            set
            {
                this.selectedAdvancedParameter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the Activation Processor.
        /// </summary>
        public ActivationProcessor Proc
        {
            get
            {
                return this.proc;
            }

            set
            {
                this.proc = value;
                OnPropertyChanged("proc");
            }
        }

        /// <summary>
        /// Gets the preset selection changed command.
        /// </summary>
        public ICommand PresetSelectionChanged
        {
            get
            {
                // Created on first access and cached, so the view always binds to the same command
                // instance.
                return this.presetSelectionChanged ?? (this.presetSelectionChanged = new DelegateCommand<ComboItem>(this.PresetSelectionChangedExecute, this.PresetSelectionChangedCanExecute));
            }
        }

        /// <summary>
        /// Gets the parameter selection changed Command.
        /// </summary>
        public ICommand ParamSelectionChanged
        {
            get
            {
                return this.paramSelectionChanged ?? (this.paramSelectionChanged = new DelegateCommand<ProductParameters>(this.ParamSelectionChangedExecute, this.ParamSelectionChangedCanExecute));
            }
        }

        /// <summary>
        /// Gets the commission express command.
        /// </summary>
        public ICommand CommissionExpress
        {
            get
            {
                // Created without a can-execute predicate, so the command is never disabled by
                // this class.
                return commissionExpress ?? (commissionExpress = new DelegateCommand(CommissionExpressExecute));
            }
        }

        #endregion
        
        #region Fields
        /// <summary>
        /// The currently selected product.
        /// </summary>
        private ProductViewModel selectedProduct;

        /// <summary>
        /// The currently selected floor.
        /// </summary>
        private FloorViewModel selectedFloor;

        /// <summary>
        /// True when the product has a Load; selects whether parameters are read from the Load or
        /// the Device and is passed to each helper.
        /// </summary>
        private bool isLoad;

        private readonly ObservableCollection<ProductAdvancedParameters> allProductParams;

        private ProductAdvancedParameters selectedAdvancedParameter;

        /// <summary>
        /// Null in load mode, see the constructor.
        /// </summary>
        private ActivationProcessor proc;

        /// <summary>
        /// Command fields below are filled lazily by their properties.
        /// </summary>
        private ICommand presetSelectionChanged;

        private ICommand paramSelectionChanged;

        private ICommand commissionExpress;
        #endregion

        /// <summary>
        /// Used only by the express commissioning handler.
        /// </summary>
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        #region [commands]

        /// <summary>
        /// Enabled only when the selected entry has a preset combo with a selected item and a
        /// non-empty item list.
        /// </summary>
        public bool PresetSelectionChangedCanExecute(ComboItem cbIt)
        {
            return this.SelectedAdvancedParameter != null && this.SelectedAdvancedParameter.Preset != null && this.SelectedAdvancedParameter.Preset.SelectedItem != null
                   && this.SelectedAdvancedParameter.Preset.PossibleItems.Count > 0;
        }

        /// <summary>
        /// oldValue is the item that was selected before; SelectedItem already holds the new choice
        /// when this runs, which is why a failed update can write oldValue back.
        /// </summary>
        public void PresetSelectionChangedExecute(ComboItem oldValue)
        {
            ChannelViewModel selectedChannelParam = null;
            string newPresetId = this.SelectedAdvancedParameter.Preset.SelectedItem.Value;
            string previousPresetId = oldValue.Value;

            // Do nothing for the unselection
            if (newPresetId == "None")
            {
                // Selecting "None" changes nothing in the model and skips the refresh.
                return;
            }

            if (this.SelectedAdvancedParameter is DeviceAdvancedParams)
            {
                if (!this.IsLoad)
                {
                    // newPresetId is reused: from here on it holds the preset id currently stored
                    // on the model, not the combo's choice, so the comparison below skips the
                    // update when the combo already matches the model.
                    newPresetId = this.SelectedProduct.Device.PresetId;
                }
                else
                {
                    newPresetId = this.SelectedProduct.Load.PresetId;
                }

                if (newPresetId != this.SelectedAdvancedParameter.Preset.SelectedItem.Value)
                {
                    // Applies the combo's value together with the previous id; when the helper
                    // returns false the combo is set back to the old item.
                    if (!ProductParameterHelper.UpdateProductPreset(
                            this.selectedAdvancedParameter.Preset.SelectedItem.Value,
                            this.SelectedProduct.Load,
                            this.SelectedProduct.Device,
                            this.Proc,
                            this.IsLoad,
                            previousPresetId))
                    {
                        this.SelectedAdvancedParameter.Preset.SelectedItem = oldValue;
                    }
                }
            }
            else
            {
                // Any entry that is not the device entry is treated as a channel entry.
                selectedChannelParam = ((ChannelAdvancedParams)this.selectedAdvancedParameter).Channel;
                newPresetId = selectedChannelParam.Function.PresetId;
                if (newPresetId != this.SelectedAdvancedParameter.Preset.SelectedItem.Value)
                {
                    // The helper's result is not checked here, so the combo is not reverted on
                    // this path.
                    ProductParameterHelper.UpdateChannelPreset(this.selectedAdvancedParameter.Preset.SelectedItem.Value, selectedChannelParam.BusFunction, this.IsLoad, this.Proc);
                }
            }

            // Check compatibility between preset/protocol after change preset.
            if (selectedProduct.Device != null)
            {
                // Collects the device's non-binary links that have at least one function
                // LinkDesigner no longer accepts for that link under the new preset.
                List<Link> linksToDelete = new List<Link>();
                // Do not check binary links.
                foreach (Link link in selectedProduct.Device.GetLinks().Where(l => l.LinkType != LinkType.Binary))
                {
                    foreach (IFunction function in link.GetFunctions())
                    {
                        if (!LinkDesigner.IsLinkable(function, link))
                        {
                            linksToDelete.Add(link);
                            // Stops at the first failing function so each link is added at most
                            // once.
                            break;
                        }
                    }
                }

                if (linksToDelete.Count > 0)
                {
                    // On a Cancel result the incompatible links are deleted; on any other result
                    // the preset change is undone.
                    if (ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow, Resources_Design.errorIncompatiblePreset, true, Resources_Design.errorModalTitle) ==
                        DialogButtonResult.Cancel)
                    {
                        foreach (var linkToRemove in linksToDelete)
                        {
                            // The floor's view-model link is found by the core link id, so both
                            // the floor view model and the core floor are updated.
                            var linkToRemoveInFloor = this.SelectedFloor.Links.FirstOrDefault(l => l.CoreLink.Id == linkToRemove.Id);
                            if (linkToRemove != null)
                            {                                
                                this.SelectedFloor.Links.Remove(linkToRemoveInFloor);
                                LinkDesigner.DeleteLink(this.SelectedFloor.Floor, linkToRemove);
                            }
                        }
                    }
                    else
                    {
                        // newPresetId still holds the id read from the model before the update, so
                        // this branch re-applies that earlier preset and keeps the links.
                        if (this.SelectedAdvancedParameter is DeviceAdvancedParams)
                        {
                            if (!ProductParameterHelper.UpdateProductPreset(
                                newPresetId,
                                this.SelectedProduct.Load,
                                this.SelectedProduct.Device,
                                this.Proc,
                                this.IsLoad,
                                previousPresetId))
                            {
                                this.SelectedAdvancedParameter.Preset.SelectedItem = oldValue;
                            }
                        }
                        else
                        {
                            selectedChannelParam = ((ChannelAdvancedParams)this.SelectedAdvancedParameter).Channel;
                            ProductParameterHelper.UpdateChannelPreset(newPresetId, selectedChannelParam.BusFunction, this.IsLoad, this.Proc);
                        }
                    }
                }
            }

            // Rebuilds every entry; a channel entry is reselected with its section, while after a
            // device change the first entry is selected.
            this.RefreshAllParams(selectedChannelParam, this.SelectedAdvancedParameter.SelectedSection);

            if (!this.IsLoad)
            {
                // Channel data points are updated only when working on the Device, not on a Load.
                ChannelHelper.UpdateChannelDataPoints(this.SelectedProduct);
            }
        }

        /// <summary>
        /// Runs as async void from the command; exceptions thrown by the awaited work land in the
        /// catch below instead of escaping.
        /// </summary>
        private async void CommissionExpressExecute()
        {
            try
            {
                var sModeConfigurator = new SModeConfigurator(this.SelectedProduct.Device);
                // The token source is local and nothing else holds it, so the run cannot be
                // cancelled from here.
                var tokenSource = new System.Threading.CancellationTokenSource();
                await sModeConfigurator.ConfigureForTestingAsync(tokenSource.Token);

                // Shown only after the awaited configuration has finished without throwing.
                MessageBox.Show("Commissioning done without error");
            }
            catch (System.Exception ex)
            {
                // Logs the product name and type along with the exception before showing the
                // message.
                logger.Error(ex, "Error while express commissioning for device {0} type {1}: {2}", this.SelectedProduct.Name, this.SelectedProduct.Type, ex);
                MessageBox.Show("Error : \n" + ex.Message);
            }
        }

        private void RefreshAllParams(ChannelViewModel selectedChannel, ParameterSection selectedSection)
        {
            // The selection is reset before the list is cleared, so no bound view keeps an entry
            // that is being removed.
            this.SelectedAdvancedParameter = null;
            this.AllProductParams.Clear();

            this.FillProductParams();
            // Channels are updated between the two fills so the channel entries are built from the
            // product's current channel set.
            ChannelHelper.TryUpdateChannels(IsLoad, this.selectedProduct, this.Proc);
            this.FillChannelParams();

            if (selectedChannel != null)
            {
                // The entries are new objects, so the channel is matched by function id; if it no
                // longer exists the result is null and nothing is selected.
                this.SelectedAdvancedParameter = this.AllProductParams.FirstOrDefault(p => p is ChannelAdvancedParams && ((ChannelAdvancedParams)p).Channel.Function.Id == selectedChannel.Function.Id);
                if (selectedSection != null && this.SelectedAdvancedParameter != null)
                {
                    // The section is matched by id for the same reason and becomes null if it is
                    // gone.
                    this.SelectedAdvancedParameter.SelectedSection = this.SelectedAdvancedParameter.Sections.FirstOrDefault(s => s.Id == selectedSection.Id);
                }
            }
            else
            {
                // The device entry is added whenever the product is non-null, so First() has an
                // entry to return.
                this.SelectedAdvancedParameter = this.AllProductParams.First();
            }
        }

        public bool ParamSelectionChangedCanExecute(ProductParameters obj)
        {
            // Requires a selected section with parameters and a parameter of the same kind as the
            // selected entry: a channel parameter with a channel entry, a device parameter with
            // the device entry.
            return this.selectedAdvancedParameter != null && this.selectedAdvancedParameter.SelectedSection != null && this.selectedAdvancedParameter.SelectedSection.Parameters.Count > 0
                   && obj != null && ((obj.IsChannelParam && this.selectedAdvancedParameter is ChannelAdvancedParams)
                                      || (!obj.IsChannelParam && this.selectedAdvancedParameter is DeviceAdvancedParams));
        }
        
        private void ParamSelectionChangedExecute(ProductParameters obj)
        {

            // When the helper reports that the update did not go through, the parameter's previous
            // value is restored.
            if (!ProductParameterHelper.SelectedParamUpdated(obj, this.IsLoad, this.Proc, this.SelectedProduct.Device, this.SelectedProduct.Load))
            {
                ProductParameterHelper.RestoreParamValue(this.Proc, obj);
            }

            if (obj.IsChannelParam)
            {
                ChannelViewModel selectedChannelParam = ((ChannelAdvancedParams)this.SelectedAdvancedParameter).Channel;
                // Null when the parameter's parent is not a BusFunction, and that case is treated
                // like a non-scene preset.
                var selectedProductParamFunction = obj.BusParamLoad.Parent as BusFunction;
                // Unless the function's preset is a scene, editing a channel parameter sets its
                // preset id to "None" and saves the function.
                if (selectedProductParamFunction == null || selectedProductParamFunction.Preset == null || !selectedProductParamFunction.Preset.IsScene)
                {
                    selectedChannelParam.Function.PresetId = "None";
                    BusFunctionDesigner.ModifyBusFunction(selectedChannelParam.Function as BusFunction);
                }

                // The selected section object is passed on only for its id; the refresh rebuilds
                // every entry anyway.
                this.SelectedAdvancedParameter.SelectedSection.Parameters.Clear();
                this.RefreshAllParams(selectedChannelParam, this.SelectedAdvancedParameter.SelectedSection);
            }
            else
            {
                // Remembered so the same section can be selected again by id after its parameters
                // are refilled.
                ParameterSection selSec = this.SelectedAdvancedParameter.SelectedSection;
                // Unlike the channel branch, the device preset is reset to "None" without a scene
                // check, and it is set on the Device even in load mode.
                this.SelectedProduct.Device.PresetId = "None";

                BusDeviceDesigner.ModifyDevice(this.SelectedProduct.Device);

                // The preset combo is rebuilt so it reflects the reset preset id.
                this.SelectedAdvancedParameter.Preset = ProductParameterHelper.InitPreset(this.SelectedProduct.Load, this.SelectedProduct.Device, this.IsLoad, KonamiCode.Instance.IsAdmin);
                this.SelectedAdvancedParameter.SelectedSection.Parameters.Clear();

                IReadOnlyCollection<BusParameter> parameters;
                // Only the selected section is refilled, from the Load or the Device; the device
                // entry's other sections keep their existing parameter entries.
                if (this.IsLoad)
                {
                    parameters = this.SelectedProduct.Load.GetParameters(true).Where(p => this.selectedAdvancedParameter.SelectedSection.CoreSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                }
                else
                {
                    parameters = this.SelectedProduct.Device.GetParameters(true).Where(p => this.selectedAdvancedParameter.SelectedSection.CoreSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                }

                if (parameters.Count > 0)
                {
                    this.selectedAdvancedParameter.SelectedSection.Parameters.Clear();
                    ProductParameterHelper.FillParams(parameters, this.selectedAdvancedParameter.SelectedSection.Parameters, this.Proc, this.IsLoad, false, false);
                }

                // Reselects the section by the remembered id, assigning through the setter of the
                // selected entry.
                this.SelectedAdvancedParameter.SelectedSection = this.SelectedAdvancedParameter.Sections.FirstOrDefault(s => s.Id == selSec.Id);
                // ToList takes a snapshot because the loop removes entries from the collection it
                // would otherwise be enumerating; each channel entry is found again by channel id
                // and removed.
                foreach (ChannelAdvancedParams channelParam in this.allProductParams.Where(p => p is ChannelAdvancedParams).ToList())
                {
                    ProductAdvancedParameters prodParam = this.AllProductParams.FirstOrDefault(p => p is ChannelAdvancedParams && ((ChannelAdvancedParams)p).Channel.Id == channelParam.Channel.Id);
                    this.AllProductParams.Remove(prodParam);
                }

                // Channels are updated and their entries rebuilt, while the device entry stays in
                // place.
                ChannelHelper.TryUpdateChannels(IsLoad, this.selectedProduct, this.Proc);
                this.FillChannelParams();

                if (selectedProduct.Device != null)
                {
                    // Multitouch fix (change channel name)
                    if (selectedProduct.Device.CatalogProduct.ProductId.StartsWith("MTN6215"))
                    {
                        // Applies only to parameters whose definition id starts with
                        // "screen-name-", on products whose catalog id has the prefix checked
                        // above.
                        if (obj.ProcParamDevice.Parameter.Definition.Id.StartsWith("screen-name-"))
                        {
                            // Update channel name to new param value
                            string paramLabel = ProductParameterHelper.valueToCoreFromParam(obj);
                            // The helper returns the id of the renamed channel as a string; null
                            // or empty means no channel is renamed.
                            string channelId = ProductParameterHelper.ChangeChannelNameForMultitouch(obj, paramLabel, selectedProduct.Device);
                            if (!string.IsNullOrEmpty(channelId))
                            {
                                foreach (var channel in selectedProduct.Channels)
                                {
                                    // Channels are matched by the string form of their id, so
                                    // every channel whose id prints as the returned string gets
                                    // the new label.
                                    if (channel.Id.ToString() == channelId)
                                    {
                                        channel.Name = paramLabel;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // As in the preset handler, data points are updated only when not in load mode.
            if (!IsLoad)
            {
                ChannelHelper.UpdateChannelDataPoints(this.SelectedProduct);
            }
        }

        /// <summary>
        /// Rebuilds top-level sections into the selected entry treated as the device entry;
        /// sections are taken in catalog order instead of by Order, subsections are not visited,
        /// and existing sections are not cleared first.
        /// </summary>
        private void UpdateProductParams()
        {
            if (this.SelectedProduct != null)
            {
                DeviceAdvancedParams deviceParams = this.selectedAdvancedParameter as DeviceAdvancedParams;

                foreach (Section section in this.SelectedProduct.Device.Product.Sections)
                {
                    ParameterSection sectionParams = new ParameterSection(section.Id, LocalizationManager.Label(section), section);

                    IReadOnlyCollection<BusParameter> parameters;
                    if (this.IsLoad)
                    {
                        parameters = this.SelectedProduct.Load.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    }
                    else
                    {
                        parameters = this.SelectedProduct.Device.GetParameters(true).Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    }

                    if (parameters.Count > 0)
                    {
                        ProductParameterHelper.FillParams(parameters, sectionParams.Parameters, this.Proc, this.IsLoad, false, false);
                        if (sectionParams.Parameters.Count > 0)
                        {
                            deviceParams.Sections.AddSorted(sectionParams);
                        }
                    }
                }

                // The first section is selected, or null when the entry has no sections.
                deviceParams.SelectedSection = deviceParams.Sections.Count > 0 ? deviceParams.Sections.First() : null;
            }
        }
        #endregion
    }
}
