namespace JaldeMex.Omega.UI.Commissioning.Resources {
    /// <summary>
    ///   Classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_Commissioning {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_Commissioning() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.UI.Commissioning.Resources.Resources_Commissioning", typeof(Resources_Commissioning).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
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
        
        public static string AchtungResetConfState {
            get {
                return ResourceManager.GetString("AchtungResetConfState", resourceCulture);
            }
        }
        
        public static string address {
            get {
                return ResourceManager.GetString("address", resourceCulture);
            }
        }
        
        public static string addressedSuccessfully {
            get {
                return ResourceManager.GetString("addressedSuccessfully", resourceCulture);
            }
        }
        
        public static string addressModalTitle {
            get {
                return ResourceManager.GetString("addressModalTitle", resourceCulture);
            }
        }
        
        public static string addressOnly {
            get {
                return ResourceManager.GetString("addressOnly", resourceCulture);
            }
        }
        
        public static string addressOnlyTooltip {
            get {
                return ResourceManager.GetString("addressOnlyTooltip", resourceCulture);
            }
        }
        
        public static string btnConfigure {
            get {
                return ResourceManager.GetString("btnConfigure", resourceCulture);
            }
        }
        
        public static string btnNext {
            get {
                return ResourceManager.GetString("btnNext", resourceCulture);
            }
        }
        
        public static string btnPrevious {
            get {
                return ResourceManager.GetString("btnPrevious", resourceCulture);
            }
        }
        
        public static string btnResetFilters {
            get {
                return ResourceManager.GetString("btnResetFilters", resourceCulture);
            }
        }
        
        public static string btnRetry {
            get {
                return ResourceManager.GetString("btnRetry", resourceCulture);
            }
        }
        
        public static string btnSelectInterface {
            get {
                return ResourceManager.GetString("btnSelectInterface", resourceCulture);
            }
        }
        
        public static string btnSelectInterfaceTooltip {
            get {
                return ResourceManager.GetString("btnSelectInterfaceTooltip", resourceCulture);
            }
        }
        
        public static string btnSkip {
            get {
                return ResourceManager.GetString("btnSkip", resourceCulture);
            }
        }
        
        public static string cmbAllBuses {
            get {
                return ResourceManager.GetString("cmbAllBuses", resourceCulture);
            }
        }
        
        public static string cmbAllCategories {
            get {
                return ResourceManager.GetString("cmbAllCategories", resourceCulture);
            }
        }
        
        public static string cmbAllDomains {
            get {
                return ResourceManager.GetString("cmbAllDomains", resourceCulture);
            }
        }
        
        public static string cmbAllStates {
            get {
                return ResourceManager.GetString("cmbAllStates", resourceCulture);
            }
        }
        
        public static string CommissioningbuttonTooltip {
            get {
                return ResourceManager.GetString("CommissioningbuttonTooltip", resourceCulture);
            }
        }
        
        public static string commonArea {
            get {
                return ResourceManager.GetString("commonArea", resourceCulture);
            }
        }
        
        public static string commonFloor {
            get {
                return ResourceManager.GetString("commonFloor", resourceCulture);
            }
        }
        
        public static string configured {
            get {
                return ResourceManager.GetString("configured", resourceCulture);
            }
        }
        
        public static string ConnectBus {
            get {
                return ResourceManager.GetString("ConnectBus", resourceCulture);
            }
        }
        
        public static string connectDeviceByEth {
            get {
                return ResourceManager.GetString("connectDeviceByEth", resourceCulture);
            }
        }
        
        public static string connectingToController {
            get {
                return ResourceManager.GetString("connectingToController", resourceCulture);
            }
        }
        
        public static string connectionSuccessful {
            get {
                return ResourceManager.GetString("connectionSuccessful", resourceCulture);
            }
        }
        
        public static string connectToBus {
            get {
                return ResourceManager.GetString("connectToBus", resourceCulture);
            }
        }
        
        public static string controllerReboot {
            get {
                return ResourceManager.GetString("controllerReboot", resourceCulture);
            }
        }
        
        public static string defaultBuildingName {
            get {
                return ResourceManager.GetString("defaultBuildingName", resourceCulture);
            }
        }
        
