namespace JaldeMex.Omega.Services.Resources {
    using System;
    
    
    /// <summary>
    ///   Fornisce ricerca di stringhe localizzate in maniera rigida e accedendo.
    /// </summary>
    // Classe generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_ProjectManagement {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_ProjectManagement() {
        }
        
        /// <summary>
        ///   Restituisce la classe ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.Services.Resources.Resources_ProjectManagement", typeof(Resources_ProjectManagement).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Apply.
        /// </summary>
        public static string btnApply {
            get {
                return ResourceManager.GetString("btnApply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cancel.
        /// </summary>
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ok.
        /// </summary>
        public static string btnOk {
            get {
                return ResourceManager.GetString("btnOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Start.
        /// </summary>
        public static string btnStart {
            get {
                return ResourceManager.GetString("btnStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a An error occurred while duplicating the project.
        /// </summary>
        public static string errorDuplicatingProject {
            get {
                return ResourceManager.GetString("errorDuplicatingProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error.
        /// </summary>
        public static string errorModalTitle {
            get {
                return ResourceManager.GetString("errorModalTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to open the file: binary content at the location is null..
        /// </summary>
        public static string errorOpenMostRecentProjectWithNullBlobDescription {
            get {
                return ResourceManager.GetString("errorOpenMostRecentProjectWithNullBlobDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error.
        /// </summary>
        public static string errorOpenProjectWithNullBlobHeader {
            get {
                return ResourceManager.GetString("errorOpenProjectWithNullBlobHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to open project.
        /// </summary>
        public static string errorOpenProjectWithNullBlobTitle {
            get {
                return ResourceManager.GetString("errorOpenProjectWithNullBlobTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a An error occurred while saving the project.
        /// </summary>
        public static string errorSavingProject {
            get {
                return ResourceManager.GetString("errorSavingProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project information.
        /// </summary>
        public static string expProjectInformation {
            get {
                return ResourceManager.GetString("expProjectInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project settings.
        /// </summary>
        public static string expProjectSettings {
            get {
                return ResourceManager.GetString("expProjectSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a eConfigure stopped working unexpectedly.
        /// </summary>
        public static string msgApplicationCrashDescription {
            get {
                return ResourceManager.GetString("msgApplicationCrashDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Application Crashed.
        /// </summary>
        public static string msgApplicationCrashHeader {
            get {
                return ResourceManager.GetString("msgApplicationCrashHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Application Crashed.
        /// </summary>
        public static string msgApplicationCrashWindowTitle {
            get {
                return ResourceManager.GetString("msgApplicationCrashWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossible to save project copy.
        /// </summary>
        public static string msgErrorDuplicateProject {
            get {
                return ResourceManager.GetString("msgErrorDuplicateProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossible to read project file.
        /// </summary>
        public static string msgErrorOpenInvalidProject {
            get {
                return ResourceManager.GetString("msgErrorOpenInvalidProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a eConfigure stopped working unexpectedly.
        /// </summary>
        public static string msgUnhandledExceptionDescription {
            get {
                return ResourceManager.GetString("msgUnhandledExceptionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Application Crashed.
        /// </summary>
        public static string msgUnhandledExceptionHeader {
            get {
                return ResourceManager.GetString("msgUnhandledExceptionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Open project.
        /// </summary>
        public static string openProjectDialogTitle {
            get {
                return ResourceManager.GetString("openProjectDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Country is required.
        /// </summary>
        public static string projectInformationCustomerCountryEmptyError {
            get {
                return ResourceManager.GetString("projectInformationCustomerCountryEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Customer name is required.
        /// </summary>
        public static string projectInformationCustomerNameEmptyError {
            get {
                return ResourceManager.GetString("projectInformationCustomerNameEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Address.
        /// </summary>
        public static string projectInformationModalCustomerAddressLabel {
            get {
                return ResourceManager.GetString("projectInformationModalCustomerAddressLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Country *.
        /// </summary>
        public static string projectInformationModalCustomerCountryLabel {
            get {
                return ResourceManager.GetString("projectInformationModalCustomerCountryLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Name *.
        /// </summary>
        public static string projectInformationModalCustomerNameLabel {
            get {
                return ResourceManager.GetString("projectInformationModalCustomerNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Customer.
        /// </summary>
        public static string projectInformationModalCustomerSectionLabel {
            get {
                return ResourceManager.GetString("projectInformationModalCustomerSectionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Town.
        /// </summary>
        public static string projectInformationModalCustomerTownLabel {
            get {
                return ResourceManager.GetString("projectInformationModalCustomerTownLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a A project with the same name already exists in the selected folder. Select another folder or project name..
        /// </summary>
        public static string projectInformationModalExistingProjectNameError {
            get {
                return ResourceManager.GetString("projectInformationModalExistingProjectNameError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a id:.
        /// </summary>
        public static string ProjectInformationModalGuidLabel {
            get {
                return ResourceManager.GetString("ProjectInformationModalGuidLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Last saved.
        /// </summary>
        public static string projectInformationModalLastSaveTimeStampLabel {
            get {
                return ResourceManager.GetString("projectInformationModalLastSaveTimeStampLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project name *.
        /// </summary>
        public static string projectInformationModalProjectNameLabel {
            get {
                return ResourceManager.GetString("projectInformationModalProjectNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project.
        /// </summary>
        public static string projectInformationModalProjectSectionLabel {
            get {
                return ResourceManager.GetString("projectInformationModalProjectSectionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project settings.
        /// </summary>
        public static string projectInformationModalProjectSettingsSectionLabel {
            get {
                return ResourceManager.GetString("projectInformationModalProjectSettingsSectionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Surface.
        /// </summary>
        public static string projectInformationModalProjectSurfaceLabel {
            get {
                return ResourceManager.GetString("projectInformationModalProjectSurfaceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Type.
        /// </summary>
        public static string projectInformationModalProjectTypeLabel {
            get {
                return ResourceManager.GetString("projectInformationModalProjectTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project name is required.
        /// </summary>
        public static string projectInformationProjectNameEmptyError {
            get {
                return ResourceManager.GetString("projectInformationProjectNameEmptyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Project name has wrong characters. Avoid using the following: \ / : * ? &quot; &lt; &gt; |.
        /// </summary>
        public static string projectInformationProjectNameWrongCharacters {
            get {
                return ResourceManager.GetString("projectInformationProjectNameWrongCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Surface must be a number or empty.
        /// </summary>
        public static string projectInformationSurfaceNotDoubleError {
            get {
                return ResourceManager.GetString("projectInformationSurfaceNotDoubleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Collective residential.
        /// </summary>
        public static string projectTypeEnumCollectiveResidential {
            get {
                return ResourceManager.GetString("projectTypeEnumCollectiveResidential", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Education.
        /// </summary>
        public static string projectTypeEnumEducation {
            get {
                return ResourceManager.GetString("projectTypeEnumEducation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Healthcare.
        /// </summary>
        public static string projectTypeEnumHealthcare {
            get {
                return ResourceManager.GetString("projectTypeEnumHealthcare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Hotels.
        /// </summary>
        public static string projectTypeEnumHotel {
            get {
                return ResourceManager.GetString("projectTypeEnumHotel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Offices.
        /// </summary>
        public static string projectTypeEnumOffices {
            get {
                return ResourceManager.GetString("projectTypeEnumOffices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Other.
        /// </summary>
        public static string projectTypeEnumOther {
            get {
                return ResourceManager.GetString("projectTypeEnumOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Residential.
        /// </summary>
        public static string projectTypeEnumResidential {
            get {
                return ResourceManager.GetString("projectTypeEnumResidential", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Retail.
        /// </summary>
        public static string projectTypeEnumRetail {
            get {
                return ResourceManager.GetString("projectTypeEnumRetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The catalog has not been selected. Please open or create a project..
        /// </summary>
        public static string txtCatalogNotSelected {
            get {
                return ResourceManager.GetString("txtCatalogNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a When the country of the customer is selected, the available catalog list will be filtered..
        /// </summary>
        public static string txtCustomerCountrySelection {
            get {
                return ResourceManager.GetString("txtCustomerCountrySelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit project.
        /// </summary>
        public static string txtEditProject {
            get {
                return ResourceManager.GetString("txtEditProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Create new project.
        /// </summary>
        public static string txtNewProject {
            get {
                return ResourceManager.GetString("txtNewProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The project is read only and it will not be saved on eConfigure. Only settings accessible from this point but no operations on the project will be preserved..
        /// </summary>
        public static string txtOpenProjectCanBeEdited {
            get {
                return ResourceManager.GetString("txtOpenProjectCanBeEdited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a * indicates a required field.
        /// </summary>
        public static string txtRequiredFields {
            get {
                return ResourceManager.GetString("txtRequiredFields", resourceCulture);
            }
        }
    }
}
