using System.Collections.ObjectModel;
using JaldeMex.Omega.Services.Resources;

namespace JaldeMex.Omega.Services.KnxTopology.Models
{
    /// <summary>
    /// The segment configuration for the knx topology report
    /// </summary>
    public class KnxSegment : KnxTopologyConfig
    {
        private ObservableCollection<KnxDevice> devices;
        private KnxDevice powerSupply;
        private KnxDevice repeater;
        private double consumption;

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        /// <value>
        /// The devices.
        /// </value>
        public ObservableCollection<KnxDevice> Devices
        {
            get { return devices; }
            set
            {
                devices = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the power supply.
        /// </summary>
        /// <value>
        /// The power supply.
        /// </value>
        public KnxDevice PowerSupply
        {
            get { return powerSupply; }
            set
            {
                powerSupply = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the repeater.
        /// </summary>
        /// <value>
        /// The repeater.
        /// </value>
        public KnxDevice Repeater
        {
            get { return repeater; }
            set
            {
                repeater = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the consumption.
        /// </summary>
        /// <value>
        /// The consumption.
        /// </value>
        public double Consumption
        {
            get { return consumption; }
            set
            {
                consumption = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KnxSegment" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public KnxSegment(int id)
        {
            // The id also appears in Name, which is fixed at construction.
            Id = id;
            Name = Resources_Topology.txtSegment + " " + id;
            // The segment starts empty, with PowerSupply and Repeater left null.
            devices = new ObservableCollection<KnxDevice>();
        }
    }
}
