using System;

namespace JaldeMex.Omega.Services.KnxTopology.Exceptions
{
    /// <summary>
    /// the exception of the MaxPowerTopologyException
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class MaxPowerTopologyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxPowerTopologyException" /> class.
        /// </summary>
        public MaxPowerTopologyException()
        {
        }
    }
}
