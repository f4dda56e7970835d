namespace JaldeMex.Omega.Services.Resources {
    /// <summary>
    ///   Fornisce ricerca di stringhe localizzate in maniera rigida e accedendo.
    /// </summary>
    // Classe generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_Preferences {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_Preferences() {
        }
        
        /// <summary>
        ///   Restituisce la classe ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.Services.Resources.Resources_Preferences", typeof(Resources_Preferences).Assembly);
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
        ///   Cerca una stringa localizzata simile a Import.
        /// </summary>
        public static string btnImportCatalog {
            get {
                return ResourceManager.GetString("btnImportCatalog", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a OK.
        /// </summary>
        public static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a RESTORE TO DEFAULT.
        /// </summary>
        public static string btnRestoreToDefault {
            get {
                return ResourceManager.GetString("btnRestoreToDefault", resourceCulture);
            }
        }
        /// <summary>
        ///   Cerca una stringa localizzata simile a ANNULLA.
        /// </summary>
        public static string btnRestoreToPrevious {
            get {
                return ResourceManager.GetString("btnRestoreToPrevious", resourceCulture);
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
        ///   Cerca una stringa localizzata simile a SETTINGS AVAILABLE ONLY FOR INTEGRATORS.
        /// </summary>
        public static string expCommissioning {
            get {
                return ResourceManager.GetString("expCommissioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a ELECTRICAL BOX.
        /// </summary>
        public static string expElectricalBox {
            get {
                return ResourceManager.GetString("expElectricalBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a LOCALIZATION.
        /// </summary>
        public static string expLocalization {
            get {
                return ResourceManager.GetString("expLocalization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Catalog:.
        /// </summary>
        public static string labCatalog {
            get {
                return ResourceManager.GetString("labCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Company:.
        /// </summary>
        public static string labCompanyName {
            get {
                return ResourceManager.GetString("labCompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Software language:.
        /// </summary>
        public static string labLanguages {
            get {
                return ResourceManager.GetString("labLanguages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Spares in each line and area:.
        /// </summary>
        public static string labSpares {
            get {
                return ResourceManager.GetString("labSpares", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Unusable group address:.
        /// </summary>
        public static string labUnusableGA {
            get {
                return ResourceManager.GetString("labUnusableGA", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Product advanced parameters:.
        /// </summary>
        public static string lblProductAdvParams {
            get {
                return ResourceManager.GetString("lblProductAdvParams", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to open ETS executable at: {0}.
        /// </summary>
        public static string msgErrorEtsLaunchFailed {
            get {
                return ResourceManager.GetString("msgErrorEtsLaunchFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a An error has occurred during catalog import.
        /// </summary>
        public static string msgErrorImportCatalog {
            get {
                return ResourceManager.GetString("msgErrorImportCatalog", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Please select an existing file or folder.
        /// </summary>
        public static string msgErrorOpenProject {
            get {
                return ResourceManager.GetString("msgErrorOpenProject", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a The setting will be changed at the next software launch.
        /// </summary>
        public static string msgErrorRestartAppToApply {
            get {
                return ResourceManager.GetString("msgErrorRestartAppToApply", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Group address scheme is not valid. Check on ETS the maximum of group address values of the selected format.
        /// </summary>
        public static string msgErrorSetGroupAddress {
            get {
                return ResourceManager.GetString("msgErrorSetGroupAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in unusable Group Addresses setting, start address not compatible.
        /// </summary>
        public static string msgErrorSetStartAddr {
            get {
                return ResourceManager.GetString("msgErrorSetStartAddr", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in unusable Group Addresses setting, stop address not compatible.
        /// </summary>
        public static string msgErrorSetStopAddr {
            get {
                return ResourceManager.GetString("msgErrorSetStopAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in unusable Group Addresses setting, the start address is greater than the stop address.
        /// </summary>
        public static string msgErrorStartSmallerThanStop {
            get {
                return ResourceManager.GetString("msgErrorStartSmallerThanStop", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Start Group address must not be greater than End Group address.
        /// </summary>
        public static string msgErrorStartUpperThanStop {
            get {
                return ResourceManager.GetString("msgErrorStartUpperThanStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Wrong input format for knx group address.
        /// </summary>
        public static string msgErrorWrongKnxFormat {
            get {
                return ResourceManager.GetString("msgErrorWrongKnxFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Language changed. To apply the changes, please close the application and restart it..
        /// </summary>
        public static string MsgLanguagesChanged {
            get {
                return ResourceManager.GetString("MsgLanguagesChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a If the parameters are changed you will be fully responsable of setup and the proper configuration of the selected device..
        /// </summary>
        public static string msgWarningElectricanShowAdvParams {
            get {
                return ResourceManager.GetString("msgWarningElectricanShowAdvParams", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Project Error.
        /// </summary>
        public static string projectErrorModalTitle {
            get {
                return ResourceManager.GetString("projectErrorModalTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Changed language.
        /// </summary>
        public static string TitleLanguagesChanged {
            get {
                return ResourceManager.GetString("TitleLanguagesChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Warning.
        /// </summary>
        public static string titleWarning {
            get {
                return ResourceManager.GetString("titleWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a EXPERTS ONLY: HIDE ADVANCED PARAMETERS.
        /// </summary>
        public static string togBtnHideAdvencedParameters {
            get {
                return ResourceManager.GetString("togBtnHideAdvencedParameters", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a EXPERTS ONLY: SHOW ADVANCED PARAMETERS.
        /// </summary>
        public static string togBtnShowAdvencedParameters {
            get {
                return ResourceManager.GetString("togBtnShowAdvencedParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The language setting will affect the catalog display language..
        /// </summary>
        public static string toolTipCatalogCombobox {
            get {
                return ResourceManager.GetString("toolTipCatalogCombobox", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a eConfigure allows to select which format the Group Addresses will be supported. The selection of the device will be done in the properties table after the placing and on a device having functional entities..
        /// </summary>
        public static string tooltipGrpAddressScheme {
            get {
                return ResourceManager.GetString("tooltipGrpAddressScheme", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Configure the software language..
        /// </summary>
        public static string toolTipLanguagesCombobox {
            get {
                return ResourceManager.GetString("toolTipLanguagesCombobox", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Spare addresses in each line and area..
        /// </summary>
        public static string toolTipSparesUpDownNumeric {
            get {
                return ResourceManager.GetString("toolTipSparesUpDownNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Allows to configure the group adresses that must not be used by eConfigure after Topology application..
        /// </summary>
        public static string toolTipUnusableGroupAddressControl {
            get {
                return ResourceManager.GetString("toolTipUnusableGroupAddressControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a First address must be lower than last address..
        /// </summary>
        public static string txtBlockLinkBetweenStartStopUnusableGA {
            get {
                return ResourceManager.GetString("txtBlockLinkBetweenStartStopUnusableGA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in importing catalog. Please check the file or contact your Distribuidor Autorizado..
        /// </summary>
        public static string txtCatalogImportError {
            get {
                return ResourceManager.GetString("txtCatalogImportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Choose imported catalog:.
        /// </summary>
        public static string txtCatalogLoaded {
            get {
                return ResourceManager.GetString("txtCatalogLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Choose catalog:.
        /// </summary>
        public static string txtCatalogLoadedIntegrator {
            get {
                return ResourceManager.GetString("txtCatalogLoadedIntegrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Catalog software version:.
        /// </summary>
        public static string txtCatalogSoftwareVersion {
            get {
                return ResourceManager.GetString("txtCatalogSoftwareVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Error in importing catalog. The imported catalog  has the same suite and version of the current catalog on eConfigure. Please check the files or contact your Distribuidor Autorizado..
        /// </summary>
        public static string txtCatalogVersionError {
            get {
                return ResourceManager.GetString("txtCatalogVersionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cooling.
        /// </summary>
        public static string txtCooling {
            get {
                return ResourceManager.GetString("txtCooling", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a eConfigure STANDALONE.
        /// </summary>
        public static string txtDefaultCompanyName {
            get {
                return ResourceManager.GetString("txtDefaultCompanyName", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a i found different suite, or version.
        /// </summary>
        public static string txtDifferentPasswords {
            get {
                return ResourceManager.GetString("txtDifferentPasswords", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Catalog imported succesfully, please restart the software..
        /// </summary>
        public static string txtGrossSucess {
            get {
                return ResourceManager.GetString("txtGrossSucess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The format selection will be disabled as soon as the first device will  be placed on the topology. Support between 2/3 and 3 levels configuration is available..
        /// </summary>
        public static string txtGrpAddressRule {
            get {
                return ResourceManager.GetString("txtGrpAddressRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Lighting.
        /// </summary>
        public static string txtLighting {
            get {
                return ResourceManager.GetString("txtLighting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a 5–12 sharacters.
        /// </summary>
        public static string txtLoginCharacters {
            get {
                return ResourceManager.GetString("txtLoginCharacters", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a A login letters.
        /// </summary>
        public static string txtLoginLength {
            get {
                return ResourceManager.GetString("txtLoginLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a At least 8 characters.
        /// </summary>
        public static string txtPasswordLength {
            get {
                return ResourceManager.GetString("txtPasswordLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Checking integrity. Please wait..
        /// </summary>
        public static string txtRefreshing {
            get {
                return ResourceManager.GetString("txtRefreshing", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a The imported catalog  has the same suite and version of the current catalog on eConfigure. Please check the files or contact your Distribuidor Autorizado..
        /// </summary>
        public static string txtSameCatalogVersionError {
            get {
                return ResourceManager.GetString("txtSameCatalogVersionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Shutters.
        /// </summary>
        public static string txtShutters {
            get {
                return ResourceManager.GetString("txtShutters", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a eConfigure solution.
        /// </summary>
        public static string txtSolutionDescription {
            get {
                return ResourceManager.GetString("txtSolutionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ventilation.
        /// </summary>
        public static string txtVentilation {
            get {
                return ResourceManager.GetString("txtVentilation", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Warning.
        /// </summary>
        public static string warningModalTitle {
            get {
                return ResourceManager.GetString("warningModalTitle", resourceCulture);
            }
        }
    }
}
