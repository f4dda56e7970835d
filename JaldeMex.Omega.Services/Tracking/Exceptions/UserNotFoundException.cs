/*
 * Exception type carrying no message or data beyond the base Exception.
 */
using System;

namespace JaldeMex.Omega.Services.Tracking.Exceptions
{
    public class UserNotFoundException : Exception
    {
        public UserNotFoundException():base()
        {
        }
    }
}
