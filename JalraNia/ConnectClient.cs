using System;
using FlxClientCommon;
using VelriVia;

namespace VelriVia
{
    /// <summary>
    /// Defines known notification severities that will be displayed in the client UI.
    /// </summary>
    public enum NotificationSeverity : int
    {
        /// <summary>"Critical" severity</summary>
        [ErrorMessages.Description("Critical")]
        CRITICAL = 'C',

        /// <summary>"Important" severity</summary>
        [ErrorMessages.Description("Important")]
        IMPORTANT = 'I'
    };

    /// <summary>
    /// Defines all notification package types known to the API.
    /// </summary>
    public enum NotificationPackageType : uint
    {

        /// <summary>Unknown package type</summary>
        [ErrorMessages.Description("Unknown")]
        UNKNOWN = 0,

        /// <summary>Executable (.exe) type</summary>
        [ErrorMessages.Description("Single file executable (.exe)")]
        SINGLEFILE = 1,

        /// <summary>
        /// InstallShield Professional 6, One-Click install.<br/>
        /// Do not use.
        /// </summary>
        [ErrorMessages.Description("InstallShield Professional 6, One-Click install")]
        OCI6 = 2,

        /// <summary>Windows Installer Patch (.MSP) file</summary> 
        [ErrorMessages.Description("Windows Installer Patch (.MSP) file")]
        WINMSP = 3,

        /// <summary>
        /// InstallShield Professional 7, One-Click install.<br/>
        /// Do not use.
        /// </summary>
        [ErrorMessages.Description("InstallShield Professional 7, One-Click install")]
        OCI7 = 4,

        /// <summary>Windows Installer (.MSI) file</summary>
        [ErrorMessages.Description("Windows Installer (.MSI) file")]
        WINMSI = 5,

        /// <summary>Java based client (.jar)</summary>
        [ErrorMessages.Description("Java based client (.jar)")]
        JAR = 6,

        /// <summary>Web page (.htm, .html, .asp, etc.)</summary>
        [ErrorMessages.Description("Web page (.htm, .html, .asp, etc.)")]
        WEB = 7,

        /// <summary>Other Install Type (.rpm, .sh, etc.)</summary>
        [ErrorMessages.Description("Other Install Type (.rpm, .sh, etc.)")]
        OTHER = 8,

        /// <summary>File Synchronization (.zip)</summary>
        [ErrorMessages.Description("File Synchronization (.zip)")]
        FILESYNC = 10,

        /// <summary>Manifest Download file (.mfdl)</summary>
        [ErrorMessages.Description("Manifest Download file (.mfdl)")]
        MANIFEST = 11
    };

    /// <summary>
    /// Defines notification download types.
    /// </summary>
    public enum NotificationDownloadType : uint
    {

        /// <summary>The notification posts to the user before the download starts</summary>
        [ErrorMessages.Description("Present to user first")]
        PRESENT_FIRST = 0,

        /// <summary>The download begins, then the notification posts to the user when file(s) arrive</summary>
        [ErrorMessages.Description("Download before presenting to user")]
        DOWNLOAD_FIRST = 1,

        /// <summary>No messaging is posted at any time by the client</summary>
        [ErrorMessages.Description("Silent")]
        SILENT = 2
    };

    /// <summary>
    /// Indicates the status type of a notification.
    /// </summary>
    public enum NotificationStatusType : int
    {

        /// <summary>Download has started</summary>
        [ErrorMessages.Description("Download started")]
        DOWNLOAD_START = 0,

        /// <summary>Download was successful</summary>
        [ErrorMessages.Description("Download successful")]
        DOWNLOAD_SUCCESS = 1,

        /// <summary>Download was not successful</summary>
        [ErrorMessages.Description("Download failed")]
        DOWNLOAD_FAILURE = 2,

        /// <summary>Installation has started</summary>
        [ErrorMessages.Description("Installation started")]
        INSTALL_START = 3,

        /// <summary>Installation has completed</summary>
        [ErrorMessages.Description("Installation complete")]
        INSTALL_COMPLETE = 4,

        /// <summary>Update file(s) signature check failure</summary>
        [ErrorMessages.Description("Signature check failed")]
        SIGNATURE_CHECK_FAILURE = 5,

        /// <summary>User read the update message</summary>
        [ErrorMessages.Description("Message read")]
        MESSAGE_READ = 6,

        /// <summary>User hidden the update message</summary>
        [ErrorMessages.Description("Message hidden")]
        MESSAGE_HIDDEN = 7,

        /// <summary>Update message was delivered to the user</summary>
        [ErrorMessages.Description("Message delivered")]
        MESSAGE_DELIVERED = 8
    };

    /// <summary>
    /// Indicates all possible types of update status errors.
    /// </summary>
    public enum NotificationStatusErrorType : uint
    {

        /// <summary>No error</summary>
        [ErrorMessages.Description("No error")]
        NONE = 0,

