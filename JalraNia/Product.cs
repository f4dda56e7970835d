using System;
using System.Collections.Generic;
using VelriVia;

namespace VelriVia
{
    /// <summary>
    /// Provides access to a registered product.
    /// </summary>
    public interface IProduct : IDisposable
    {
        /// <summary>
        /// Gets the product code.
        /// </summary>
        string Code { get; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// Gets or sets the product language.
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the product platform.
        /// </summary>
        string Platform { get; set; }

        /// <summary>
        /// Gets or sets the notification server of the product.
        /// </summary>
        string NotificationServer { get; set; }

        /// <summary>
        /// Gets the profile of the product.
        /// </summary>
        IProfile Profile { get; }

        /// <summary>
        /// Gets or sets the communication interface.
        /// </summary>
        IComm Comm { get; set; }

        /// <summary>
        /// Gets the value of the configuration item specified by the named group and name pair.
        /// </summary>
        /// <param name="group">configuration group name</param>
        /// <param name="name">configuration key name</param>
        /// <returns>Key string value</returns>
        string GetConfiguration(string group, string name);

        /// <summary>
        /// Sets the value of the configuration item specified by the named group and name pair.
        /// </summary>
        /// <param name="group">configuration group name</param>
        /// <param name="name">configuration key name</param>
        /// <param name="value">configuration key value</param>
        void SetConfiguration(string group, string name, string value);

        /// <summary>
        /// Sets the maximum size of the instrumentation logs.
        /// </summary>
        uint MaxLogSize { set; }

        /// <summary>
        /// Gets the instrumentation logs of the product by identifier.
        /// </summary>
        Dictionary<string, IInstrumentationLog> InstrumentationLogs { get; }

        /// <summary>
        /// Gets the instrumentation log with the given identifier.
        /// </summary>
        /// <param name="identifier">instrumentation log identifier</param>
        IInstrumentationLog GetInstrumentationLog(string identifier);

        /// <summary>
        /// Deletes the instrumentation log with the given identifier.
        /// </summary>
        /// <param name="identifier">instrumentation log identifier</param>
        void DeleteInstrumentationLog(string identifier);

        /// <summary>
        /// Creates a new instrumentation event.
        /// </summary>
        /// <param name="group">event group</param>
        /// <param name="action">event action</param>
        /// <param name="value">event value</param>
        IInstrumentationEvent CreateInstrumentationEvent(string group, string action, string value);

        /// <summary>
        /// Creates the collection of notifications of the product.
        /// </summary>
        /// <param name="force">force the retrieval of the notifications</param>
        List<INotification> NotificationCollectionCreate(bool force);

        /// <summary>
        /// Creates a file upload task.
        /// </summary>
        /// <param name="clientFileName">local file name</param>
        /// <param name="targetServer">target server</param>
        IFileUploadTask CreateFileUploadTask(string clientFileName, string targetServer);

        /// <summary>
        /// Creates a file upload task using a user defined communication channel.
        /// </summary>
        /// <param name="clientFileName">local file name</param>
        /// <param name="targetServer">target server</param>
        /// <param name="comm">user defined communication channel</param>
        IFileUploadTask CreateFileUploadTask(string clientFileName, string targetServer, IComm comm);
    }

    /// <summary>
    /// Profile items are addressed by a group and name pair, the same keying that IProduct uses for
    /// its configuration. These are still separate members, and nothing in this interface ties the
    /// two stores together. An instance is reached only through the read-only IProduct.Profile, so
    /// a caller cannot replace the profile of a product. Unlike IProduct and IClient, this
    /// interface does not extend IDisposable, so it declares nothing to release on its own. Upload
    /// takes a flag rather than having two overloads, so every call must choose between a full
    /// upload and a changes-only upload.
    /// </summary>
    public interface IProfile
    {
        /// <summary>
        /// Removes all profile entries in the specified profile for an entire group.
        /// <para />
        /// This method does not remove a profile group from this profile itself, rather,   
        /// it removes all profile items in the given group name.  This method is used to
        /// quickly flush an entire profile group in an efficient manner.  
        /// RemoveItem(group, name) removes a single profile item in a profile group.
        /// </summary>
        /// <param name="group">profile item group name</param>
        void RemoveGroup(String group);

        /// <summary>
        /// Removes a single profile item in the specified group and name pair.
        /// </summary>
        /// <param name="group">profile item group name</param>
        /// <param name="name">profile item key name</param>
        void RemoveItem(String group, String name);

        /// <summary>
        /// Sets the value of the profile item specified by the named group and name pair.
        /// </summary>
        /// <param name="group">profile item group name</param>
        /// <param name="name">profile item key name</param>
        /// <param name="value">profile item key value</param>
        void SetItem(String group, String name, String value);

