using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Services.Resources;
using System.Collections.ObjectModel;

namespace JaldeMex.Omega.Services.KnxTopology.Models
{
    /// <summary>
    /// The line configuration for the knx topology report
    /// </summary>
    public class KnxLine : KnxTopologyConfig
    {
        /// <summary>
        /// LineModel, LineCoupler and PowerSupply stay null until they are assigned.
        /// </summary>
        private Line lineModel;
        private ObservableCollection<KnxSegment> segments;
        private KnxDevice lineCoupler;
        private KnxDevice powerSupply;

        /// <summary>
        /// Gets or sets the line model.
        /// </summary>
        /// <value>
        /// The line model.
        /// </value>
        public Line LineModel
        {
            get { return lineModel; }
            set
            {
                lineModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the segments.
        /// </summary>
        /// <value>
        /// The segments.
        /// </value>
        public ObservableCollection<KnxSegment> Segments { get { return segments; } }

        /// <summary>
        /// Gets or sets the line coupler.
        /// </summary>
        /// <value>
        /// The line coupler.
        /// </value>
        public KnxDevice LineCoupler
        {
            get { return lineCoupler; }
            set
            {
                lineCoupler = value;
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
        /// Initializes a new instance of the <see cref="KnxLine" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public KnxLine(int id)
        {
            // Name pairs the localized line text with the id, and it is not updated if Id is
            // reassigned.
            Id = id;
            Name = Resources_Topology.txtLine + " " + id;
            // Segments is get-only, so this instance is the one bindings see for the line's whole
            // life.
            segments = new ObservableCollection<KnxSegment>();
        }
    }
}
