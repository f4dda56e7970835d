using System;

namespace JaldeMex.Omega.Services.KnxTopology.Exceptions
{
    /// <summary>
    /// the exception of the MissingModelTopologyException
    /// </summary>
    public class MissingModelTopologyException : Exception
    {
        /// <summary>
        /// Holds the model passed to the constructor. The exception message is left at the default.
        /// </summary>
        public string Model;
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingModelTopologyException"/> class.
        /// </summary>
        public MissingModelTopologyException(string model)
        {
            Model = model;
        }
    }
}