        /// <summary>
        /// Gets the value of the profile item specified by the named group and name pair.
        /// </summary>
        /// <param name="group">profile item group name</param>
        /// <param name="name">profile item key name</param>
        /// <returns>Key string value</returns>
        String GetItem(String group, String name);

        /// <summary>
        /// Specify if demographics are allowed for this product.
        /// </summary>
        /// <remarks>
        /// Demographic options include:<br/>
        /// False = Never include demographic information with server requests<br/>
        /// True = Include demographic information with server requests<br/>
        /// </remarks>
        bool DemographicsAllowed { get; set; }

        /// <summary>
        /// Upload local profile changes to the notification server.
        /// </summary>
        /// <param name="uploadAll">If this value is True, the client will upload all profile elements<br/>
        /// even elements that has not changed since the last upload.<br/>
        /// If ‘False’, the client will only upload profile elements that have changed.</param>
        void Upload(bool uploadAll);

        /// <summary>
        /// Request that the notification server return demographic update information.
        /// </summary>
        void ServerDemographicRequest();
    }

    /// <summary>
    /// <para />
    /// Provides the options of a file upload.
    /// </summary>
    /// <seealso cref="IComm"/>
    public interface IFileUploadOptions
    {
        /// <summary>
        /// Gets the application that this task will be applied to.
        /// </summary>
        IProduct Product { get; }

        /// <summary>
        /// Gets or sets the communication interface.
        /// </summary>
        IComm Comm { get; set; }

        /// <summary>
        /// <para />
        /// the targeted server name or URL
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// <para />
        /// define the mode used to overwrite the existing file on the server
        /// </summary>
        UploadOverwritePolicy? OverwritePolicy { get; set; }

        /// <summary>
        /// <para />
        /// HTTP credential for protocol which need authentication. 
        /// </summary>
        System.Net.ICredentials Credentials { get; set; }

        /// <summary>
        /// <para />
        /// Specify the target file server
        /// </summary>
        string Server { get; set; }

        /// <summary>
        /// <para />
        /// Specify the target file path on the server
        /// </summary>
        string CustomServerFilePath { get; set; }

        /// <summary>
        /// <para />
        /// Specify whether to delete the file after upload completion
        /// </summary>
        bool? DeleteOnCompletion { get; set; }

        /// <summary>
        /// Clear all attibutes values
        /// </summary>
        void Reset();
    }

    /// <summary>
    /// <para />
    /// Provides access to an upload task
    /// </summary>
    /// <seealso cref="IFileUploadTask"/>
    /// <seealso cref="IProduct"/>
    public interface IFileUploadTask : ITask, IFileUploadOptions
    {
        /// <summary>
        /// <para />
        /// Specifies the local path on the local targeted machine.
        /// </summary>
        string LocalFileName { get; set; }

        /// <summary>
        /// <para />
        /// the name of the file on the file server
        /// </summary>
        string CustomServerFileName { get; set; }

        /// <summary>
        /// <para />
        /// FileUpload Task : collection of custom attributes used when the GetUploadFile request is sent to the server
        /// To add a string parameter to the Server Url. 
        /// </summary>
        Dictionary<string, Object> CustomAttributes { get; }

        /// <summary>
        /// <para />
        /// Add a string parameter to the Server Url
        /// </summary>
        /// <param name="key">string parameter name</param>
        /// <param name="value">string parameter value</param>
        void AddCustomAttribute(string key, string value);

        /// <summary>
        /// <para />
        /// Add a integer parameter to the Server Url
        /// </summary>
        /// <param name="key">string parameter name</param>
        /// <param name="value">integer parameter value</param>
        void AddCustomAttribute(string key, int value);

        /// <summary>
        /// <para />
        /// the transaction id of the execution task generated when notification server has requested the execution.
        /// </summary>
        int TransactionId { get; }

        /// <summary>
        /// <para />
        /// The Notification server default upload server for this file.
        /// </summary>
        string NotificationServerUploadServer { get; }

        /// <summary>
        /// <para />
        /// The Notification server default overwrite policy for this file.
        /// </summary>
        UploadOverwritePolicy? NotificationServerOverwritePolicy { get; }

        /// <summary>
        /// <para />
        /// Gets the online file server location for this file.
        /// </summary>
        string ServerLocation { get; }
    }

