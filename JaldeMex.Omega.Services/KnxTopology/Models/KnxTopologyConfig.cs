using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Services.KnxTopology.Models
{
    /// <summary>
    /// The Topology configuration for the knx topology report
    /// </summary>
    public abstract class KnxTopologyConfig : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Id and Name are shared by areas, lines and segments.
        /// </summary>
        private int id;
        private string name;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id
        {
            get { return id; }
            // Each set calls OnPropertyChanged even when the value is unchanged.
            set { id = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(); }
        }
    }
}
