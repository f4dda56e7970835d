using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace JaldeMex.Omega.Common.Controls.Toaster
{
    /// <summary>
    /// Window in the bottom right corner of the screen showing notifications (toasts) for a few seconds each.
    /// </summary>
    public partial class ToasterWindow : Window
    {
        private static readonly TimeSpan ToastDuration = TimeSpan.FromSeconds(5);

        private readonly ObservableCollection<NotificationToasterEventArgs> toasts = new ObservableCollection<NotificationToasterEventArgs>();

        public ToasterWindow()
        {
            InitializeComponent();
            Toasts.ItemsSource = toasts;
            SizeChanged += (s, e) =>
            {
                Left = SystemParameters.WorkArea.Right - ActualWidth;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight;
            };
        }

        /// <summary>
        /// Shows a notification, removed after a few seconds.
        /// </summary>
        /// <param name="criticity">Criticity of the notification.</param>
        /// <param name="message">Message shown.</param>
        /// <param name="title">Title shown above the message.</param>
        public void NewToast(Criticity criticity, string message, string title)
        {
            var toast = new NotificationToasterEventArgs(criticity, title, message);
            toasts.Add(toast);

            var timer = new DispatcherTimer { Interval = ToastDuration };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                toasts.Remove(toast);
            };
            timer.Start();
        }
    }
}
