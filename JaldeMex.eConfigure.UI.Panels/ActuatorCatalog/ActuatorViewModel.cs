/*
 * Backs the catalog view of one bus actuator placed in a panel, either by creating a new device
 * from a catalog product (first constructor, through AddKnxDevice) or by wrapping an existing
 * device from the model (second constructor, then UpdateProductFromCore). Both paths fill
 * Actuator, Functions and ChannelList, with one ChannelContainer per function, and then run
 * ComputeBasicParameters, which needs those three set, to decide whether any basic parameter
 * exists. Name changes flow through ActuatorName into the device and are committed with
 * BusDeviceDesigner.ModifyDevice. The ShowDetails flag is stored per installation as a project
 * blob keyed by the device id, and a change handler saves it on each later change.
 */
using NLog;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Controls.Parameters;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.CommonProtocol;
using JaldeMex.Omega.Services.KnxTopology;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.ProjectManagement.UiState;
using JaldeMex.Omega.UI.Panels.ActuatorParameters;
using JaldeMex.Omega.UI.Panels.Actuators;
using JaldeMex.Omega.UI.Panels.Domains;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using CatalogProduct = Welsaria.Omega.Core.Library.Catalog.CatalogProduct;
using Panel = JaldeMex.Omega.UI.Panels.Domains.Panel;
using Section = Welsaria.Omega.Core.Library.Commons.Section;

