using System;

namespace JaldeMex.Omega.Services.KnxTopology.Exceptions
{
    /// <summary>
    /// the exception of the RedundantPowerSuppliesException
    /// </summary>
    public class RedundantPowerSuppliesException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RedundantPowerSuppliesException"/> class.
        /// </summary>
        public RedundantPowerSuppliesException()
        {
        }
    }
}
