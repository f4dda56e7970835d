/*
 * Builds and keeps up to date the parameter groups shown for one actuator. There is one group for
 * the actuator's own product sections and one for each channel, and each group holds
 * ParameterSections, reduced to basic parameters when IsBasic is set. The constructor creates an
 * ActivationProcessor on the actuator, then fills product groups before channel groups, and that
 * same processor goes to every fill, preset update and edit check. The preset and parameter
 * commands write changes to the actuator or channel function, then rebuild the groups. They call
 * TryUpdateChannels first, so that ChannelList follows any function activations the processor
 * reports as changed. A separate command runs commissioning and shows the outcome in a message
 * box.
 */
namespace JaldeMex.Omega.UI.Panels.ActuatorParameters
{
    using Omega.Common.Controls;
    using Omega.Common.Controls.OmegaProduct;
    using Omega.Common.Controls.Parameters;
    using Omega.Common.Toolkit;
    using Omega.Services.Extension;
    using Konami;
    using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
    using NLog;
    using Welsaria.Omega.Core.Configuration.SMode;
    using Welsaria.Omega.Core.Design;
    using Welsaria.Omega.Core.Library.Commons;
    using Welsaria.Omega.Core.Library.Catalog;
    using Welsaria.Omega.Core.Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Views bind to AllProductParams and SelectedAdvancedParameter. The runtime type of the
    /// selected group decides whether a command takes the product path or the channel path.
    /// </summary>
    public class ActuatorAdvancedParametersViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by all instances. It records commissioning failures, skipped non-bus functions
        /// and unmatched channels during a rebuild.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private ActuatorViewModel selectedActuator;
        /// <summary>
        /// Created once in the constructor and never replaced; it is only cleared and refilled, so
        /// bound views keep the same instance. It holds at most one ActuatorAdvancedParams, because
        /// each product fill adds one and RefreshAllParams clears the collection first, plus one
        /// ActuatorChannelAdvancedParams per channel that has visible sections.
        /// </summary>
        private ObservableCollection<ProductAdvancedParameters> allProductParams;
        private ProductAdvancedParameters selectedAdvancedParameter;
        /// <summary>
        /// When true, every fill drops parameters whose Definition is null or not marked basic, and
        /// the flag is also passed on to FillParams.
        /// </summary>
        private bool isBasic;

        /// <summary>
        /// Built from the actuator in the constructor. TryUpdateChannels reads its
        /// HasFunctionActivationsChanged to decide whether channels must be rebuilt.
        /// </summary>
        private Welsaria.Omega.Core.Design.ActivationProcessor proc;

        #region Properties
        public ActuatorViewModel SelectedActuator
        {
            get
            {
                return this.selectedActuator;
            }

            set
            {
                this.selectedActuator = value;
                this.OnPropertyChanged("SelectedActuator");
            }
        }

        public bool IsBasic
        {
            get
            {
                return isBasic;
            }

            set
            {
                isBasic = value;
                this.OnPropertyChanged("IsBasic");
            }
        }

        public ObservableCollection<ProductAdvancedParameters> AllProductParams
        {
            get { return this.allProductParams; }
        }

        public ProductAdvancedParameters SelectedAdvancedParameter
        {
            get
            {
                return this.selectedAdvancedParameter;
            }

            set
            {
                this.selectedAdvancedParameter = value;
                this.OnPropertyChanged("SelectedAdvancedParameter");
            }
        }

        public Welsaria.Omega.Core.Design.ActivationProcessor Proc
        {
            get
            {
                return this.proc;
            }

            set
            {
                this.proc = value;
                this.OnPropertyChanged("proc");
            }
        }