        public static string designAndPanelsCheckInError {
            get {
                return ResourceManager.GetString("designAndPanelsCheckInError", resourceCulture);
            }
        }
        
        public static string designAndPanelsCheckInProgress {
            get {
                return ResourceManager.GetString("designAndPanelsCheckInProgress", resourceCulture);
            }
        }
        
        public static string designAndPanelStatusErrorCountLabel {
            get {
                return ResourceManager.GetString("designAndPanelStatusErrorCountLabel", resourceCulture);
            }
        }
        
        public static string DesignAndPanelStatusHeader {
            get {
                return ResourceManager.GetString("DesignAndPanelStatusHeader", resourceCulture);
            }
        }
        
        public static string designAndPanelStatusOkLabel {
            get {
                return ResourceManager.GetString("designAndPanelStatusOkLabel", resourceCulture);
            }
        }
        
        public static string DesignAndPanelStatusToggleButtonContent {
            get {
                return ResourceManager.GetString("DesignAndPanelStatusToggleButtonContent", resourceCulture);
            }
        }
        
        public static string designAndPanelStatusWarningCountLabel {
            get {
                return ResourceManager.GetString("designAndPanelStatusWarningCountLabel", resourceCulture);
            }
        }
        
        public static string designation {
            get {
                return ResourceManager.GetString("designation", resourceCulture);
            }
        }
        
        public static string device {
            get {
                return ResourceManager.GetString("device", resourceCulture);
            }
        }
        
        public static string deviceBeingCommissioned {
            get {
                return ResourceManager.GetString("deviceBeingCommissioned", resourceCulture);
            }
        }
        
        public static string deviceCommissioned {
            get {
                return ResourceManager.GetString("deviceCommissioned", resourceCulture);
            }
        }
        
        public static string downloading {
            get {
                return ResourceManager.GetString("downloading", resourceCulture);
            }
        }
        
        public static string elementName {
            get {
                return ResourceManager.GetString("elementName", resourceCulture);
            }
        }
        
        public static string error {
            get {
                return ResourceManager.GetString("error", resourceCulture);
            }
        }
        
        public static string errorMsgDeviceAddress {
            get {
                return ResourceManager.GetString("errorMsgDeviceAddress", resourceCulture);
            }
        }
        
        public static string errorMsgMaxParticipant {
            get {
                return ResourceManager.GetString("errorMsgMaxParticipant", resourceCulture);
            }
        }
        
        public static string errorMsgMaxPowerSupply {
            get {
                return ResourceManager.GetString("errorMsgMaxPowerSupply", resourceCulture);
            }
        }
        
        public static string errorMsgMissingModel {
            get {
                return ResourceManager.GetString("errorMsgMissingModel", resourceCulture);
            }
        }
        
        public static string errorMsgNoMatchingPowerSupplies {
            get {
                return ResourceManager.GetString("errorMsgNoMatchingPowerSupplies", resourceCulture);
            }
        }
        
        public static string errorMsgRedundantPowerSupplies {
            get {
                return ResourceManager.GetString("errorMsgRedundantPowerSupplies", resourceCulture);
            }
        }

        public static string errorTitleMaxParticipant {
            get {
                return ResourceManager.GetString("errorTitleMaxParticipant", resourceCulture);
            }
        }
        
        public static string errorTitleMaxPowerSupply {
            get {
                return ResourceManager.GetString("errorTitleMaxPowerSupply", resourceCulture);
            }
        }
        
        public static string errorTitleMissingModel {
            get {
                return ResourceManager.GetString("errorTitleMissingModel", resourceCulture);
            }
        }
        
        public static string errorTitleNoMatchingPowerSupplies {
            get {
                return ResourceManager.GetString("errorTitleNoMatchingPowerSupplies", resourceCulture);
            }
        }
        
        public static string errorTitleRedundantPowerSupplies {
            get {
                return ResourceManager.GetString("errorTitleRedundantPowerSupplies", resourceCulture);
            }
        }
        
        public static string factorySettingsRestoreError {
            get {
                return ResourceManager.GetString("factorySettingsRestoreError", resourceCulture);
            }
        }
        
        public static string failed {
            get {
                return ResourceManager.GetString("failed", resourceCulture);
            }
        }
        
