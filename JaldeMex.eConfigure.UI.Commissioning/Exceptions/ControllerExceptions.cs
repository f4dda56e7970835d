using System;
using JaldeMex.Omega.Services.Controllers;

namespace JaldeMex.Omega.UI.Commissioning.Exceptions
{
    /// <summary>
    /// The controller refused the password (401).
    /// </summary>
    public class PaswordException : Exception
    {
        public PaswordException(string message) : base(message) { }
    }

    /// <summary>
    /// The controller found is not of the type configured for the project.
    /// </summary>
    public class ControllerTypeException : Exception
    {
        public EnumControllerType Type { get; set; }
    }
}