    /// <summary>
    /// <para />
    /// Provides access to a notification.
    /// </summary>
    /// <seealso cref="IProduct"/>
    /// <seealso cref="IConnect"/>
    public interface INotification
    {
        /// <summary>
        /// <para />
        /// Notification index, unique among a group of notifications
        /// </summary>
        uint Index { get; }
        /// <summary>
        /// <para />
        /// Notification title
        /// </summary>
        string Title { get; }
        /// <summary>
        /// <para />
        /// Product code
        /// </summary>
        string ProductCode { get; }
        /// <summary>
        /// <para />
        /// Product name
        /// </summary>
        string ProductName { get; }
        /// <summary>
        /// <para />
        /// Displayable product name<br/>
        /// product name with language applied is returned if present
        /// </summary>
        string ProductDisplayName { get; }
        /// <summary>
        /// <para />
        /// Product version
        /// </summary>
        string ProductVersion { get; }
        /// <summary>
        /// <para />
        /// Notification ID
        /// </summary>
        string ID { get; }
        /// <summary>
        /// <para />
        /// Notification description
        /// </summary>
        string Description { get; }
        /// <summary>
        /// <para />
        /// Notification category
        /// </summary>
        string Category { get; }
        /// <summary>
        /// <para />
        /// Notification security type string
        /// </summary>
        string SecurityType { get; }
        /// <summary>
        /// <para />
        /// Notification public key (used with secure notifications only)
        /// </summary>
        string PublicKey { get; }
        /// <summary>
        /// <para />
        /// Notification availability date
        /// </summary>
        string AvailabilityDate { get; }
        /// <summary>
        /// <para />
        /// Notification expiration date
        /// </summary>
        string ExpirationDate { get; }
        /// <summary>
        /// <para />
        /// Product's specific company URL with additional information about this notification
        /// </summary>
        string AdditionalInfoURL { get; }
        /// <summary>
        /// <para />
        /// Company logo URL linking to display the company logo graphic (.gif or .jpeg)
        /// </summary>
        string CompanyLogo { get; }
        /// <summary>
        /// <para />
        /// Product logo URL linking to display the product logo graphic (.gif or .jpeg)
        /// </summary>
        string ProductLogo { get; }
        /// <summary>
        /// <para />
        /// Notification severity
        /// </summary>
        NotificationSeverity Severity { get; }
        /// <summary>
        /// <para />
        /// Notification retrieval flag to be hidden from the UI
        /// </summary>
        Boolean Hidden { get; set; }

        /// <summary>
        /// <para />
        /// Send a status message back to the notification server.
        /// </summary>
        /// <param name="statusType">Update status type of notification as indicated in the <see cref="NotificationStatusType"/> enumeration values</param>
        /// <param name="errorType">If any errors occurred embed them in this error identifier<br/> included via the <see cref="NotificationStatusErrorType"/> enumeration values</param>
        void SendStatusMessage(NotificationStatusType statusType, uint errorType);
    };

    /// <summary>
    /// <para />
    /// Provides access to an update notification.
    /// </summary>
    /// <seealso cref="IProduct"/>
    /// <seealso cref="IConnect"/>
    public interface INotificationUpdate : INotification
    {
        /// <summary>
        /// <para />
        /// Update 'download URL' specifies where to find the update (folder or file).
        /// </summary>
        string DownloadURL { get; }

        /// <summary>
        /// Returns a secondary download URL.
        /// </summary>
        string SecondaryURL { get; }

        /// <summary>
        /// The size, in bytes, of the file or files to be downloaded.<remarks>
        /// This value should be compared with the size of the target download<br/>
        /// folder before download begins to ensure proper disk space</remarks>
        /// </summary>
        System.Int64 DownloadSize { get; }

        /// <summary>
        /// When applying the patch, the command line to execute. The path
        /// is relative to the install directory for this product.
        /// </summary>
        string CommandLine { get; }

        /// <summary>
        /// When applying the patch, the path to execute. The path
        /// is relative to the install directory for this product.
        /// </summary>
        string LocalDirectory { get; }

        /// <summary>
        /// When applying the patch, extra install instructions to display to user.
        /// </summary>
        string AdditionalInstallInstructions { get; }

        /// <summary>
        /// <para />
        /// Update 'package type' specifies how to handle the download.<remarks>
        /// The package type 'executable' begins execution immediately<br/>
        /// upon download completion. When 'executable' is not supplied,<br/>
        /// the user may manually apply the update.</remarks>
        /// </summary>
        NotificationPackageType PackageType { get; }
        
        /// <summary>
        /// True if authentication is required for this notification in order to download the related package; otherwise, False.
        /// </summary>
        bool AuthorizationRequired { get; }

        /// <summary>
        /// The question to ask when we get an authentication request.
        /// </summary>
        string AuthenticationQuestion { get; }

        /// <summary>
        /// The message to show when authentication fails.
        /// </summary>
        string AuthenticationFailureMessage { get; }