        public static string FLCommissioningSuccessful {
            get {
                return ResourceManager.GetString("FLCommissioningSuccessful", resourceCulture);
            }
        }
        
        public static string HLCommissioningSuccessful {
            get {
                return ResourceManager.GetString("HLCommissioningSuccessful", resourceCulture);
            }
        }
        
        public static string incompatibleLinkError {
            get {
                return ResourceManager.GetString("incompatibleLinkError", resourceCulture);
            }
        }
        
        public static string incompleteLinkError {
            get {
                return ResourceManager.GetString("incompleteLinkError", resourceCulture);
            }
        }
        
        public static string justReset {
            get {
                return ResourceManager.GetString("justReset", resourceCulture);
            }
        }
        
        public static string msgErrorCheckDesignAndPanels {
            get {
                return ResourceManager.GetString("msgErrorCheckDesignAndPanels", resourceCulture);
            }
        }
        
        public static string msgErrorEtsLaunchFailed {
            get {
                return ResourceManager.GetString("msgErrorEtsLaunchFailed", resourceCulture);
            }
        }
        
        public static string name {
            get {
                return ResourceManager.GetString("name", resourceCulture);
            }
        }
        
        public static string NetWorkConfError {
            get {
                return ResourceManager.GetString("NetWorkConfError", resourceCulture);
            }
        }
        
        public static string notConfigured {
            get {
                return ResourceManager.GetString("notConfigured", resourceCulture);
            }
        }
        
        public static string of {
            get {
                return ResourceManager.GetString("of", resourceCulture);
            }
        }
        
        public static string patchAvailable {
            get {
                return ResourceManager.GetString("patchAvailable", resourceCulture);
            }
        }
        
        public static string pending {
            get {
                return ResourceManager.GetString("pending", resourceCulture);
            }
        }
        
        public static string powerOff {
            get {
                return ResourceManager.GetString("powerOff", resourceCulture);
            }
        }
        
        public static string powerOn {
            get {
                return ResourceManager.GetString("powerOn", resourceCulture);
            }
        }
        
        public static string pressProgrammingButton {
            get {
                return ResourceManager.GetString("pressProgrammingButton", resourceCulture);
            }
        }
        
        public static string rebootSuccessful {
            get {
                return ResourceManager.GetString("rebootSuccessful", resourceCulture);
            }
        }
        
        public static string reference {
            get {
                return ResourceManager.GetString("reference", resourceCulture);
            }
        }
        
        public static string resetConfiguration {
            get {
                return ResourceManager.GetString("resetConfiguration", resourceCulture);
            }
        }
        
        public static string resetConfigurationTooltip {
            get {
                return ResourceManager.GetString("resetConfigurationTooltip", resourceCulture);
            }
        }
        
        public static string ResetHL {
            get {
                return ResourceManager.GetString("ResetHL", resourceCulture);
            }
        }
        
        public static string resetPhysicalDevice {
            get {
                return ResourceManager.GetString("resetPhysicalDevice", resourceCulture);
            }
        }
        
        public static string resetPhysicalDeviceTooltip {
            get {
                return ResourceManager.GetString("resetPhysicalDeviceTooltip", resourceCulture);
            }
        }
        
        public static string schedulersBackupError {
            get {
                return ResourceManager.GetString("schedulersBackupError", resourceCulture);
            }
        }
        
        public static string searchDevicesLabel {
            get {
                return ResourceManager.GetString("searchDevicesLabel", resourceCulture);
            }
        }
        
        public static string SLCommissioningSuccessful {
            get {
                return ResourceManager.GetString("SLCommissioningSuccessful", resourceCulture);
            }
        }
        
        public static string statusConnectionToController {
            get {
                return ResourceManager.GetString("statusConnectionToController", resourceCulture);
            }
        }
        
        public static string statusControllerErrorBackup {
            get {
                return ResourceManager.GetString("statusControllerErrorBackup", resourceCulture);
            }
        }
        
        public static string statusControllerGrpAdd {
            get {
                return ResourceManager.GetString("statusControllerGrpAdd", resourceCulture);
            }
        }
        
        public static string statusControllerIpChangedReboot {
            get {
                return ResourceManager.GetString("statusControllerIpChangedReboot", resourceCulture);
            }
        }
        
