using System;

namespace JaldeMex.Omega.Common.Controls.Toaster
{
    /// <summary>
    /// A notification to show in the toaster: its criticity, title and message.
    /// </summary>
    public class NotificationToasterEventArgs : EventArgs
    {
        public Criticity Criticity { get; }
        public string Title { get; }
        public string Message { get; }

        public NotificationToasterEventArgs(Criticity criticity, string title, string message)
        {
            Criticity = criticity;
            Title = title;
            Message = message;
        }
    }
}