        private ICommand presetSelectionChanged;
        public ICommand PresetSelectionChanged
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance.
                return this.presetSelectionChanged ?? (this.presetSelectionChanged = new DelegateCommand(this.PresetSelectionChangedExecute, this.PresetSelectionChangedCanExecute));
            }
        }

        private ICommand paramSelectionChanged;
        public ICommand ParamSelectionChanged
        {
            get
            {
                // Receives the edited ProductParameters as its argument; the can-execute check
                // decides whether that argument fits the selected group.
                return this.paramSelectionChanged ?? (this.paramSelectionChanged = new DelegateCommand<ProductParameters>(this.ParamSelectionChangedExecute, this.ParamSelectionChangedCanExecute));
            }
        }

        private ICommand commissionExpress;
        public ICommand CommissionExpress
        {
            get
            {
                // Created without a can-execute predicate, unlike the two commands above.
                return this.commissionExpress ?? (this.commissionExpress = new DelegateCommand(CommissionExpressExecute));
            }
        }
        #endregion

        /// <summary>
        /// Order matters here: IsBasic and the processor must be in place before the fills, because
        /// both fill methods read them.
        /// </summary>
        public ActuatorAdvancedParametersViewModel(ActuatorViewModel selectedActuator, bool basic)
        {
            this.IsBasic = basic;
            this.SelectedActuator = selectedActuator;
            this.proc = new ActivationProcessor(this.SelectedActuator.Actuator);
            this.allProductParams = new ObservableCollection<ProductAdvancedParameters>();

            this.FillActuatorParams();
            this.FillActuatorChannelParams();

            // Picks the first group in AddSorted order, or null when neither fill added a group.
            this.SelectedAdvancedParameter = this.AllProductParams.FirstOrDefault();
        }

        #region Methods

        /// <summary>
        /// Fills actuator product parameters.
        /// </summary>
        private void FillActuatorParams()
        {
            if (this.SelectedActuator != null)
            {
                // Built for the whole product. It reaches AllProductParams only if at least one
                // section or subsection keeps parameters.
                ActuatorAdvancedParams aap = new ActuatorAdvancedParams(this.SelectedActuator);

                /***Product***/
                foreach (Section section in this.SelectedActuator.Actuator.Product.Sections.OrderBy(s => s.Order))
                {
                    // Each top-level section, taken in Order, becomes a ParameterSection. Each of
                    // its direct subsections becomes its own ParameterSection created with the
                    // extra true flag and added after it, so Sections is a flat list two levels
                    // deep.
                    ParameterSection actuatorSection = new ParameterSection(section.Id, LocalizationManager.Label(section), section);
                    // Matches actuator parameters to the section by definition Id. For example, if
                    // the section lists ids A and B and the actuator holds parameters A and C,
                    // only A is kept.
                    IReadOnlyCollection<BusParameter> blocksProductParams = this.SelectedActuator.Actuator.GetParameters().Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    if (IsBasic)
                    {
                        // In basic mode, a section whose parameters are all advanced ends up empty
                        // and is then skipped.
                        blocksProductParams = blocksProductParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                    }
                    // FillParams is skipped for empty input. The second check below also hides a
                    // section that FillParams left with no entries.
                    if (blocksProductParams.Count > 0)
                    {
                        ProductParameterHelper.FillParams(blocksProductParams, actuatorSection.Parameters, this.Proc, false, false, IsBasic);

                        if (actuatorSection.Parameters.Count > 0)
                        {
                            aap.Sections.Add(actuatorSection);
                        }
                    }

                    // Only one level of nesting is read; sections below a subsection are not
                    // visited.
                    foreach (Section subSection in section.Sections.OrderBy(s => s.Order))
                    {
                        // Subsections are matched against the same full parameter list, so a
                        // parameter listed in both a section and its subsection appears in both.
                        ParameterSection actuatorSubSection = new ParameterSection(subSection.Id, LocalizationManager.Label(subSection), subSection, true);
                        IReadOnlyCollection<BusParameter> blocksProductSubParams = this.SelectedActuator.Actuator.GetParameters().Where(p => subSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                        if (IsBasic)
                        {
                            blocksProductSubParams = blocksProductSubParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                        }
                        if (blocksProductSubParams.Count > 0)
                        {
                            ProductParameterHelper.FillParams(blocksProductSubParams, actuatorSubSection.Parameters, this.Proc, false, false, IsBasic);
                            if (actuatorSubSection.Parameters.Count > 0)
                            {
                                aap.Sections.Add(actuatorSubSection);
                            }
                        }
                    }
                }

                if (aap.Sections.Count > 0)
                {
                    // The first section, in insertion order, starts as the selected one. The
                    // preset list is built with the admin flag from KonamiCode.
                    aap.SelectedSection = aap.Sections.First();
                    aap.Preset = ProductParameterHelper.InitPreset(null, this.SelectedActuator.Actuator, false, KonamiCode.Instance.IsAdmin);

                    this.AllProductParams.AddSorted(aap);
                }
            }
        }

        /// <summary>
        /// Fills actuator channel product parameters.
        /// </summary>
        private void FillActuatorChannelParams()
        {
            // Walks the channels in SelectedActuator.ChannelList as it stands at this moment,
            // which is why rebuilds call TryUpdateChannels before this method.
            foreach (ChannelContainer channelContainer in this.SelectedActuator.ChannelList)
            {
                // One group per channel. It is dropped below if none of its sections keep
                // parameters.
                ActuatorChannelAdvancedParams acap = new ActuatorChannelAdvancedParams(channelContainer);

                /***Product function***/
                foreach (Section section in channelContainer.Function.Channel.Type.Sections.OrderBy(s => s.Order))
                {
                    ParameterSection actuatorSection = new ParameterSection(section.Id, LocalizationManager.Label(section), section);
                    // Parameters come from the channel's function, and sections come from the
                    // channel's type rather than from the product.
                    IReadOnlyCollection<BusParameter> blocksProductParams = channelContainer.Function.GetParameters().Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    if (IsBasic)
                    {
                        blocksProductParams = blocksProductParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                    }
                    if (blocksProductParams.Count > 0)
                    {
                        // The fifth argument is true here and false in the product fills;
                        // otherwise the calls match.
                        ProductParameterHelper.FillParams(blocksProductParams, actuatorSection.Parameters, this.Proc, false, true, IsBasic);

                        if (actuatorSection.Parameters.Count > 0)
                        {
                            acap.Sections.Add(actuatorSection);
                        }
                    }

                    foreach (Section subSection in section.Sections.OrderBy(s => s.Order))
                    {
                        ParameterSection actuatorSubSection = new ParameterSection(subSection.Id, LocalizationManager.Label(subSection), subSection, true);
                        IReadOnlyCollection<BusParameter> blocksProductSubParams = channelContainer.Function.GetParameters().Where(p => subSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                        if (IsBasic)
                        {
                            blocksProductSubParams = blocksProductSubParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                        }
                        if (blocksProductSubParams.Count > 0)
                        {
                            ProductParameterHelper.FillParams(blocksProductSubParams, actuatorSubSection.Parameters, this.Proc, false, true, IsBasic);

                            if (actuatorSubSection.Parameters.Count > 0)
                            {
                                acap.Sections.Add(actuatorSubSection);
                            }
                        }
                    }
                }

                if (acap.Sections.Count > 0)
                {
                    acap.SelectedSection = acap.Sections.Count > 0 ? acap.Sections.First() : null;
                    // The preset list comes from the channel function instead of the actuator.
                    acap.Preset = ProductParameterHelper.InitChannelPreset(channelContainer.Function, false, KonamiCode.Instance.IsAdmin);

                    this.AllProductParams.AddSorted(acap);
                }
            }
        }

        /// <summary>
        /// Decide will preset combobox selection change operation be executed or not.
        /// </summary>
        /// <returns>True if preset is filled for product and channel.</returns>
        private bool PresetSelectionChangedCanExecute()
        {
            // Requires a selected group whose preset has a chosen item and at least one possible
            // item; otherwise the execute method, which dereferences all of these, is not run.
            return this.SelectedAdvancedParameter != null
                   && this.SelectedAdvancedParameter.Preset != null
                   && this.SelectedAdvancedParameter.Preset.SelectedItem != null
                   && this.SelectedAdvancedParameter.Preset.PossibleItems.Count > 0;
        }

        /// <summary>
        /// Preset selection changed operation.
        /// </summary>
        private void PresetSelectionChangedExecute()
        {
            // "None" is the value the parameter-edit path writes after a manual change. Choosing
            // it applies nothing and skips the rebuild.
            if (this.SelectedAdvancedParameter.Preset.SelectedItem.Value == "None")
            {
                return;
            }

            ////product selected
            ChannelContainer channel = null;
            // For the product group, channel stays null, which later makes RefreshAllParams select
            // the first group instead of a channel.
            if (this.SelectedAdvancedParameter is ActuatorAdvancedParams)
            {
                // The preset is applied only when its id differs from the current one; the rebuild
                // below runs in either case.
                if (this.SelectedActuator.Actuator.PresetId != this.SelectedAdvancedParameter.Preset.SelectedItem.Value)
                {
                    ProductParameterHelper.UpdateProductPreset(this.SelectedAdvancedParameter.Preset.SelectedItem.Value, null, this.SelectedActuator.Actuator, this.Proc);
                }
            }
            else
            {
                // channel selected
                channel = ((ActuatorChannelAdvancedParams)this.selectedAdvancedParameter).Channel;
                // The cast through the field is valid because the only other group type is the
                // product group handled above.
                if (channel.Function.PresetId != this.SelectedAdvancedParameter.Preset.SelectedItem.Value)
                {
                    ProductParameterHelper.UpdateChannelPreset(this.SelectedAdvancedParameter.Preset.SelectedItem.Value, channel.Function, false, this.Proc);
                }
            }

            // Rebuilds everything so that values changed by the preset show up. The old section is
            // passed so that the same section can be reselected by Id.
            this.RefreshAllParams(channel, this.SelectedAdvancedParameter.SelectedSection);
        }

        /// <summary>
        /// Perform product commissioning.
        /// </summary>
        private async void CommissionExpressExecute()
        {
            // Because this is async void, no caller can observe a failure, so every exception,
            // including one from the constructor below, is caught here.
            try
            {
                CancellationTokenSource cancelSource = new CancellationTokenSource();
                SModeConfigurator sModeConfigurator = new SModeConfigurator(SelectedActuator.Actuator);

                // Awaited on the calling context, so the message box appears only after
                // configuration finishes.
                await sModeConfigurator.ConfigureForTestingAsync(cancelSource.Token);
                MessageBox.Show("Commissioning done without error");
            }
            catch (Exception ex)
            {
                // Logs the failure with the actuator name, then shows the full exception text to
                // the user.
                logger.Error(ex, "Error while express commissioning for actuator {0}: {1}", this.SelectedActuator.ActuatorName, ex);
                MessageBox.Show("Error : \n" + ex);
            }
        } 

        /// <summary>
        /// Refreshes actuator product parametrs.
        /// </summary>
        /// <param name="selectedChannel">Container for selected actuator channel.</param>
        /// <param name="selectedSection">Actuator product section.</param>
        private void RefreshAllParams(ChannelContainer selectedChannel, ParameterSection selectedSection)
        {
            // Clear all params and fill actuator product params again.
            this.SelectedAdvancedParameter = null;
            // The selection is cleared before the groups are dropped, so bindings never hold a
            // group that has left the collection.
            this.AllProductParams.Clear();
            this.FillActuatorParams();
            // Must run between the two fills, so that the channel fill reads the ChannelList that
            // matches the current activations.
            this.TryUpdateChannels(this.SelectedActuator);
            this.FillActuatorChannelParams();

            if (selectedChannel != null)
            {
                // The groups are new objects, so the previous channel is found again by function
                // Id. The result is null if that function no longer has a group.
                this.SelectedAdvancedParameter = this.AllProductParams.FirstOrDefault(p => p is ActuatorChannelAdvancedParams && ((ActuatorChannelAdvancedParams)p).Channel.Function.Id == selectedChannel.Function.Id);
                if (selectedSection != null && this.SelectedAdvancedParameter != null)
                {
                    // Matched by Id because the section objects were rebuilt; the result is null
                    // if the section was dropped.
                    this.SelectedAdvancedParameter.SelectedSection = this.SelectedAdvancedParameter.Sections.FirstOrDefault(s => s.Id == selectedSection.Id);
                }
            }
            else
            {
                // With no channel given, the first group in sorted order is selected.
                this.SelectedAdvancedParameter = this.AllProductParams.First();
            }
        }

        /// <summary>
        /// Determines if all product parameters value change can happen.
        /// </summary>
        /// <param name="obj">Product parameter container.</param>
        /// <returns>True if selected section for product parameter container has some value.</returns>
        private bool ParamSelectionChangedCanExecute(ProductParameters obj)
        {
            // Pairs channel parameters only with a channel group and product parameters only with
            // the product group. This keeps the cast to ActuatorChannelAdvancedParams in the
            // execute method valid; for example, a channel parameter event arriving while the
            // product group is selected is refused.
            return this.selectedAdvancedParameter != null &&
                   this.selectedAdvancedParameter.SelectedSection != null &&
                   this.selectedAdvancedParameter.SelectedSection.Parameters.Count > 0 &&
                   obj != null && (
                        (obj.IsChannelParam && this.selectedAdvancedParameter is ActuatorChannelAdvancedParams) ||
                        (!obj.IsChannelParam && this.selectedAdvancedParameter is ActuatorAdvancedParams));
        }

        /// <summary>
        /// Method for refreshing actuator product parametrs.
        /// </summary>
        /// <param name="obj">Product parameters container.</param>
        private void ParamSelectionChangedExecute(ProductParameters obj)
        {
            //Execute validation checks. If false return
            if (!ProductParameterHelper.SelectedParamUpdated(obj, false, this.Proc)) { return; }

            // Channel edit: the function is updated and the whole list is rebuilt, because the
            // edit can change datapoints and connected power devices.
            if (obj.IsChannelParam)
            {
                ChannelContainer container = ((ActuatorChannelAdvancedParams)this.SelectedAdvancedParameter).Channel;
                // Marks the channel as no longer matching any preset.
                container.Function.PresetId = "None";
                BusFunctionDesigner.ModifyBusFunction(container.Function);
                container.UpdateDatapoints();

                this.SelectedAdvancedParameter.SelectedSection.Parameters.Clear();

                // Power devices wired to this function get the changed function applied again.
                if (container.Function.IsConnected)
                {
                    foreach (PowerDevice pd in container.Function.GetConnectedFunctions())
                    {
                        PowerDesigner.ApplyToPowerDevice(container.Function, pd);
                    }
                }

                // Rebuilds everything and keeps the selection on this channel and section by Id;
                // the method returns here and skips the channel regeneration below.
                this.RefreshAllParams(container, this.SelectedAdvancedParameter.SelectedSection);
                return;
            }
            else
            {
                // Kept so the section can be found again by Id after its parameters are rebuilt.
                ParameterSection selectedSection = this.SelectedAdvancedParameter.SelectedSection;
                // A manual change means the actuator no longer matches a preset.
                this.SelectedActuator.Actuator.PresetId = "None";
                BusDeviceDesigner.ModifyDevice(this.SelectedActuator.Actuator);
                // The preset list is rebuilt because PresetId changed.
                this.SelectedAdvancedParameter.Preset = ProductParameterHelper.InitPreset(null, this.SelectedActuator.Actuator, false, KonamiCode.Instance.IsAdmin);


                /***Product***/
                this.SelectedAdvancedParameter.SelectedSection.Parameters.Clear();
                // Only the selected section is rebuilt in place, from its CoreSection; the other
                // product sections keep their entries.
                IReadOnlyCollection<BusParameter> blocksProductParams = this.SelectedActuator.Actuator.GetParameters().Where(p => this.selectedAdvancedParameter.SelectedSection.CoreSection.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                if (IsBasic)
                {
                    blocksProductParams = blocksProductParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                }
                if (blocksProductParams.Count > 0)
                {
                    this.selectedAdvancedParameter.SelectedSection.Parameters.Clear();
                    ProductParameterHelper.FillParams(blocksProductParams, this.selectedAdvancedParameter.SelectedSection.Parameters, this.Proc, false, false, IsBasic);
                }

                // Looks up the section saved above by Id in the same Sections list and assigns it
                // again.
                this.SelectedAdvancedParameter.SelectedSection = this.SelectedAdvancedParameter.Sections.FirstOrDefault(s => s.Id == selectedSection.Id);
            }

            // After a product edit, every channel group is removed. ToList takes a snapshot first,
            // because removing items from AllProductParams while enumerating it directly would
            // throw.
            foreach (ActuatorChannelAdvancedParams channelParam in this.AllProductParams.Where(p => p is ActuatorChannelAdvancedParams).ToList())
            {
                ProductAdvancedParameters appToDelete = this.AllProductParams.FirstOrDefault(p => p is ActuatorChannelAdvancedParams && ((ActuatorChannelAdvancedParams)p).Channel.Id == channelParam.Channel.Id);
                this.AllProductParams.Remove(appToDelete);
            }

            // Channels are brought in line with any changed activations, then channel groups are
            // rebuilt; the product group stays where it is.
            this.TryUpdateChannels(this.SelectedActuator);
            this.FillActuatorChannelParams();
        }

        /// <summary>
        /// Method for updating params
        /// </summary>
        private void UpdateProductParams()
        {
            // Adds freshly built top-level product sections into the selected group, cast as a
            // product group, through AddSorted; subsections are not included.
            if (this.SelectedActuator != null)
            {
                ActuatorAdvancedParams aap = this.selectedAdvancedParameter as ActuatorAdvancedParams;

                /***Product***/
                foreach (Section section in this.SelectedActuator.Actuator.Product.Sections.OrderBy(s => s.Order))
                {
                    ParameterSection actuatorSection = new ParameterSection(section.Id, LocalizationManager.Label(section), section);
                    IReadOnlyCollection<BusParameter> blocksProductParams = this.SelectedActuator.Actuator.GetParameters().Where(p => section.Parameters.Any(sp => sp.Id == p.Definition.Id)).ToList();
                    if (IsBasic)
                    {
                        blocksProductParams = blocksProductParams.Where(p => p.Definition != null && p.Definition.IsBasic).ToList();
                    }
                    if (blocksProductParams.Count > 0)
                    {
                        ProductParameterHelper.FillParams(blocksProductParams, actuatorSection.Parameters, this.Proc, false, false, IsBasic);

                        if (actuatorSection.Parameters.Count > 0)
                        {
                            aap.Sections.AddSorted(actuatorSection);
                        }
                    }
                }
                // Selects the first section, or null when the group has none.
                aap.SelectedSection = aap.Sections.Count > 0 ? aap.Sections.First() : null;
            }
        }

        /// <summary>
        /// Checks if changed was made on product and if it is, updates datapoints and panels with that change
        /// </summary>
        /// <param name="selectedProduct">Currently selected product - actuator.</param>
        public void TryUpdateChannels(ActuatorViewModel selectedProduct)
        {
            // Does nothing unless the processor reports changed function activations. After any of
            // the three branches below, TotalChannelNumber is set to the count of visible
            // channels, as text.
            if (this.Proc != null && Proc.HasFunctionActivationsChanged)
            {
                List<ChannelContainer> newChannelList = new List<ChannelContainer>();
                var functions = selectedProduct.Actuator.GetFunctions();
                // Channel numbers count only bus functions, starting at 1. For example, functions
                // [bus, other, bus] give channels 1 and 2, and the other function is logged and
                // skipped.
                int i = 1;
                foreach (var f in functions)
                {
                    if (f is BusFunction)
                    {
                        newChannelList.Add(new ChannelContainer(f, f.Id, selectedProduct, i));
                        i = i + 1;
                    }
                    else
                    {
                        logger.Error("ParamSelectionChangedExecute : funct is not a BusFunction");
                    }
                }

                // The three branches compare the old and new channel counts. More channels add new
                // identities, fewer channels remove vanished ones, and an equal count swaps
                // containers by channel number.
                int oldCount = selectedProduct.ChannelList.Count;
                int newCount = newChannelList.Count;

                if (oldCount < newCount)
                {
                    // If old list is less then the new one we need to add another channel
                    foreach (var channel in selectedProduct.ChannelList)
                    {
                        // For a channel whose Identity is absent from the new list and that
                        // carries a load, the load's panel is cleared and the function's first
                        // panel connector, if any, is deleted.
                        if (channel.IsLoadAdded && newChannelList.FirstOrDefault(c => c.Identity == channel.Identity) == null)
                        {
                            // Delete LoadAdded 
                            PowerDesigner.SetPanel(channel.LoadAdded.Load, null);

                            // we have to remove channel panel too
                            Domain panel = selectedProduct.Panel.DomainPanel;
                            PanelConnector connector = channel.Function.GetPanelConnectors().FirstOrDefault();
                            if (connector != null)
                            {
                                PanelDesigner.DeletePanelConnector(panel, connector);
                            }
                        }
                    }
                    

                    foreach (var channel in newChannelList)
                    {
                        // Only identities not already present are added; existing containers are
                        // kept as they are.
                        if (selectedProduct.ChannelList.All(c => c.Identity != channel.Identity))
                        {
                            selectedProduct.ChannelList.AddSorted(channel);
                        }
                    }
                }
                else if (oldCount > newCount)
                {
                    // Collects the Identity of every vanished channel, then removes them after the
                    // loop, because removing from ChannelList during the foreach would throw.
                    List<int> toRemove = new List<int>();
                    // If old list is bigger then the new one some of chanels need to be removed
                    foreach (var channel in selectedProduct.ChannelList)
                    {
                        if (newChannelList.FindIndex(c => c.Identity == channel.Identity) < 0)
                        {
                            // A vanished channel with a load first has its load and panel
                            // connector detached, as in the growing branch.
                            if (channel.IsLoadAdded)
                            {
                                // Delete LoadAdded 
                                PowerDesigner.SetPanel(channel.LoadAdded.Load, null);

                                // we have to remove channel panel too
                                Domain panel = selectedProduct.Panel.DomainPanel;
                                PanelConnector connector = channel.Function.GetPanelConnectors().FirstOrDefault();
                                if (connector != null)
                                {
                                    PanelDesigner.DeletePanelConnector(panel, connector);
                                }
                            }
                            toRemove.Add(channel.Identity);
                        }
                    }

                    // Remove channels by id
                    selectedProduct.ChannelList.Where(c => toRemove.Contains(c.Identity)).ToList().All(c => selectedProduct.ChannelList.Remove(c));
                }
                else
                {

                    // Equal counts: each new container replaces the old one with the same
                    // ChannelNb.
                    ObservableCollection<ChannelContainer> updatedCollection = new ObservableCollection<ChannelContainer>();
                    // If lists are same size substitution needs to be made
                    foreach (var channel in newChannelList)
                    {
                        var existing = selectedProduct.ChannelList.FirstOrDefault(c => c.ChannelNb == channel.ChannelNb);
                        if (existing == null)
                        {
                            // An unmatched number is logged and skipped, so the rebuilt list can
                            // be shorter than newChannelList.
                            logger.Warn(string.Format("Channel {0} not found.", channel.ChannelNb));
                            continue;
                        }
                        else
                        {
                            if (existing.IsLoadAdded)
                            {
                                // The load moves to the new container only if it can connect to
                                // the new function. Example: the old channel 2 has a load but is
                                // not connectable to the new channel 2's function, so its panel is
                                // cleared, the old function's connector is deleted and the new
                                // container starts without a load.
                                if (PowerDesigner.IsConnectable(existing.LoadAdded.Load, channel.Function) != ConnectabilityStatus.Ok)
                                {
                                    // Delete LoadAdded 
                                    PowerDesigner.SetPanel(existing.LoadAdded.Load, null);

                                    // we have to remove channel panel too
                                    Domain panel = selectedProduct.Panel.DomainPanel;
                                    PanelConnector connector = existing.Function.GetPanelConnectors().FirstOrDefault();
                                    if (connector != null)
                                    {
                                        PanelDesigner.DeletePanelConnector(panel, connector);
                                    }
                                }
                                else
                                {
                                    channel.LoadAdded = existing.LoadAdded;
                                }
                            }

                            updatedCollection.Add(channel);
                        }
                    }
                    // All old container objects are replaced; the new ones are re-added through
                    // AddSorted.
                    selectedProduct.ChannelList.Clear();
                    foreach (var channel in updatedCollection)
                    {
                        selectedProduct.ChannelList.AddSorted(channel);
                    }
                }

                // update the count
                selectedProduct.TotalChannelNumber = (selectedProduct.ChannelList.Count(c => c.IsVisible)).ToString();
            }
        }

        #endregion

    }
}