        public static string statusControllerKnx {
            get {
                return ResourceManager.GetString("statusControllerKnx", resourceCulture);
            }
        }
        
        public static string statusControllerModbus {
            get {
                return ResourceManager.GetString("statusControllerModbus", resourceCulture);
            }
        }
        
        public static string statusControllerRestoration {
            get {
                return ResourceManager.GetString("statusControllerRestoration", resourceCulture);
            }
        }
        
        public static string statusControllerSchedulers {
            get {
                return ResourceManager.GetString("statusControllerSchedulers", resourceCulture);
            }
        }
        
        public static string statusControllerWidgets {
            get {
                return ResourceManager.GetString("statusControllerWidgets", resourceCulture);
            }
        }
        
        public static string statusErrorConnectionToController {
            get {
                return ResourceManager.GetString("statusErrorConnectionToController", resourceCulture);
            }
        }
        
        public static string statusErrorDeviceNotFound {
            get {
                return ResourceManager.GetString("statusErrorDeviceNotFound", resourceCulture);
            }
        }
        
        public static string statusErrorDownloadCancelled {
            get {
                return ResourceManager.GetString("statusErrorDownloadCancelled", resourceCulture);
            }
        }
        
        public static string statusErrorDownloadFailed {
            get {
                return ResourceManager.GetString("statusErrorDownloadFailed", resourceCulture);
            }
        }
        
        public static string statusErrorEtsNotReady {
            get {
                return ResourceManager.GetString("statusErrorEtsNotReady", resourceCulture);
            }
        }
        
        public static string statusErrorH2pNotFound {
            get {
                return ResourceManager.GetString("statusErrorH2pNotFound", resourceCulture);
            }
        }
        
        public static string statusErrorInterfaceNotAvailable {
            get {
                return ResourceManager.GetString("statusErrorInterfaceNotAvailable", resourceCulture);
            }
        }
        
        public static string statusErrorPhysicalAddressAlreadyExists {
            get {
                return ResourceManager.GetString("statusErrorPhysicalAddressAlreadyExists", resourceCulture);
            }
        }
        
        public static string statusErrorUnexpectedError {
            get {
                return ResourceManager.GetString("statusErrorUnexpectedError", resourceCulture);
            }
        }
        
        public static string statusErrorUnexpectedException {
            get {
                return ResourceManager.GetString("statusErrorUnexpectedException", resourceCulture);
            }
        }
        
        public static string statusInterface2 {
            get {
                return ResourceManager.GetString("statusInterface2", resourceCulture);
            }
        }
        
        public static string SuccessfulConnection {
            get {
                return ResourceManager.GetString("SuccessfulConnection", resourceCulture);
            }
        }
        
        public static string titleErrorCheckDesignAndPanels {
            get {
                return ResourceManager.GetString("titleErrorCheckDesignAndPanels", resourceCulture);
            }
        }
        
        public static string titleSelectInterface {
            get {
                return ResourceManager.GetString("titleSelectInterface", resourceCulture);
            }
        }
        
        public static string toConfigure {
            get {
                return ResourceManager.GetString("toConfigure", resourceCulture);
            }
        }
        
        public static string txtActivateApps {
            get {
                return ResourceManager.GetString("txtActivateApps", resourceCulture);
            }
        }
        
        public static string txtAddressed {
            get {
                return ResourceManager.GetString("txtAddressed", resourceCulture);
            }
        }
        
        public static string txtChangeIP {
            get {
                return ResourceManager.GetString("txtChangeIP", resourceCulture);
            }
        }
        
        public static string txtCheckIpAndWaitReboot {
            get {
                return ResourceManager.GetString("txtCheckIpAndWaitReboot", resourceCulture);
            }
        }
        
        public static string txtControllersettings {
            get {
                return ResourceManager.GetString("txtControllersettings", resourceCulture);
            }
        }
        
        public static string txtDataRestore {
            get {
                return ResourceManager.GetString("txtDataRestore", resourceCulture);
            }
        }
        
        public static string txtDateSet {
            get {
                return ResourceManager.GetString("txtDateSet", resourceCulture);
            }
        }
        
        public static string txtDevicesEtsProject {
            get {
                return ResourceManager.GetString("txtDevicesEtsProject", resourceCulture);
            }
        }
        