        /// <summary>Server exception</summary>
        [ErrorMessages.Description("Server exception")]
        SERVER_EXCEPTION = 1,

        /// <summary>Server authorization</summary>
        [ErrorMessages.Description("Server authorization")]
        SERVER_AUTH = 2,

        /// <summary>Profile update</summary>
        [ErrorMessages.Description("Profile update")]
        PROFILE_UPDATE = 3,

        /// <summary>Server internal</summary>
        [ErrorMessages.Description("Server internal")]
        SERVER_INTERNAL = 4,

        /// <summary>Invalid product</summary>
        [ErrorMessages.Description("Invalid product")]
        INVALID_PRODUCT = 5,

        /// <summary>Invalid version</summary>
        [ErrorMessages.Description("Invalid version")]
        INVALID_VERSION = 6,

        /// <summary>Client internal</summary>
        [ErrorMessages.Description("Client internal")]
        CLIENT_INTERNAL = 7,

        /// <summary>Client installation failure</summary>
        [ErrorMessages.Description("Client installation failure")]
        CLIENT_INSTALL_FAIL = 8,

        /// <summary>Client installation cancelled</summary>
        [ErrorMessages.Description("Client installation cancelled")]
        CLIENT_INSTALL_CANCEL = 9,

        /// <summary>Client manifest file parsing error</summary>
        [ErrorMessages.Description("Client manifest file parsing error")]
        CLIENT_BAD_MANIFEST = 10,

        /// <summary>Client downloaded file signature error</summary>
        [ErrorMessages.Description("Client downloaded file signature error")]
        CLIENT_DOWNLOAD_BAD_SIGNATURE = 11
    };


    /// <summary>
    /// Provides access to the connect client subsystem.
    /// </summary>
    public interface IConnect : JalraNia.IClient
    {

        /// <summary>
        /// Gets the location of the products media storage path.
        /// </summary>
        string StoragePath { get; }

        /// <summary>
        /// Gets the textual description of an error code.
        /// </summary>
        /// <param name="code">Code of the error to retrieve.</param>
        /// <returns>Textual description of an error</returns>
        string GetErrorDescription(Int32 code);

        /// <summary>Gets the textual description of an error code.</summary>
        /// <param name="code">Code of the error to retrieve.</param>
        /// <returns>Textual description of an error</returns>
        string GetErrorDescription(ErrorCode code);

        /// <summary>
        /// Closes the connect subsystem.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets the client version.
        /// </summary>
        string Version { get; }
    };


    /// <summary>
    /// Provides connect client initialization  
    /// </summary>
    public interface IConnectOptions
    {
        byte[] Identity { get; set; }
        string StoragePath { get; set; }
        string CustomHostId { get; set; }
    };




    #region Instrumentation
    /// <summary>
    /// Provides access to the Instrumentation feature of the client API.
    /// </summary>
    public interface IInstrumentationLog
    {
        /// <summary>File path to instrumentation log for this product.</summary>
        string FilePath { get; }

        /// <summary>Current size of the instrumentation log (in bytes).</summary>
        UInt64 Size { get; }

        /// <summary>Number of event entries in the instrumentation log.</summary>
        UInt32 EntryCount { get; }

        /// <summary>Number of bytes uploaded in the last log upload.</summary>
        UInt64 LastUploadSize { get; }

        /// <summary>Number of events entries uploaded in the last log upload.</summary>
        UInt32 LastUploadEntryCount { get; }

        /// <summary>
        /// Write a new instrumentation log event.
        /// </summary>
        /// <param name="instEvent">instrumentation event</param>
        void Write(IInstrumentationEvent instEvent);

        /// <summary>
        /// Upload instrumentation log to the notification server.
        /// </summary>
        /// <param name="size">Upload the specified log size (in bytes)</param>
        /// <param name="maxSize">Maximum size of an upload request (in bytes).</param>
        void Upload(UInt64 size, UInt32 maxSize);
    };

    /// <summary>
    /// Provides access to the event record portion of an instrumentation event log.
    /// </summary>
    /// <remarks>
    /// You may extend the number of event data fields in the dictionary.
    /// This interface provides an interface to extend the dictionary.
    /// </remarks>
    public interface IInstrumentationEvent : IDisposable
    {
        /// <summary>
        /// Adds a string entry to the instrumentation event data dictionary.
        /// </summary>
        /// <param name="name">dictionary item name</param>
        /// <param name="value">dictionary item string value</param>
        void AddDictionaryItem(String name, String value);

        /// <summary>
        /// Adds a byte entry to the instrumentation event data dictionary.
        /// </summary>
        /// <param name="name">dictionary item name</param>
        /// <param name="value">dictionary item byte value</param>
        void AddDictionaryItem(String name, byte[] value);

        /// <summary>
        /// Upload this instrumentation event to the notification server.
        /// </summary>
        void Upload();
    };
    #endregion
}
