using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.Events;
using JaldeMex.Omega.UI.Panels.Actuators;
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using JaldeMex.Omega.UI.Panels.Resources;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JaldeMex.Omega.UI.Panels.Domains
{
    /// <summary>
    /// This class represet a Panel view object to the UI and contain
    /// all information that the UI can handle. Panel is an Omega domain
    /// </summary>
    public class Panel : NotifyPropertyChangedBase
    {

        /// <summary>
        /// Constructor. A panel represent a domain type. 
        /// </summary>
        /// <param name="domainPanel">A domain type panel.</param>
        /// <param name="domFloor">
        /// The floor domain object to which the panel is associated.
        /// </param>
        public Panel(Domain domainPanel, OmegaFloor domFloor = null)
        {
            DomainPanel = domainPanel;

            PanelName = domainPanel.Name ?? Resources_Panel.txtSwitchboard + " 1";

            number = 1;
            Floor = domFloor;

            loadsToConnect = new ObservableCollection<LoadsProductViewModel>();
            actuators = new ObservableCollection<ActuatorViewModel>();
            actuators.CollectionChanged += Actuators_CollectionChanged;
            PropertyChanged += SelectedPanel_PropertyChanged;
        }

        /// <summary>
        /// Constructor. When it's necessary to create a new panel not attached to an existing floor domain.
        /// </summary>
        /// <param name="domFloor">
        /// The floor domain object to which the panel is associated.
        /// If null, the construct receives another argument: The panel number. So the panel is created without domain and cab be attached later.
        /// </param>
        /// <param name="panelNumber">The panel number.</param>
        public Panel(OmegaFloor domFloor = null, int panelNumber = 1)
        {
            PanelName = Resources_Panel.txtSwitchboard + " " + panelNumber;
            Number = panelNumber;
            Floor = domFloor;

            loadsToConnect = new ObservableCollection<LoadsProductViewModel>();
            actuators = new ObservableCollection<ActuatorViewModel>();
            actuators.CollectionChanged += Actuators_CollectionChanged;
            PropertyChanged += SelectedPanel_PropertyChanged;
        }

        /// <summary>
        /// Return or sets the panel name. Null or empty values are ignored.
        /// </summary>
        public string PanelName
        {
            get
            {
                return panelName;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    panelName = value;
                    OnPropertyChanged("PanelName");
                }
            }
        }

        /// <summary>
        /// Return or set the panel number
        /// </summary>
        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// Return or sets the domain associated to panel.
        /// </summary>
        public Domain DomainPanel
        {
            get
            {
                return domainPanel;
            }
            set
            {
                domainPanel = value;
                OnPropertyChanged("DomainPanel");
            }
        }

        /// <summary>
        /// Return or sets the actuators list.
        /// </summary>
        public ObservableCollection<ActuatorViewModel> Actuators
        {
            get
            {
                return actuators;
            }
            set
            {
                actuators = value;
                OnPropertyChanged("Actuators");
            }
        }

        /// <summary>
        /// Return or sets the floor associated to Panel
        /// </summary>
        public OmegaFloor Floor
        {
            get
            {
                return floor;
            }
            set
            {
                floor = value;
            }
        }

        /// <summary>
        /// Returns List of loads associated to actuator.
        /// </summary>
        public ObservableCollection<LoadsProductViewModel> LoadsToConnect
        {
            get { return loadsToConnect; }
        }

        /// <summary>
        /// Retrieves a panel from Core and attaches to view elements.
        /// </summary>
        public void UpdatePanelFromCore()
        {
            Domain core = DomainPanel;

            //Atach the power devices to associates functions
            var devList = core.GetAssociatedPowerDevices();
            foreach (PowerDevice device in devList)
            {
                if (device.GetConnectedFunctions().Count == 0)
                {
                    LoadsProductViewModel loads = new LoadsProductViewModel(device);
                    this.LoadsToConnect.Add(loads);
                }
            }

            //Atach the bus devices to panel
            var devListBus = core.GetBusDevices(BusType.TP);
            foreach (BusDevice device in devListBus)
            {
                if (device.BusType != BusType.TP1_POWER_SUPPLY && !BusDeviceDesigner.IsLineCoupler(device) && !BusDeviceDesigner.IsIpCoupler(device))
                {
                    ActuatorViewModel actuVM = new ActuatorViewModel(this);
                    actuVM.UpdateProductFromCore(device, device.Domain);
                    this.Actuators.Add(actuVM);
                }
            }
        }

        #region Private Members  
        private string panelName;
        private int number;
        private Domain domainPanel;
        private OmegaFloor floor;
        #endregion

        #region Actuators
        private readonly ObservableCollection<LoadsProductViewModel> loadsToConnect;
        private ObservableCollection<ActuatorViewModel> actuators;

        /// <summary>
        /// A new actuator is added.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Arguments received by the event.</param>
        private void Actuators_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EventAggregator.Instance.Publish(new UpdateBomDevicesCountEventMessage());
        }
        #endregion
        #region PropertyChanged Events
        /// <summary>
        /// Property changed in UI that needs to be updated in Core.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void SelectedPanel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DomainPanel == null)
            {
                return;
            }
            DomainPanel.Name = PanelName;
            DomainDesigner.ModifyDomain(DomainPanel);
        }
        #endregion

    }
}
