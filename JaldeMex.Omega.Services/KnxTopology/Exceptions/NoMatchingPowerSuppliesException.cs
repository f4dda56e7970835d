/*
 * Exception carrying no extra data; its type alone identifies the condition.
 */
using System;

namespace JaldeMex.Omega.Services.KnxTopology.Exceptions
{
    public class NoMatchingPowerSuppliesException : Exception
    {
        public NoMatchingPowerSuppliesException()
        {
        }
    }
}
