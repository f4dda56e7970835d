/*
 * Exception for backup failures, carrying a message and the exception that caused it.
 */
using System;

namespace JaldeMex.Omega.UI.Commissioning.Backup
{
    public class BackupException : Exception
    {
        /// <summary>
        /// The only constructor, so every instance must be given both values.
        /// </summary>
        public BackupException(string message, Exception inner): base (message, inner) { }
    }
}
