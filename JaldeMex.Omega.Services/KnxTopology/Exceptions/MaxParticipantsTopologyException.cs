using System;

namespace JaldeMex.Omega.Services.KnxTopology.Exceptions
{
    /// <summary>
    /// the exception of the MaxParticipantsTopologyException
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class MaxParticipantsTopologyException : Exception
    {
        /// <summary>
        /// Gets or sets a value indicating whether [maximum on l ine].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [maximum on line]; otherwise, <c>false</c>.
        /// </value>
        public bool MaxOnLIne { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="MaxParticipantsTopologyException"/> class.
        /// </summary>
        public MaxParticipantsTopologyException()
        {
        }
    }
}
