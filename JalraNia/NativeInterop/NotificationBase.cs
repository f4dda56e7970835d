using System;
using System.Collections.Generic;
using System.Globalization;
using VelriVia;

namespace NativeInterop
{
    /// <summary>
    /// A notification the server sent for a product: its fields are read from the native layer once, by <see cref="Initialize"/>.
    /// </summary>
    internal abstract class NotificationBase : SessionBase
    {
        private readonly ClientProduct product;
        private readonly uint index;
        private Dictionary<string, string> fields = new Dictionary<string, string>();

        protected NotificationBase(IClientContext context, ClientProduct product, uint index) : base(context)
        {
            this.product = product;
            this.index = index;
        }

        protected ClientProduct Product { get { return product; } }

        internal void Initialize()
        {
            Dispatcher.RunBoolCallback(() => ProductService.TryReadNotification(HandleConverter.ToNative(ClientHost.Handle), HandleConverter.ToNative(product.Handle), index, out fields, HandleConverter.ToNative(Dispatcher.ErrorDetails)), product);
        }

        protected string Field(string name)
        {
            string value;
            return fields != null && fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        protected long Number(string name)
        {
            long value;
            return long.TryParse(Field(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public uint Index { get { return index; } }
        public string Title { get { return Field("Title"); } }
        public string ProductCode { get { return Field("ProductCode"); } }
        public string ProductName { get { return Field("ProductName"); } }
        public string ProductDisplayName { get { return Field("ProductDisplayName"); } }
        public string ProductVersion { get { return Field("ProductVersion"); } }
        public string ID { get { return Field("ID"); } }
        public string Description { get { return Field("Description"); } }
        public string Category { get { return Field("Category"); } }
        public string SecurityType { get { return Field("SecurityType"); } }
        public string PublicKey { get { return Field("PublicKey"); } }
        public string AvailabilityDate { get { return Field("AvailabilityDate"); } }
        public string ExpirationDate { get { return Field("ExpirationDate"); } }
        public string AdditionalInfoURL { get { return Field("AdditionalInfoURL"); } }
        public string CompanyLogo { get { return Field("CompanyLogo"); } }
        public string ProductLogo { get { return Field("ProductLogo"); } }
        public NotificationSeverity Severity { get { return Field("Severity") == "C" ? NotificationSeverity.CRITICAL : NotificationSeverity.IMPORTANT; } }
        public bool Hidden { get; set; }

        public void SendStatusMessage(NotificationStatusType statusType, uint errorType)
        {
            Dispatcher.RunBoolCallback(() => ProductService.TrySendStatus(HandleConverter.ToNative(ClientHost.Handle), HandleConverter.ToNative(product.Handle), index, (int)statusType, errorType, HandleConverter.ToNative(Dispatcher.ErrorDetails)), product);
        }
    }

    /// <summary>A notification that offers an update to download (and execute).</summary>
    internal sealed class UpdateNotification : NotificationBase, INotificationUpdate
    {
        private readonly DownloadState state;

        public UpdateNotification(IClientContext context, ClientProduct product, uint index) : base(context, product, index)
        {
            state = new DownloadState(this);
        }

        internal DownloadState State { get { return state; } }

        public string DownloadURL { get { return Field("DownloadURL"); } }
        public string SecondaryURL { get { return Field("SecondaryURL"); } }
        public long DownloadSize { get { return Number("DownloadSize"); } }
        public string CommandLine { get { return Field("CommandLine"); } }
        public string LocalDirectory { get { return Field("LocalDirectory"); } }
        public string AdditionalInstallInstructions { get { return Field("AdditionalInstallInstructions"); } }
        public NotificationPackageType PackageType { get { return (NotificationPackageType)Number("PackageType"); } }
        public bool AuthorizationRequired { get { return Field("AuthorizationRequired") == "1"; } }
        public string AuthenticationQuestion { get { return Field("AuthenticationQuestion"); } }
        public string AuthenticationFailureMessage { get { return Field("AuthenticationFailureMessage"); } }
        public string AuthenticationInformationURL { get { return Field("AuthenticationInformationURL"); } }
        public string CalloutURL { get { return Field("CalloutURL"); } }
        public NotificationDownloadType DownloadType { get { return (NotificationDownloadType)Number("DownloadType"); } }
        public bool ElevationRequired { get { return Field("ElevationRequired") == "1"; } }
        public bool DownloadPaused { get { return state.Paused; } }
        public string DataLocation { get { return Field("DataLocation"); } }
        public object UserData { get; set; }

        public void Download(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate)
        {
            Download(targetFolderPath, targetFileName, statusDelegate, null);
        }

        public void Download(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate, IComm comm)
        {
            Run(comm, client => client.DownloadFile(targetFolderPath, targetFileName, statusDelegate, false));
        }

        public void DownloadAndExecute(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate)
        {
            DownloadAndExecute(targetFolderPath, targetFileName, statusDelegate, null);
        }

        public void DownloadAndExecute(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate, IComm comm)
        {
            Run(comm, client => client.DownloadFile(targetFolderPath, targetFileName, statusDelegate, true));
        }

        public void ResumeDownload(UpdateStatusDelegate statusDelegate)
        {
            ResumeDownload(statusDelegate, null);
        }

        public void ResumeDownload(UpdateStatusDelegate statusDelegate, IComm comm)
        {
            Run(comm, client => client.StartUpdate(statusDelegate));
        }

        private void Run(IComm comm, Action<UpdateClient> action)
        {
            IComm channel = comm ?? CommFactory.Create();
            try
            {
                using (UpdateClient client = new UpdateClient(Connection, Product, channel, state))
                {
                    action(client);
                }
            }
            finally
            {
                if (comm == null) channel.Dispose();
            }
        }
    }

    /// <summary>Download state of an update notification: the item being downloaded, the downloaded file and whether it is paused.</summary>
    internal sealed class DownloadState
    {
        internal DownloadState(UpdateNotification notification)
        {
            Notification = notification;
        }

        internal UpdateNotification Notification { get; private set; }
        internal object UserContext { get; set; }
        internal bool Paused { get; set; }
        internal string LocalFile { get; set; }
    }
}
