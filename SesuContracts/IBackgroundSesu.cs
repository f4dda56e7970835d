using System;
using System.ServiceModel;

namespace JaldeMex.SoftwareUpdate
{
    /// <summary>
    /// Bindings without session support are rejected when this contract is hosted or a channel is
    /// opened, so both sides need a session-capable binding.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBackgroundSesu
    {
        /// <summary>
        /// This method can be called by an application to make sure the other one is still running.
        /// </summary>
        /// <param name="pid">The PID of the one who calls the method.</param>
        /// <returns>True on success, false on failure.</returns>
        [OperationContract]
        Boolean Ping(int pid);

        /// <summary>
        /// Evaluates the passed command line of a 2nd instance, start of 2nd instance must be blocked
        /// </summary>
        /// <param name="args">The command lines.</param>
        /// <returns>True on success, false on failure.</returns>
        [OperationContract]
        Boolean EvaluateCommandLine(string[] args);
    }
}
