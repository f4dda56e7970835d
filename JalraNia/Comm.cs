using System;
using System.Net;

namespace VelriVia
{
    /// <summary>Result a download status callback returns to the communication channel.</summary>
    public enum DownloadStatus { Continue = 0, Cancel, Pause }

    /// <summary>Result an upload status callback returns to the communication channel.</summary>
    public enum UploadStatus { Continue = 0, Cancel, Pause }

    /// <summary>How an upload treats a file that already exists on the server.</summary>
    public enum UploadOverwritePolicy
    {
        [ErrorMessages.Description("Overwrite")] Overwrite = 0,
        [ErrorMessages.Description("Resume")] Resume = 1,
        [ErrorMessages.Description("Fail")] Fail = 2
    }

    public delegate DownloadStatus DownloadStatusDelegate(long progress, long total, object userData, Exception error);

    public delegate UploadStatus UploadStatusDelegate(long progress, long total, object userData, Exception error);

    /// <summary>
    /// Communication channel the client uses to reach the notification, download and upload servers.
    /// </summary>
    public interface IComm : IDisposable
    {
        /// <summary>Gets or sets the address of the next request.</summary>
        string Url { get; set; }

        /// <summary>Gets or sets the credentials sent to the server.</summary>
        ICredentials Credentials { get; set; }

        /// <summary>Gets or sets whether the proxy is passed the default credentials.</summary>
        bool ProxyUseDefaultCredentials { get; set; }

        /// <summary>Gets or sets the HTTP method of an upload.</summary>
        string UploadMethod { get; set; }

        /// <summary>True when the channel belongs to the caller and the client must not dispose it.</summary>
        bool IsUserDefined { get; }

        /// <summary>Downloads <see cref="Url"/> into a folder; a partial file is resumed when <paramref name="resume"/> is set.</summary>
        void Download(string folder, string fileName, DownloadStatusDelegate status, object userData, ref string filePath, ref bool resume);

        /// <summary>Reads a byte range of <see cref="Url"/> (a negative start counts from the end).</summary>
        void GetBytes(long? from, long? to, DownloadStatusDelegate status, object userData, ref byte[] bytes);

        /// <summary>Writes a byte range of <see cref="Url"/> into a file.</summary>
        void DownloadRange(string filePath, long? from, long? to, DateTime lastModified, DownloadStatusDelegate status, object userData);

        /// <summary>Uploads a local file to <see cref="Url"/>.</summary>
        void Upload(string folder, string fileName, UploadOverwritePolicy policy, UploadStatusDelegate status, object userData, ref string serverLocation);
    }

    /// <summary>A channel that uploads by itself instead of through <see cref="IComm.Upload"/>.</summary>
    public interface IUploadService
    {
        void Upload(string folder, string fileName, string serverFileName, UploadOverwritePolicy policy, UploadStatusDelegate status, object userData, out string serverLocation);
    }
}