        /// <summary>
        /// The URL of the authentication POST when this cannot be determined from the DownloadURL.
        /// </summary>
        string AuthenticationInformationURL { get; }

        /// <summary>
        /// <para />
        /// Update 'callout URL' specifies an URL containing an HTML page.
        /// </summary>
        string CalloutURL { get; }

        /// <summary>
        /// <para />
        /// Update 'download type' specifies how to handle the download
        /// </summary>
        NotificationDownloadType DownloadType { get; }

        /// <summary>
        /// <para />
        /// Update 'elevation' specifies if elevation is required to apply the update.
        /// </summary>
        Boolean ElevationRequired { get; }

        /// <summary>
        /// <para />
        /// Indicates whether the update download is paused
        /// </summary>
        Boolean DownloadPaused { get; }

        /// <summary>
        /// <para />
        /// Update 'data location' specifies additional update data.<remarks>
        /// The value of the data element is utilized uniquely to your application.</remarks>
        /// </summary> 
        String DataLocation { get; }

        /// <summary>
        /// <para />
        /// Update data element which may be accessed as needed.<remarks>
        /// This element is not used by the API in any way.</remarks>
        /// </summary>
        Object UserData { get; set; }

        /// <summary>
        /// <para />
        /// Perform the notification update download.<remarks>
        /// The update arrives into the specified folder.<br/>
        /// Please wait for the DOWNLOAD_START status before proceeding<br/>
        /// with instructions to the user about downloading the package.</remarks>
        /// </summary>
        /// <param name="targetFolderPath">target folder to receive the update media</param>
        /// <param name="targetFileName">target file name to receive the update media</param>
        /// <param name="statusDelegate">a status call back delegate to handle downloaded event</param>
        void Download(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate);

        /// <summary>
        /// <para />
        /// Perform the notification update download using a user defined communication channel.<remarks>
        /// The update arrives into the specified folder.<br/>
        /// Please wait for the DOWNLOAD_START status before proceeding<br/>
        /// with instructions to the user about downloading the package.</remarks>
        /// </summary>
        /// <param name="targetFolderPath">target folder to receive the update media</param>
        /// <param name="targetFileName">target file name to receive the update media</param>
        /// <param name="statusDelegate">a status call back delegate to handle downloaded event</param>
        /// <param name="comm">an optional user defined communication channel.
        /// The user's inifile path will be used.</param>
        void Download(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate, VelriVia.IComm comm);

        /// <summary>
        /// <para />
        /// Performs the notification download and execution.<remarks>
        /// The package begins execution when the update arrives.<br/>
        /// Please wait for the DOWNLOAD_START status before proceeding<br/>
        /// with instructions to the user about downloading the package.</remarks>
        /// </summary>
        /// <param name="targetFolderPath">target folder to receive the update media</param>
        /// <param name="targetFileName">target file name to receive the update media</param> 
        /// <param name="statusDelegate">a status call back delegate to handle downloaded event</param>
        void DownloadAndExecute(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate);

        /// <summary>
        /// <para />
        /// Performs the notification download and execution using a user defined communication channel.<remarks>
        /// The package begins execution when the update arrives.<br/>
        /// Please wait for the DOWNLOAD_START status before proceeding<br/>
        /// with instructions to the user about downloading the package.</remarks>
        /// </summary>
        /// <param name="targetFolderPath">target folder to receive the update media</param>
        /// <param name="targetFileName">target file name to receive the update media</param>
        /// <param name="statusDelegate">a status call back delegate to handle downloaded event</param>
        /// <param name="comm">an optional user defined communication channel.
        /// The user's inifile path will be used.</param>
        void DownloadAndExecute(string targetFolderPath, string targetFileName, UpdateStatusDelegate statusDelegate, VelriVia.IComm comm);

        /// <summary>
        /// <para />
        /// Performs the notification download resume.<remarks>
        /// The update arrives into the specified folder as per the Download() call.</remarks>
        /// </summary>
        /// <param name="statusDelegate">a status call back delegate to handle downloaded event</param>
        void ResumeDownload(UpdateStatusDelegate statusDelegate);

        /// <summary>
        /// <para />
        /// Performs the notification download resume with a user defined communication channel.<remarks>
        /// The update arrives into the specified folder as per the Download() call.</remarks>
        /// </summary>
        /// <param name="statusDelegate">a status call back delegate to handle downloaded event</param>
        /// <param name="comm">an optional user defined communication channel.
        /// The user's inifile path will be used.</param>
        void ResumeDownload(UpdateStatusDelegate statusDelegate, VelriVia.IComm comm);
    };
}
#pragma warning restore 1591