        public static string txtErrorControllerType {
            get {
                return ResourceManager.GetString("txtErrorControllerType", resourceCulture);
            }
        }
        
        public static string txtGroupAddressSet {
            get {
                return ResourceManager.GetString("txtGroupAddressSet", resourceCulture);
            }
        }
        
        public static string txtHelp {
            get {
                return ResourceManager.GetString("txtHelp", resourceCulture);
            }
        }
        
        public static string txtHelp1 {
            get {
                return ResourceManager.GetString("txtHelp1", resourceCulture);
            }
        }
        
        public static string txtHelp2 {
            get {
                return ResourceManager.GetString("txtHelp2", resourceCulture);
            }
        }
        
        public static string txtHelp3 {
            get {
                return ResourceManager.GetString("txtHelp3", resourceCulture);
            }
        }
        
        public static string txtHelp4 {
            get {
                return ResourceManager.GetString("txtHelp4", resourceCulture);
            }
        }
        
        public static string txtHelp5 {
            get {
                return ResourceManager.GetString("txtHelp5", resourceCulture);
            }
        }
        
        public static string txtIncorrectControllerPassword {
            get {
                return ResourceManager.GetString("txtIncorrectControllerPassword", resourceCulture);
            }
        }
        
        public static string txtInterfaceSwitch {
            get {
                return ResourceManager.GetString("txtInterfaceSwitch", resourceCulture);
            }
        }
        
        public static string txtKnxConnection {
            get {
                return ResourceManager.GetString("txtKnxConnection", resourceCulture);
            }
        }
        
        public static string txtModbusConnection {
            get {
                return ResourceManager.GetString("txtModbusConnection", resourceCulture);
            }
        }
        
        public static string txtNamingDevice {
            get {
                return ResourceManager.GetString("txtNamingDevice", resourceCulture);
            }
        }
        
        public static string txtNetworkSettings {
            get {
                return ResourceManager.GetString("txtNetworkSettings", resourceCulture);
            }
        }
        
        public static string txtNotAddressed {
            get {
                return ResourceManager.GetString("txtNotAddressed", resourceCulture);
            }
        }
        
        public static string txtSchedulerSet {
            get {
                return ResourceManager.GetString("txtSchedulerSet", resourceCulture);
            }
        }
        
        public static string txtSuccess {
            get {
                return ResourceManager.GetString("txtSuccess", resourceCulture);
            }
        }
        
        public static string txtUpgradeFW {
            get {
                return ResourceManager.GetString("txtUpgradeFW", resourceCulture);
            }
        }
        
        public static string txtUserAccount {
            get {
                return ResourceManager.GetString("txtUserAccount", resourceCulture);
            }
        }
        
        public static string txtWidgetSet {
            get {
                return ResourceManager.GetString("txtWidgetSet", resourceCulture);
            }
        }
        
        public static string unconnectedLoadError {
            get {
                return ResourceManager.GetString("unconnectedLoadError", resourceCulture);
            }
        }
        
        public static string unexpectedCommissioningException {
            get {
                return ResourceManager.GetString("unexpectedCommissioningException", resourceCulture);
            }
        }
        
        public static string unexpectedDesignOrPanelError {
            get {
                return ResourceManager.GetString("unexpectedDesignOrPanelError", resourceCulture);
            }
        }
        
        public static string unlinkedDeviceWarning {
            get {
                return ResourceManager.GetString("unlinkedDeviceWarning", resourceCulture);
            }
        }

        public static string unlinkedLoadError {
            get {
                return ResourceManager.GetString("unlinkedLoadError", resourceCulture);
            }
        }
        
        public static string unloaded {
            get {
                return ResourceManager.GetString("unloaded", resourceCulture);
            }
        }
        
        public static string unloadedSuccessfully {
            get {
                return ResourceManager.GetString("unloadedSuccessfully", resourceCulture);
            }
        }
        
        public static string warning {
            get {
                return ResourceManager.GetString("warning", resourceCulture);
            }
        }
        
        public static string warningModalTitle {
            get {
                return ResourceManager.GetString("warningModalTitle", resourceCulture);
            }
        }
        
        public static string wrongControllerType {
            get {
                return ResourceManager.GetString("wrongControllerType", resourceCulture);
            }
        }
    }
}