namespace JaldeMex.Omega.UI.Panels.ActuatorCatalog
{
    /// <summary>
    /// Derives from CatalogProductViewModel; the creating constructor passes the catalog product to
    /// the base, while the loading constructor uses the base's parameterless constructor.
    /// </summary>
    public class ActuatorViewModel : CatalogProductViewModel
    {
        private string actuatorName;
        private string actuatorModel;
        private bool showDetails;
        private ImageSource image;
        /// <summary>
        /// Device this view model edits; it stays null until AddKnxDevice or UpdateProductFromCore
        /// assigns it, and its Id keys the UI-state blob.
        /// </summary>
        private BusDevice actuator;
        private Product product;
        private ActuatorParameterViewModel actuatorParams;
        /// <summary>
        /// Count of visible channels, kept as text for display.
        /// </summary>
        private string totalNumberchannel;
        private bool isActuatorWithBasicParameters;
        /// <summary>
        /// Owning panel; its Actuators list is scanned when a new name is numbered.
        /// </summary>
        private readonly Panels.Domains.Panel panel;
        /// <summary>
        /// Installation captured at construction; it scopes both saving and reading of the UI-state
        /// blob.
        /// </summary>
        private readonly Installation installation;
        /// <summary>
        /// One entry per bus function of the device, in the order GetFunctions returns them.
        /// </summary>
        private ObservableCollection<ChannelContainer> channelList;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets or sets actuator name
        /// </summary>
        public string ActuatorName
        {
            get
            {
                return this.actuatorName;
            }

            set
            {
                // Null or empty values are ignored, so both the field and the device keep their
                // last name.
                if (!string.IsNullOrEmpty(value))
                {
                    this.actuatorName = value;
                    this.OnPropertyChanged("ActuatorName");

                    // With a device attached, the name is written to it and committed through the
                    // designer; UpdateProductFromCore assigns the device's own name, so it also
                    // triggers a ModifyDevice call.
                    if (this.Actuator != null)
                    {
                        this.Actuator.Name = this.actuatorName;
                        BusDeviceDesigner.ModifyDevice(this.Actuator);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets actuator model
        /// </summary>
        public string ActuatorModel
        {
            get
            {
                return this.actuatorModel;
            }

            set
            {
                // Stores the value without raising PropertyChanged.
                if (this.actuatorModel != value)
                {
                    this.actuatorModel = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets actuator
        /// </summary>
        public BusDevice Actuator
        {
            get
            {
                return this.actuator;
            }

            set
            {
                this.actuator = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it shows the component details
        /// </summary>
        public bool ShowDetails
        {
            get
            {
                return this.showDetails;
            }

            set
            {
                // Notifies only on a real change, and that notification is what
                // ActuatorViewModel_PropertyChanged turns into a saved UI-state blob.
                if (value != this.showDetails)
                {
                    this.showDetails = value;
                    this.OnPropertyChanged("ShowDetails");
                }
            }
        }

        /// <summary>
        /// Gets or sets a parent domain name
        /// </summary>
        public string ParentName
        {
            get; set;
        }

        public ImageSource Image
        {
            get
            {
                return this.image;
            }

            set
            {
                this.image = value;
            }
        }

        /// <summary>
        /// Get the the list of channel
        /// </summary>
        public ObservableCollection<ChannelContainer> ChannelList
        {
            get
            {
                return this.channelList;
            }

            set
            {
                // Always notifies, even when the same collection instance is assigned again.
                this.channelList = value;
                this.OnPropertyChanged("ChannelList");
            }
        }

        /// <summary>
        /// Gets or sets the functions list of the devices.
        /// </summary>
        public IReadOnlyCollection<BusFunction> Functions { get; private set; }

        /// <summary>
        /// Gets or sets the product of the device.
        /// </summary>
        public Product Product
        {
            get
            {
                return this.product;
            }

            set
            {
                this.product = value;
            }
        }

        /// <summary>
        /// Gets or sets the parameters of the actuator.
        /// </summary>
        public ActuatorParameterViewModel ActuatorParams
        {
            get
            {
                return this.actuatorParams;
            }

            set
            {
                // Notifies on every assignment; the creating constructor writes the field directly
                // and raises no notification.
                this.actuatorParams = value;
                this.OnPropertyChanged("ActuatorParams");
            }
        }

        /// <summary>
        /// Gets the total number of channel.
        /// </summary>
        public string TotalChannelNumber
        {
            get
            {
                return this.totalNumberchannel;
            }

            set
            {
                // Notifies only when the text differs from the stored value.
                if (this.totalNumberchannel != value)
                {
                    this.totalNumberchannel = value;
                    this.OnPropertyChanged("TotalChannelNumber");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether at least one channel as basic parameters
        /// </summary>
        public bool IsActuatorWithBasicParameters
        {
            get
            {
                return this.isActuatorWithBasicParameters;
            }

            set
            {
                if (this.isActuatorWithBasicParameters != value)
                {
                    this.isActuatorWithBasicParameters = value;
                    this.OnPropertyChanged("IsActuatorWithBasicParameters");
                }
            }
        }

        /// <summary>
        /// Read-only; set once by either constructor.
        /// </summary>
        public Panel Panel
        {
            get { return this.panel; }
        }

        /// <summary>
        /// This method will add an actuator bus device to the core.
        /// </summary>
        /// <param name="domain">The domain holding the device.</param>
        /// <param name="productModel">Prodcut model.</param>
        /// <param name="tempActuatorName">Actuator name.</param>
        public void AddKnxDevice(Domain domain, CatalogProduct productModel, string tempActuatorName)
        {
            var installation = InstallationDesigner.GetInstallation();

            // create a default line (0)
            var defaultLine = KnxTopologyManager.CreateLine(0);

            this.Actuator = DeviceHelper.CreateDevice(domain, productModel, tempActuatorName, defaultLine, 4, 0);

            // Functions drive the channel list below and later the per-channel basic-parameter
            // walk.
            this.Functions = this.Actuator.GetFunctions();

            this.ChannelList = new ObservableCollection<ChannelContainer>();

            // Channel numbers passed to ChannelContainer are one-based and follow the order of
            // Functions.
            int i = 1;
            foreach (BusFunction function in this.Functions)
            {
                this.ChannelList.Add(new ChannelContainer(function, function.Id, this, i));
                i++;
            }

            // Counts only visible channels; for example, four functions with one hidden channel
            // give "3".
            this.TotalChannelNumber = this.ChannelList.Where(c => c.IsVisible).Count().ToString();
        }

        /// <summary>
        /// Constructor <see cref="ActuatorViewModel"/>
        /// </summary>
        /// <param name="domain">domain holding the device</param>
        /// <param name="productModel">Prodcut model</param>
        /// <param name="panel">panel reference</param>
        public ActuatorViewModel(Domain domain, CatalogProduct productModel, Panel panel)
            : base(productModel)
        {
            // Stays empty when no catalog product is given, so the name is then numbered with an
            // empty prefix.
            string actuatorShortLabel = string.Empty;
            this.panel = panel;

            if (productModel != null)
            {
                // The device must exist before the label is read, because the label comes from the
                // product of the created device.
                this.AddKnxDevice(domain, productModel, actuatorShortLabel);
                actuatorShortLabel = this.actuator.Product.ShortLabel();
                // First throws InvalidOperationException if the catalog product has no template
                // reference; the model text is the template's model, a space, and the short label.
                this.ActuatorModel = productModel.References.First(r => r.IsTemplate).Model + " " + actuatorShortLabel;
                this.Image = ProductImageHelper.LoadImage(productModel.References.First(r => r.IsTemplate).Image);
            }
            else
            {
                logger.Error("trying to add empty actuator");
            }

            // Assigned through the property, so the computed name is also written to the device
            // and committed.
            this.ActuatorName = this.ComputeNextActuatorName(actuatorShortLabel);

            // Written to the field directly, so no ActuatorParams notification is raised here.
            this.actuatorParams = new ActuatorParameterViewModel(this.Actuator);
            // Relies on Actuator and ChannelList, which AddKnxDevice has just filled.
            this.ComputeBasicParameters();

            this.installation = InstallationDesigner.GetInstallation();
            // ShowDetails is set before the handler is attached on the next line, so this default
            // does not write a UI-state blob.
            this.ShowDetails = true;
            this.PropertyChanged += this.ActuatorViewModel_PropertyChanged;
        }

        /// <summary>
        /// Constructor <see cref="ActuatorViewModel"/>
        /// </summary>
        /// <param name="panel">panel reference</param>
        public ActuatorViewModel(Panel panel)
        {
            // Creates no device; Actuator, ChannelList and the other device-derived properties
            // stay unset until UpdateProductFromCore supplies an existing device.
            this.panel = panel;
            this.installation = InstallationDesigner.GetInstallation();
        }

        /// <summary>
        /// Saves the UI state on each ShowDetails change; all other property notifications are
        /// ignored.
        /// </summary>
        private void ActuatorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShowDetails")
            {
                SetActuatorUiState();
            }
        }

        /// <summary>
        /// Update a product model from a busDevice
        /// </summary>
        /// <param name="busDevice">The bus device.</param>
        /// <param name="domain">The domain holding the device.</param>
        public void UpdateProductFromCore(BusDevice busDevice, Domain domain)
        {
            // A null device skips the whole refresh and is only logged below, so every property
            // keeps its previous value.
            if (busDevice != null)
            {
                this.Actuator = busDevice;
                this.Product = this.Actuator.Product;
                // Goes through the setter, so an empty device name leaves the view-model name
                // unchanged.
                this.ActuatorName = this.Actuator.Name;
                this.ActuatorParams = new ActuatorParameterViewModel(this.Actuator);
                // On this path the stored ShowDetails is read before the handler is attached, so
                // restoring the value the first time does not save it back.
                GetActuatorUiState();
                this.PropertyChanged += this.ActuatorViewModel_PropertyChanged;

                //// update image
                var productReference = this.Actuator.CatalogProduct.References.FirstOrDefault(r => r.IsTemplate);

                if (productReference != null)
                {
                    //// update model name
                    if (this.Actuator.Product != null)
                    {
                        // Appends the product's short label only when the device has a product;
                        // otherwise the template model name alone is shown.
                        this.ActuatorModel = productReference.Model + " " + this.Actuator.Product.ShortLabel();
                    }
                    else
                    {
                        this.ActuatorModel = productReference.Model;
                    }

                    this.Image = ProductImageHelper.LoadImage(productReference.Image, true, ImageSize.Medium, true);
                }

                // A failure is logged with the product id and rethrown; the device, product, name,
                // parameters and image set above stay updated, while the channel list keeps its
                // previous contents.
                try
                {
                    this.Functions = this.Actuator.GetFunctions();
                }
                catch (Exception e)
                {
                    logger.Error(e, "Issue in Actuator.GetFunctions() for actuator {0}.\n{1}", this.Actuator.Product.Id, e);
                    throw;
                }

                this.ChannelList = new ObservableCollection<ChannelContainer>();
                int i = 1;
                PowerDevice loadDevice;
                foreach (BusFunction function in this.Functions)
                {
                    // Channel numbers are one-based, in the order of Functions, as in
                    // AddKnxDevice.
                    var channel = new ChannelContainer(function, function.Id, this, i);
                    i++;
                    IEnumerable<PanelConnector> panelConnectors = function.GetPanelConnectors();
                    loadDevice = new PowerDevice();
                    if (panelConnectors != null && panelConnectors.Any() && panelConnectors.First() != null)
                    {
                        // Each connector with no power device attached is removed from its domain
                        // through PanelDesigner.
                        foreach (PanelConnector panelConnector in panelConnectors)
                        {
                            if (panelConnector.GetPowerDevices(true).FirstOrDefault() == null)
                            {
                                PanelDesigner.DeletePanelConnector(panelConnector.Domain, panelConnector);
                            }
                        }

                        // The load shown for the channel is the first power device of the first
                        // connector; when none is found, the channel is added without LoadAdded.
                        PanelConnector panelConnectorModel = panelConnectors.FirstOrDefault();
                        if (panelConnectorModel != null)
                        {
                            loadDevice = panelConnectorModel.GetPowerDevices(true).FirstOrDefault();
                        }

                        if (loadDevice != null && (this.ChannelList != null))
                        {
                            LoadsProductViewModel load = new LoadsProductViewModel(loadDevice);
                            channel.LoadAdded = load;
                            channel.Function = function;
                        }
                    }

                    this.ChannelList.Add(channel);
                }

                // Counts only visible channels, the same as in AddKnxDevice.
                this.TotalChannelNumber = this.ChannelList.Where(c => c.IsVisible).Count().ToString();

                // Domain type and name joined by a space; domain must not be null on this path.
                this.ParentName = domain.DomainType + " " + domain.Name;

                // Runs after ChannelList is rebuilt, because the channel walk reads every
                // channel's function.
                this.ComputeBasicParameters();
            }

            // Only logs; callers get no exception for a null device.
            if (busDevice == null)
            {
                logger.Error("UpdateProductFromCore : trying to cast a load as a bus device, which is impossible");
            }
        }

        /// <summary>
        /// Compute the next actuator name available
        /// </summary>
        /// <param name="name">actuator name</param>
        /// <returns>the updated actuator name</returns>
        private string ComputeNextActuatorName(string name)
        {
            // Returns the prefix plus one more than the highest trailing number among panel
            // actuators whose name starts with the prefix, or 1 if there are none; gaps are not
            // reused. For example, with prefix "SA", the names "SA 1" and "SA 3" raise max to 2
            // and then 4, which gives "SA 4" in either order.
            int max = 1;
            // Iterates over a snapshot copy of the panel's actuator list.
            foreach (ActuatorViewModel actutorInPanel in this.panel.Actuators.ToList())
            {
                int num;
                // A name counts only when its last space-separated word parses as an integer; for
                // example, "SA x" is skipped.
                if (actutorInPanel.Actuator.Name.StartsWith(name)
                     && int.TryParse(actutorInPanel.Actuator.Name.Split(new char[] { ' ' }).Last(), out num)
                     && num >= max)
                {
                    max = num + 1;
                }
            }

            return name + " " + max;
        }

        /// <summary>
        /// Method use to compute the actuator name
        /// </summary>
        /// <param name="device">the device</param>
        public static void ComputeActuatorName(BusDevice device)
        {
            // Uses the same numbering rule as ComputeNextActuatorName, but scans the TP bus
            // devices of the device's own domain and writes the result directly to the device.
            int max = 1;
            string actuatorShortLabel = device.Product.ShortLabel();

            // A device outside a panel domain is logged and left with its name unchanged and not
            // committed.
            if (device.Domain.DomainType != DomainType.PANEL)
            {
                logger.Error("Device is not in a panel.");
                return;
            }

            foreach (BusDevice actuatorInPanel in device.Domain.GetBusDevices(BusType.TP).ToList())
            {
                int num;
                if (actuatorInPanel.Name.StartsWith(actuatorShortLabel) && int.TryParse(actuatorInPanel.Name.Split(new char[] { ' ' }).Last(), out num) && num >= max)
                {
                    max = num + 1;
                }
            }

            // The new name is committed at once through the designer.
            device.Name = actuatorShortLabel + " " + max;
            BusDeviceDesigner.ModifyDevice(device);
        }

        /// <summary>
        /// Compute the basic parameters
        /// </summary>
        private void ComputeBasicParameters()
        {
            // The flag becomes true when at least one device-level or channel-level section ends
            // up with a filled basic parameter; a section counts only when its definition lists
            // the parameter's id and FillParams actually adds an entry.
            var isActuatorWithBasicParameter = false;
            ActuatorAdvancedParams actuatorAdvancedParams = new ActuatorAdvancedParams(this);
            var activations = new ActivationProcessor(this.Actuator);

            // Device-level sections come from the product, visited in ascending Order.
            foreach (var section in this.Actuator.Product.Sections.OrderBy(s => s.Order))
            {
                var parameterGridSection = new ParameterSection(section.Id, section.Label(), section, false);
                // Parameters without a Definition are skipped; the rest must be marked basic and
                // belong to this section by id.
                var parameters = this.Actuator.GetParameters(true).Where(p => p.Definition != null
                                && p.Definition.IsBasic == true
                                && section.Parameters.Any(sp => sp.Id == p.Definition.Id))
                                .ToList();

                if (parameters.Count > 0)
                {
                    ProductParameterHelper.FillParams(parameters, parameterGridSection.Parameters, activations, false, false, true);
                    if (parameterGridSection.Parameters.Count > 0)
                    {
                        actuatorAdvancedParams.Sections.Add(parameterGridSection);
                    }
                }

                // Only one level of subsections is visited, and deeper nesting is not walked.
                foreach (var subSection in section.Sections.OrderBy(s => s.Order))
                {
                    var subParameterGridSection = new ParameterSection(subSection.Id, subSection.Label(), subSection, true);
                    var subParameters = this.Actuator.GetParameters(true).Where(p => p.Definition != null
                                && p.Definition.IsBasic == true
                                && subSection.Parameters.Any(sp => sp.Id == p.Definition.Id))
                                .ToList();

                    if (subParameters.Count > 0)
                    {
                        ProductParameterHelper.FillParams(subParameters, subParameterGridSection.Parameters, activations, false, true, true);
                        if (subParameterGridSection.Parameters.Count > 0)
                        {
                            actuatorAdvancedParams.Sections.Add(subParameterGridSection);
                        }
                    }
                }
            }

            // Holds the device-level result before the channels are checked.
            isActuatorWithBasicParameter = actuatorAdvancedParams.Sections.Count > 0;

            // Repeats the same section and subsection walk for each channel, using its channel
            // type's sections against its function's parameters.
            foreach (ChannelContainer channel in this.ChannelList)
            {
                var channelAdvancedParams = new ActuatorChannelAdvancedParams(channel);

                foreach (Section section in channel.Function.Channel.Type.Sections.OrderBy(s => s.Order))
                {
                    var parameterGridSection = new ParameterSection(section.Id, section.Label(), section, false);
                    var parameters = channel.Function.GetParameters(true).Where(p => p.Definition != null
                                    && p.Definition.IsBasic == true
                                    && section.Parameters.Any(sp => sp.Id == p.Definition.Id))
                                    .ToList();

                    if (parameters.Count > 0)
                    {
                        ProductParameterHelper.FillParams(parameters, parameterGridSection.Parameters, activations, false, true, true);
                        if (parameterGridSection.Parameters.Count > 0)
                        {
                            channelAdvancedParams.Sections.Add(parameterGridSection);
                        }
                    }

                    foreach (var subSection in section.Sections.OrderBy(s => s.Order))
                    {
                        var subParameterGridSection = new ParameterSection(subSection.Id, subSection.Label(), subSection, true);
                        var subParameters = channel.Function.GetParameters(true).Where(p => p.Definition != null
                                    && p.Definition.IsBasic == true
                                    && subSection.Parameters.Any(sp => sp.Id == p.Definition.Id))
                                    .ToList();

                        if (subParameters.Count > 0)
                        {
                            ProductParameterHelper.FillParams(subParameters, subParameterGridSection.Parameters, activations, false, true, true);
                            if (subParameterGridSection.Parameters.Count > 0)
                            {
                                channelAdvancedParams.Sections.Add(subParameterGridSection);
                            }
                        }
                    }
                }

                // Once true, the flag stays true for the remaining channels.
                isActuatorWithBasicParameter = isActuatorWithBasicParameter || channelAdvancedParams.Sections.Count > 0;
            }

            // The setter notifies only when the computed value differs from the current one.
            this.IsActuatorWithBasicParameters = isActuatorWithBasicParameter;
        }

        /// <summary>
        /// Store the UI state of the actuator for a project
        /// </summary>
        private void SetActuatorUiState()
        {
            // Saved in the installation captured at construction, under a blob id derived from the
            // device id, so actuator must already be set.
            ActuatorUiState uiState = new ActuatorUiState(this.ShowDetails);
            ProjectManagerService.SaveBlob(this.installation, BlobIdentifiers.GetActuatorsUiStateBlobId(this.actuator.Id), uiState);
        }

        /// <summary>
        /// Get the UI state of the actuator for a project
        /// </summary>
        private void GetActuatorUiState()
        {
            object uiState = ProjectManagerService.GetBlob<ActuatorUiState>(this.installation, BlobIdentifiers.GetActuatorsUiStateBlobId(this.actuator.Id));
            // When no blob is stored, details are shown by default.
            if (uiState == null)
            {
                this.ShowDetails = true;
                return;
            }

            var actuatorUiState = uiState as ActuatorUiState;
            // A blob that is not an ActuatorUiState also falls back to true; setting ShowDetails
            // here notifies, and if the change handler is already attached, the value is saved
            // again.
            this.ShowDetails = actuatorUiState == null || actuatorUiState.ShowDetails;
        }
    }
}
