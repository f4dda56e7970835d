using JaldeMex.Omega.Services.Resources;
using System.Collections.ObjectModel;

namespace JaldeMex.Omega.Services.KnxTopology.Models
{
    /// <summary>
    /// The area configuration for the knx topology report
    /// </summary>
    public class KnxArea : KnxTopologyConfig
    {
        /// <summary>
        /// The same collection instance is kept for the object's life. Changes to its contents are
        /// reported through CollectionChanged, not OnPropertyChanged.
        /// </summary>
        private ObservableCollection<KnxLine> lines;
        private bool hasParticipant;
        private KnxDevice lineCoupler;
        private KnxDevice powerSupply;


        /// <summary>
        /// Gets the lines
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public ObservableCollection<KnxLine> Lines { get { return lines; } }

        /// <summary>
        /// Gets or sets the has participant.
        /// </summary>
        /// <value>
        /// The has participant.
        /// </value>
        public bool HasParticipant

        {
            get { return hasParticipant; }
            set
            {
                hasParticipant = value;
                OnPropertyChanged();
            }
        }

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
        /// Initializes a new instance of the <see cref="KnxArea" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public KnxArea(int id)
        {
            Id = id;
            // Name is built from the resource text and the id once, here, and is not refreshed if
            // Id changes later. For example, id 2 gives the area text followed by " 2".
            Name = Resources_Topology.txtArea + " " + id;
            lines = new ObservableCollection<KnxLine>();
            // Set through the field, so construction raises no change notification.
            hasParticipant = false;
        }

    }
}
