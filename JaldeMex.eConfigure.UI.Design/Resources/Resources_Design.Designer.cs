namespace JaldeMex.Omega.UI.Design.Resources {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_Design {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_Design() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.UI.Design.Resources.Resources_Design", typeof(Resources_Design).Assembly);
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
        
        public static string AddDeviceToScene {
            get {
                return ResourceManager.GetString("AddDeviceToScene", resourceCulture);
            }
        }
        
        public static string btnAddFloor {
            get {
                return ResourceManager.GetString("btnAddFloor", resourceCulture);
            }
        }
        
        public static string btnBom {
            get {
                return ResourceManager.GetString("btnBom", resourceCulture);
            }
        }
        
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        public static string btnCatalog {
            get {
                return ResourceManager.GetString("btnCatalog", resourceCulture);
            }
        }
        
        public static string btnCopy {
            get {
                return ResourceManager.GetString("btnCopy", resourceCulture);
            }
        }
        
        public static string btnCreateThirdPartyDevice {
            get {
                return ResourceManager.GetString("btnCreateThirdPartyDevice", resourceCulture);
            }
        }
        
        public static string btnCut {
            get {
                return ResourceManager.GetString("btnCut", resourceCulture);
            }
        }
        
        public static string btnDelete {
            get {
                return ResourceManager.GetString("btnDelete", resourceCulture);
            }
        }
        
        public static string btnFilters {
            get {
                return ResourceManager.GetString("btnFilters", resourceCulture);
            }
        }
        
        public static string btnImportSolution {
            get {
                return ResourceManager.GetString("btnImportSolution", resourceCulture);
            }
        }
        
        public static string btnNewScene {
            get {
                return ResourceManager.GetString("btnNewScene", resourceCulture);
            }
        }
        
        public static string btnOk {
            get {
                return ResourceManager.GetString("btnOk", resourceCulture);
            }
        }
        
        public static string btnParameters {
            get {
                return ResourceManager.GetString("btnParameters", resourceCulture);
            }
        }
        
        public static string btnPaste {
            get {
                return ResourceManager.GetString("btnPaste", resourceCulture);
            }
        }
        
        public static string btnPolygonSelection {
            get {
                return ResourceManager.GetString("btnPolygonSelection", resourceCulture);
            }
        }
        
        public static string btnRectangleSelection {
            get {
                return ResourceManager.GetString("btnRectangleSelection", resourceCulture);
            }
        }
        
        public static string btnScenes {
            get {
                return ResourceManager.GetString("btnScenes", resourceCulture);
            }
        }
        
        public static string btnSelectFloorPlan {
            get {
                return ResourceManager.GetString("btnSelectFloorPlan", resourceCulture);
            }
        }
        
        public static string btnSelection {
            get {
                return ResourceManager.GetString("btnSelection", resourceCulture);
            }
        }
        
        public static string btnShowHide {
            get {
                return ResourceManager.GetString("btnShowHide", resourceCulture);
            }
        }
        
        public static string cmbAll {
            get {
                return ResourceManager.GetString("cmbAll", resourceCulture);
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
        
        public static string cmbAllSolutions {
            get {
                return ResourceManager.GetString("cmbAllSolutions", resourceCulture);
            }
        }
        
        public static string cmbDevices {
            get {
                return ResourceManager.GetString("cmbDevices", resourceCulture);
            }
        }
        
        public static string cmbLoads {
            get {
                return ResourceManager.GetString("cmbLoads", resourceCulture);
            }
        }
        
        public static string cmbSolutions {
            get {
                return ResourceManager.GetString("cmbSolutions", resourceCulture);
            }
        }
        
        public static string defaultBuildingName {
            get {
                return ResourceManager.GetString("defaultBuildingName", resourceCulture);
            }
        }
        
        public static string defaultRoomName {
            get {
                return ResourceManager.GetString("defaultRoomName", resourceCulture);
            }
        }
        
        public static string defaultZoneName {
            get {
                return ResourceManager.GetString("defaultZoneName", resourceCulture);
            }
        }
        
        public static string deleteSolution {
            get {
                return ResourceManager.GetString("deleteSolution", resourceCulture);
            }
        }
        
        public static string deleteThirdPartyDevice {
            get {
                return ResourceManager.GetString("deleteThirdPartyDevice", resourceCulture);
            }
        }
        
        public static string errorIncompatibleLink {
            get {
                return ResourceManager.GetString("errorIncompatibleLink", resourceCulture);
            }
        }
        
        public static string errorIncompatibleLoadPreset {
            get {
                return ResourceManager.GetString("errorIncompatibleLoadPreset", resourceCulture);
            }
        }
        
        public static string errorIncompatibleParameter {
            get {
                return ResourceManager.GetString("errorIncompatibleParameter", resourceCulture);
            }
        }
        
        public static string errorIncompatiblePreset {
            get {
                return ResourceManager.GetString("errorIncompatiblePreset", resourceCulture);
            }
        }
        
        public static string errorInitInstallation {
            get {
                return ResourceManager.GetString("errorInitInstallation", resourceCulture);
            }
        }
        
        public static string errorModalTitle {
            get {
                return ResourceManager.GetString("errorModalTitle", resourceCulture);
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
        
        public static string errorProductInSolution {
            get {
                return ResourceManager.GetString("errorProductInSolution", resourceCulture);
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
        
        public static string errorUncompatibleLink {
            get {
                return ResourceManager.GetString("errorUncompatibleLink", resourceCulture);
            }
        }
        
        public static string expDevices {
            get {
                return ResourceManager.GetString("expDevices", resourceCulture);
            }
        }
        
        public static string expLoads {
            get {
                return ResourceManager.GetString("expLoads", resourceCulture);
            }
        }
        
        public static string expScenes {
            get {
                return ResourceManager.GetString("expScenes", resourceCulture);
            }
        }
        
        public static string expSolutions {
            get {
                return ResourceManager.GetString("expSolutions", resourceCulture);
            }
        }
        
        public static string expThirdPartyDevices {
            get {
                return ResourceManager.GetString("expThirdPartyDevices", resourceCulture);
            }
        }
        
        public static string expVirtualDevices {
            get {
                return ResourceManager.GetString("expVirtualDevices", resourceCulture);
            }
        }
        
        public static string labDescription {
            get {
                return ResourceManager.GetString("labDescription", resourceCulture);
            }
        }
        
        public static string labName {
            get {
                return ResourceManager.GetString("labName", resourceCulture);
            }
        }
        
        public static string labPlan {
            get {
                return ResourceManager.GetString("labPlan", resourceCulture);
            }
        }
        
        public static string lblDelete {
            get {
                return ResourceManager.GetString("lblDelete", resourceCulture);
            }
        }
        
        public static string lblEdit {
            get {
                return ResourceManager.GetString("lblEdit", resourceCulture);
            }
        }
        
        public static string lblExport {
            get {
                return ResourceManager.GetString("lblExport", resourceCulture);
            }
        }
        
        public static string lblFromTemplate {
            get {
                return ResourceManager.GetString("lblFromTemplate", resourceCulture);
            }
        }
        
        public static string lblSelectThumbnail {
            get {
                return ResourceManager.GetString("lblSelectThumbnail", resourceCulture);
            }
        }
        
        public static string msgAddControler {
            get {
                return ResourceManager.GetString("msgAddControler", resourceCulture);
            }
        }
        
        public static string msgAddFirstFloor {
            get {
                return ResourceManager.GetString("msgAddFirstFloor", resourceCulture);
            }
        }
        
        public static string msgAddFloor {
            get {
                return ResourceManager.GetString("msgAddFloor", resourceCulture);
            }
        }
        
        public static string msgAddLinkToExistingModalLabel {
            get {
                return ResourceManager.GetString("msgAddLinkToExistingModalLabel", resourceCulture);
            }
        }
        
        public static string msgAddLinkToExistingModalLabelTitle {
            get {
                return ResourceManager.GetString("msgAddLinkToExistingModalLabelTitle", resourceCulture);
            }
        }
        
        public static string msgConfirmationCloseThirdPartyTool {
            get {
                return ResourceManager.GetString("msgConfirmationCloseThirdPartyTool", resourceCulture);
            }
        }
        
        public static string msgConfirmDeleteScene {
            get {
                return ResourceManager.GetString("msgConfirmDeleteScene", resourceCulture);
            }
        }
        
        public static string msgCreateDeviceInZone {
            get {
                return ResourceManager.GetString("msgCreateDeviceInZone", resourceCulture);
            }
        }
        
        public static string msgCreateZoneFirst {
            get {
                return ResourceManager.GetString("msgCreateZoneFirst", resourceCulture);
            }
        }
        
        public static string msgDatabaseExtractionFloorError {
            get {
                return ResourceManager.GetString("msgDatabaseExtractionFloorError", resourceCulture);
            }
        }
        
        public static string msgDatabaseExtractionZoneError {
            get {
                return ResourceManager.GetString("msgDatabaseExtractionZoneError", resourceCulture);
            }
        }
        
        public static string msgDeleteElement {
            get {
                return ResourceManager.GetString("msgDeleteElement", resourceCulture);
            }
        }
        
        public static string msgEmptyFloor {
            get {
                return ResourceManager.GetString("msgEmptyFloor", resourceCulture);
            }
        }
        
        public static string msgEmptyFloor2 {
            get {
                return ResourceManager.GetString("msgEmptyFloor2", resourceCulture);
            }
        }
        
        public static string msgErrorBomExport {
            get {
                return ResourceManager.GetString("msgErrorBomExport", resourceCulture);
            }
        }
        
        public static string msgErrorCannotCreateLink {
            get {
                return ResourceManager.GetString("msgErrorCannotCreateLink", resourceCulture);
            }
        }
        
        public static string msgErrorCanvasDrop {
            get {
                return ResourceManager.GetString("msgErrorCanvasDrop", resourceCulture);
            }
        }
        
        public static string msgErrorCreateDocFileReport {
            get {
                return ResourceManager.GetString("msgErrorCreateDocFileReport", resourceCulture);
            }
        }
        
        public static string msgErrorCreateLink {
            get {
                return ResourceManager.GetString("msgErrorCreateLink", resourceCulture);
            }
        }
        
        public static string msgErrorCreateMultiFloorLinkOnSameFloor {
            get {
                return ResourceManager.GetString("msgErrorCreateMultiFloorLinkOnSameFloor", resourceCulture);
            }
        }
        
        public static string msgErrorCreateZipFile {
            get {
                return ResourceManager.GetString("msgErrorCreateZipFile", resourceCulture);
            }
        }
        
        public static string msgErrorCreatingSolution {
            get {
                return ResourceManager.GetString("msgErrorCreatingSolution", resourceCulture);
            }
        }
        
        public static string msgErrorDeletingSolution {
            get {
                return ResourceManager.GetString("msgErrorDeletingSolution", resourceCulture);
            }
        }
        
        public static string msgErrorEditingSolution {
            get {
                return ResourceManager.GetString("msgErrorEditingSolution", resourceCulture);
            }
        }
        
        public static string msgErrorExportingSolution {
            get {
                return ResourceManager.GetString("msgErrorExportingSolution", resourceCulture);
            }
        }
        
        public static string msgErrorFloorNameDuplication {
            get {
                return ResourceManager.GetString("msgErrorFloorNameDuplication", resourceCulture);
            }
        }
        
        public static string msgErrorImportFloorPlan {
            get {
                return ResourceManager.GetString("msgErrorImportFloorPlan", resourceCulture);
            }
        }
        
        public static string msgErrorImportFloorPlanPdf {
            get {
                return ResourceManager.GetString("msgErrorImportFloorPlanPdf", resourceCulture);
            }
        }
        
        public static string msgErrorImportingSolution {
            get {
                return ResourceManager.GetString("msgErrorImportingSolution", resourceCulture);
            }
        }
        
        public static string msgErrorImportThumbnail {
            get {
                return ResourceManager.GetString("msgErrorImportThumbnail", resourceCulture);
            }
        }
        
        public static string msgErrorLoadingSolution {
            get {
                return ResourceManager.GetString("msgErrorLoadingSolution", resourceCulture);
            }
        }
        
        public static string msgErrorNameEmpty {
            get {
                return ResourceManager.GetString("msgErrorNameEmpty", resourceCulture);
            }
        }
        
        public static string msgErrorSaveReport {
            get {
                return ResourceManager.GetString("msgErrorSaveReport", resourceCulture);
            }
        }
        
        public static string msgErrorSolutionNameEmpty {
            get {
                return ResourceManager.GetString("msgErrorSolutionNameEmpty", resourceCulture);
            }
        }
        
        public static string msgFloorInformationModalDeleteFloor {
            get {
                return ResourceManager.GetString("msgFloorInformationModalDeleteFloor", resourceCulture);
            }
        }
        
        public static string msgInvalidLevelOfRoom {
            get {
                return ResourceManager.GetString("msgInvalidLevelOfRoom", resourceCulture);
            }
        }
        
        public static string msgLoadMaxScene {
            get {
                return ResourceManager.GetString("msgLoadMaxScene", resourceCulture);
            }
        }
        
        public static string MsgMaxFloors {
            get {
                return ResourceManager.GetString("MsgMaxFloors", resourceCulture);
            }
        }
        
        public static string msgYourFloors {
            get {
                return ResourceManager.GetString("msgYourFloors", resourceCulture);
            }
        }
        
        public static string multifloorLinkNodeLabel {
            get {
                return ResourceManager.GetString("multifloorLinkNodeLabel", resourceCulture);
            }
        }
        
        public static string multifloorSwitchChooseLabel {
            get {
                return ResourceManager.GetString("multifloorSwitchChooseLabel", resourceCulture);
            }
        }
        
        public static string multitouchModalTitle {
            get {
                return ResourceManager.GetString("multitouchModalTitle", resourceCulture);
            }
        }
        
        public static string multitouchNoPreview {
            get {
                return ResourceManager.GetString("multitouchNoPreview", resourceCulture);
            }
        }
        
        public static string multitouchSwipeHelp {
            get {
                return ResourceManager.GetString("multitouchSwipeHelp", resourceCulture);
            }
        }
        
        public static string titleAddController {
            get {
                return ResourceManager.GetString("titleAddController", resourceCulture);
            }
        }
        
        public static string TitleAddDeviceToScene {
            get {
                return ResourceManager.GetString("TitleAddDeviceToScene", resourceCulture);
            }
        }
        
        public static string titleAddingImpossible {
            get {
                return ResourceManager.GetString("titleAddingImpossible", resourceCulture);
            }
        }
        
        public static string titleCannotInsertSolution {
            get {
                return ResourceManager.GetString("titleCannotInsertSolution", resourceCulture);
            }
        }
        
        public static string titleCannotPasteCopiedItems {
            get {
                return ResourceManager.GetString("titleCannotPasteCopiedItems", resourceCulture);
            }
        }
        
        public static string titleColor {
            get {
                return ResourceManager.GetString("titleColor", resourceCulture);
            }
        }
        
        public static string titleCommercialRef {
            get {
                return ResourceManager.GetString("titleCommercialRef", resourceCulture);
            }
        }
        
        public static string titleConfirmationCloseThirdPartyTool {
            get {
                return ResourceManager.GetString("titleConfirmationCloseThirdPartyTool", resourceCulture);
            }
        }
        
        public static string titleCreateDeviceInZone {
            get {
                return ResourceManager.GetString("titleCreateDeviceInZone", resourceCulture);
            }
        }
        
        public static string titleCreateScene {
            get {
                return ResourceManager.GetString("titleCreateScene", resourceCulture);
            }
        }
        
        public static string titleCreateSolution {
            get {
                return ResourceManager.GetString("titleCreateSolution", resourceCulture);
            }
        }
        
        public static string titleCreateThirdPartyDevice {
            get {
                return ResourceManager.GetString("titleCreateThirdPartyDevice", resourceCulture);
            }
        }
        
        public static string titleCreateZoneFirst {
            get {
                return ResourceManager.GetString("titleCreateZoneFirst", resourceCulture);
            }
        }
        
        public static string titleDeleteElement {
            get {
                return ResourceManager.GetString("titleDeleteElement", resourceCulture);
            }
        }
        
        public static string titleDeleteScene {
            get {
                return ResourceManager.GetString("titleDeleteScene", resourceCulture);
            }
        }
        
        public static string titleDeleteSolution {
            get {
                return ResourceManager.GetString("titleDeleteSolution", resourceCulture);
            }
        }
        
        public static string titleDescription {
            get {
                return ResourceManager.GetString("titleDescription", resourceCulture);
            }
        }
        
        public static string titleDesign {
            get {
                return ResourceManager.GetString("titleDesign", resourceCulture);
            }
        }
        
        public static string titleEditScene {
            get {
                return ResourceManager.GetString("titleEditScene", resourceCulture);
            }
        }
        
        public static string titleEditSolution {
            get {
                return ResourceManager.GetString("titleEditSolution", resourceCulture);
            }
        }
        
        public static string titleFinition {
            get {
                return ResourceManager.GetString("titleFinition", resourceCulture);
            }
        }
        
        public static string titleLoadMaxScene {
            get {
                return ResourceManager.GetString("titleLoadMaxScene", resourceCulture);
            }
        }
        
        public static string titleMovementImpossible {
            get {
                return ResourceManager.GetString("titleMovementImpossible", resourceCulture);
            }
        }
        
        public static string titleName {
            get {
                return ResourceManager.GetString("titleName", resourceCulture);
            }
        }
        
        public static string titleProductReference {
            get {
                return ResourceManager.GetString("titleProductReference", resourceCulture);
            }
        }
        
        public static string titleQuantity {
            get {
                return ResourceManager.GetString("titleQuantity", resourceCulture);
            }
        }
        
        public static string titleRange {
            get {
                return ResourceManager.GetString("titleRange", resourceCulture);
            }
        }
        
        public static string titleWarning {
            get {
                return ResourceManager.GetString("titleWarning", resourceCulture);
            }
        }
        
        public static string titleZoneTip {
            get {
                return ResourceManager.GetString("titleZoneTip", resourceCulture);
            }
        }
        
        public static string tittleDatabaseExtractionError {
            get {
                return ResourceManager.GetString("tittleDatabaseExtractionError", resourceCulture);
            }
        }
        
        public static string tittleFloorInformationModalDeleteFloor {
            get {
                return ResourceManager.GetString("tittleFloorInformationModalDeleteFloor", resourceCulture);
            }
        }
        
        public static string tittleFloorInformationModalEditFloor {
            get {
                return ResourceManager.GetString("tittleFloorInformationModalEditFloor", resourceCulture);
            }
        }
        
        public static string tittleFloorInformationModalNewFloor {
            get {
                return ResourceManager.GetString("tittleFloorInformationModalNewFloor", resourceCulture);
            }
        }
        
        public static string tittleMaxFloors {
            get {
                return ResourceManager.GetString("tittleMaxFloors", resourceCulture);
            }
        }
        
        public static string tittleMultifloorSwitchingControl {
            get {
                return ResourceManager.GetString("tittleMultifloorSwitchingControl", resourceCulture);
            }
        }
        
        public static string tooltipShowPreview {
            get {
                return ResourceManager.GetString("tooltipShowPreview", resourceCulture);
            }
        }
        
        public static string txt15facesPolygon {
            get {
                return ResourceManager.GetString("txt15facesPolygon", resourceCulture);
            }
        }
        
        public static string txtActivatedFilters {
            get {
                return ResourceManager.GetString("txtActivatedFilters", resourceCulture);
            }
        }
        
        public static string txtAddingZoneExplanation {
            get {
                return ResourceManager.GetString("txtAddingZoneExplanation", resourceCulture);
            }
        }
        
        public static string txtAddress {
            get {
                return ResourceManager.GetString("txtAddress", resourceCulture);
            }
        }
        
        public static string txtAllFloor {
            get {
                return ResourceManager.GetString("txtAllFloor", resourceCulture);
            }
        }
        
        public static string txtAllProject {
            get {
                return ResourceManager.GetString("txtAllProject", resourceCulture);
            }
        }
        
        public static string txtAllZone {
            get {
                return ResourceManager.GetString("txtAllZone", resourceCulture);
            }
        }
        
        public static string txtApplyFinition {
            get {
                return ResourceManager.GetString("txtApplyFinition", resourceCulture);
            }
        }
        
        public static string txtBlindDownBuilding {
            get {
                return ResourceManager.GetString("txtBlindDownBuilding", resourceCulture);
            }
        }
        
        public static string txtBlindDownFloor {
            get {
                return ResourceManager.GetString("txtBlindDownFloor", resourceCulture);
            }
        }
        
        public static string txtBlinds {
            get {
                return ResourceManager.GetString("txtBlinds", resourceCulture);
            }
        }
        
        public static string txtBlindUpBuilding {
            get {
                return ResourceManager.GetString("txtBlindUpBuilding", resourceCulture);
            }
        }
        
        public static string txtBlindUpFloor {
            get {
                return ResourceManager.GetString("txtBlindUpFloor", resourceCulture);
            }
        }
        
        public static string txtBomColorAluminium {
            get {
                return ResourceManager.GetString("txtBomColorAluminium", resourceCulture);
            }
        }
        
        public static string txtBomColorAnthracite {
            get {
                return ResourceManager.GetString("txtBomColorAnthracite", resourceCulture);
            }
        }
        
        public static string txtBomColorButton {
            get {
                return ResourceManager.GetString("txtBomColorButton", resourceCulture);
            }
        }
        
        public static string txtBomColorGraphite {
            get {
                return ResourceManager.GetString("txtBomColorGraphite", resourceCulture);
            }
        }
        
        public static string txtBomColorWhite {
            get {
                return ResourceManager.GetString("txtBomColorWhite", resourceCulture);
            }
        }
        
        public static string txtCategories {
            get {
                return ResourceManager.GetString("txtCategories", resourceCulture);
            }
        }
        
        public static string txtChannelVisibility {
            get {
                return ResourceManager.GetString("txtChannelVisibility", resourceCulture);
            }
        }
        
        public static string txtCooling {
            get {
                return ResourceManager.GetString("txtCooling", resourceCulture);
            }
        }
        
        public static string txtCopiedItemsBiggerThanFloorPlan {
            get {
                return ResourceManager.GetString("txtCopiedItemsBiggerThanFloorPlan", resourceCulture);
            }
        }
        
        public static string txtCopiedItemsOutOfFloorPlan {
            get {
                return ResourceManager.GetString("txtCopiedItemsOutOfFloorPlan", resourceCulture);
            }
        }
        
        public static string txtCreateSolution {
            get {
                return ResourceManager.GetString("txtCreateSolution", resourceCulture);
            }
        }
        
        public static string txtCreateThirdPartyDevice {
            get {
                return ResourceManager.GetString("txtCreateThirdPartyDevice", resourceCulture);
            }
        }
        
        public static string txtCreationZoneExplanation {
            get {
                return ResourceManager.GetString("txtCreationZoneExplanation", resourceCulture);
            }
        }
        
        public static string txtDevice {
            get {
                return ResourceManager.GetString("txtDevice", resourceCulture);
            }
        }
        
        public static string txtDeviceParameters {
            get {
                return ResourceManager.GetString("txtDeviceParameters", resourceCulture);
            }
        }
        
        public static string txtDevicesEtsProject {
            get {
                return ResourceManager.GetString("txtDevicesEtsProject", resourceCulture);
            }
        }
        
        public static string txtDevicesEtsProjectTitle {
            get {
                return ResourceManager.GetString("txtDevicesEtsProjectTitle", resourceCulture);
            }
        }
        
        public static string txtEnterBuilding {
            get {
                return ResourceManager.GetString("txtEnterBuilding", resourceCulture);
            }
        }
        
        public static string txtErrorEtsGeneration {
            get {
                return ResourceManager.GetString("txtErrorEtsGeneration", resourceCulture);
            }
        }
        
        public static string txtErrorEtsGenerationMissingProduct {
            get {
                return ResourceManager.GetString("txtErrorEtsGenerationMissingProduct", resourceCulture);
            }
        }
        
        public static string txtErrorNameField {
            get {
                return ResourceManager.GetString("txtErrorNameField", resourceCulture);
            }
        }
        
        public static string txtErrorPolygon2Points {
            get {
                return ResourceManager.GetString("txtErrorPolygon2Points", resourceCulture);
            }
        }
        
        public static string txtErrorThirdPartyDeviceDelete {
            get {
                return ResourceManager.GetString("txtErrorThirdPartyDeviceDelete", resourceCulture);
            }
        }
        
        public static string txtErrorThirdPartyDeviceUsedInProject {
            get {
                return ResourceManager.GetString("txtErrorThirdPartyDeviceUsedInProject", resourceCulture);
            }
        }
        
        public static string txtEtsProjectGenerationTopologyNotDone {
            get {
                return ResourceManager.GetString("txtEtsProjectGenerationTopologyNotDone", resourceCulture);
            }
        }
        
        public static string txtExportXLS {
            get {
                return ResourceManager.GetString("txtExportXLS", resourceCulture);
            }
        }
        
        public static string txtFloor {
            get {
                return ResourceManager.GetString("txtFloor", resourceCulture);
            }
        }
        
        public static string txtFloorOpacity {
            get {
                return ResourceManager.GetString("txtFloorOpacity", resourceCulture);
            }
        }
        
        public static string txtFontImage {
            get {
                return ResourceManager.GetString("txtFontImage", resourceCulture);
            }
        }
        
        public static string txtGaValidationAlreadyUsed {
            get {
                return ResourceManager.GetString("txtGaValidationAlreadyUsed", resourceCulture);
            }
        }
        
        public static string txtGaValidationFormat {
            get {
                return ResourceManager.GetString("txtGaValidationFormat", resourceCulture);
            }
        }
        
        public static string txtGenerateEtsProject {
            get {
                return ResourceManager.GetString("txtGenerateEtsProject", resourceCulture);
            }
        }
        
        public static string txtGenerateEtsProjectDone {
            get {
                return ResourceManager.GetString("txtGenerateEtsProjectDone", resourceCulture);
            }
        }
        
        public static string txtGenerateEtsProjectDoneTitle {
            get {
                return ResourceManager.GetString("txtGenerateEtsProjectDoneTitle", resourceCulture);
            }
        }
        
        public static string txtGlobal {
            get {
                return ResourceManager.GetString("txtGlobal", resourceCulture);
            }
        }
        
        public static string txtGroupAddressNothingToDisplay {
            get {
                return ResourceManager.GetString("txtGroupAddressNothingToDisplay", resourceCulture);
            }
        }
        
        public static string txtHeaderComputedAddress {
            get {
                return ResourceManager.GetString("txtHeaderComputedAddress", resourceCulture);
            }
        }
        
        public static string txtHeaderDatapoint {
            get {
                return ResourceManager.GetString("txtHeaderDatapoint", resourceCulture);
            }
        }
        
        public static string txtHeaderForcedAddress {
            get {
                return ResourceManager.GetString("txtHeaderForcedAddress", resourceCulture);
            }
        }
        
        public static string txtHeaderLinkedAddresses {
            get {
                return ResourceManager.GetString("txtHeaderLinkedAddresses", resourceCulture);
            }
        }
        
        public static string txtHeating {
            get {
                return ResourceManager.GetString("txtHeating", resourceCulture);
            }
        }
        
        public static string txtHelp {
            get {
                return ResourceManager.GetString("txtHelp", resourceCulture);
            }
        }
        
        public static string txtHelpAddFloor {
            get {
                return ResourceManager.GetString("txtHelpAddFloor", resourceCulture);
            }
        }
        
        public static string txtHelpAddRoom {
            get {
                return ResourceManager.GetString("txtHelpAddRoom", resourceCulture);
            }
        }
        
        public static string txtHelpDevices {
            get {
                return ResourceManager.GetString("txtHelpDevices", resourceCulture);
            }
        }
        
        public static string txtHelpLinks {
            get {
                return ResourceManager.GetString("txtHelpLinks", resourceCulture);
            }
        }
        
        public static string txtHelpLoads {
            get {
                return ResourceManager.GetString("txtHelpLoads", resourceCulture);
            }
        }
        
        public static string txtHelpMultifloorLinks {
            get {
                return ResourceManager.GetString("txtHelpMultifloorLinks", resourceCulture);
            }
        }
        
        public static string txtHelpNote {
            get {
                return ResourceManager.GetString("txtHelpNote", resourceCulture);
            }
        }
        
        public static string txtHelpParams {
            get {
                return ResourceManager.GetString("txtHelpParams", resourceCulture);
            }
        }
        
        public static string txtHelpRenameRoom {
            get {
                return ResourceManager.GetString("txtHelpRenameRoom", resourceCulture);
            }
        }
        
        public static string txtImageMaxSize {
            get {
                return ResourceManager.GetString("txtImageMaxSize", resourceCulture);
            }
        }
        
        public static string txtImportASolution {
            get {
                return ResourceManager.GetString("txtImportASolution", resourceCulture);
            }
        }
        
        public static string txtImportSolution {
            get {
                return ResourceManager.GetString("txtImportSolution", resourceCulture);
            }
        }
        
        public static string txtInstallationReport {
            get {
                return ResourceManager.GetString("txtInstallationReport", resourceCulture);
            }
        }
        
        public static string txtLeaveBuilding {
            get {
                return ResourceManager.GetString("txtLeaveBuilding", resourceCulture);
            }
        }
        
        public static string txtLighting {
            get {
                return ResourceManager.GetString("txtLighting", resourceCulture);
            }
        }
        
        public static string txtLightOffBuilding {
            get {
                return ResourceManager.GetString("txtLightOffBuilding", resourceCulture);
            }
        }
        
        public static string txtLightOffFloor {
            get {
                return ResourceManager.GetString("txtLightOffFloor", resourceCulture);
            }
        }
        
        public static string txtLightOnBuilding {
            get {
                return ResourceManager.GetString("txtLightOnBuilding", resourceCulture);
            }
        }
        
        public static string txtLightOnFloor {
            get {
                return ResourceManager.GetString("txtLightOnFloor", resourceCulture);
            }
        }
        
        public static string txtLinkCategoryOther {
            get {
                return ResourceManager.GetString("txtLinkCategoryOther", resourceCulture);
            }
        }
        
        public static string txtLinkError {
            get {
                return ResourceManager.GetString("txtLinkError", resourceCulture);
            }
        }
        
        public static string txtLinkOpacity {
            get {
                return ResourceManager.GetString("txtLinkOpacity", resourceCulture);
            }
        }
        
        public static string txtLoadingFloorProducts {
            get {
                return ResourceManager.GetString("txtLoadingFloorProducts", resourceCulture);
            }
        }
        
        public static string txtManageGroupAddress {
            get {
                return ResourceManager.GetString("txtManageGroupAddress", resourceCulture);
            }
        }
        
        public static string txtManageGroupAddressTitle {
            get {
                return ResourceManager.GetString("txtManageGroupAddressTitle", resourceCulture);
            }
        }
        
        public static string txtMenuConnectionCode {
            get {
                return ResourceManager.GetString("txtMenuConnectionCode", resourceCulture);
            }
        }
        
        public static string txtModalConnectionCodeTitle {
            get {
                return ResourceManager.GetString("txtModalConnectionCodeTitle", resourceCulture);
            }
        }
        
        public static string txtMovementZoneExplanation {
            get {
                return ResourceManager.GetString("txtMovementZoneExplanation", resourceCulture);
            }
        }
        
        public static string txtName {
            get {
                return ResourceManager.GetString("txtName", resourceCulture);
            }
        }
        
        public static string txtNoChannelSelected {
            get {
                return ResourceManager.GetString("txtNoChannelSelected", resourceCulture);
            }
        }
        
        public static string txtNoDeviceSelected {
            get {
                return ResourceManager.GetString("txtNoDeviceSelected", resourceCulture);
            }
        }
        
        public static string txtNone {
            get {
                return ResourceManager.GetString("txtNone", resourceCulture);
            }
        }
        
        public static string txtNoParams {
            get {
                return ResourceManager.GetString("txtNoParams", resourceCulture);
            }
        }
        
        public static string txtNoSceneSelected {
            get {
                return ResourceManager.GetString("txtNoSceneSelected", resourceCulture);
            }
        }
        
        public static string txtOpacity {
            get {
                return ResourceManager.GetString("txtOpacity", resourceCulture);
            }
        }
        
        public static string txtPanelsNotDone {
            get {
                return ResourceManager.GetString("txtPanelsNotDone", resourceCulture);
            }
        }
        
        public static string txtParam1 {
            get {
                return ResourceManager.GetString("txtParam1", resourceCulture);
            }
        }
        
        public static string txtParam2 {
            get {
                return ResourceManager.GetString("txtParam2", resourceCulture);
            }
        }
        
        public static string txtProducts {
            get {
                return ResourceManager.GetString("txtProducts", resourceCulture);
            }
        }
        
        public static string txtReportAddress {
            get {
                return ResourceManager.GetString("txtReportAddress", resourceCulture);
            }
        }
        
        public static string txtReportArea {
            get {
                return ResourceManager.GetString("txtReportArea", resourceCulture);
            }
        }
        
        public static string txtReportChannel {
            get {
                return ResourceManager.GetString("txtReportChannel", resourceCulture);
            }
        }
        
        public static string txtReportCity {
            get {
                return ResourceManager.GetString("txtReportCity", resourceCulture);
            }
        }
        
        public static string txtReportClosed {
            get {
                return ResourceManager.GetString("txtReportClosed", resourceCulture);
            }
        }
        
        public static string txtReportComfort {
            get {
                return ResourceManager.GetString("txtReportComfort", resourceCulture);
            }
        }
        
        public static string txtReportConnectLoads {
            get {
                return ResourceManager.GetString("txtReportConnectLoads", resourceCulture);
            }
        }
        
        public static string txtReportConsumption {
            get {
                return ResourceManager.GetString("txtReportConsumption", resourceCulture);
            }
        }
        
        public static string txtReportContact {
            get {
                return ResourceManager.GetString("txtReportContact", resourceCulture);
            }
        }
        
        public static string txtReportControllers {
            get {
                return ResourceManager.GetString("txtReportControllers", resourceCulture);
            }
        }
        
        public static string txtReportCountry {
            get {
                return ResourceManager.GetString("txtReportCountry", resourceCulture);
            }
        }
        
        public static string txtReportDesignation {
            get {
                return ResourceManager.GetString("txtReportDesignation", resourceCulture);
            }
        }
        
        public static string txtReportFloorInstall {
            get {
                return ResourceManager.GetString("txtReportFloorInstall", resourceCulture);
            }
        }
        
        public static string txtReportGeneral {
            get {
                return ResourceManager.GetString("txtReportGeneral", resourceCulture);
            }
        }
        
        public static string txtReportGeneralDevices {
            get {
                return ResourceManager.GetString("txtReportGeneralDevices", resourceCulture);
            }
        }
        
        public static string txtReportInputs {
            get {
                return ResourceManager.GetString("txtReportInputs", resourceCulture);
            }
        }
        
        public static string txtReportInvalidTopology {
            get {
                return ResourceManager.GetString("txtReportInvalidTopology", resourceCulture);
            }
        }
        
        public static string txtReportlistDevices {
            get {
                return ResourceManager.GetString("txtReportlistDevices", resourceCulture);
            }
        }
        
        public static string txtReportListLoads {
            get {
                return ResourceManager.GetString("txtReportListLoads", resourceCulture);
            }
        }
        
        public static string txtReportModules {
            get {
                return ResourceManager.GetString("txtReportModules", resourceCulture);
            }
        }
        
        public static string txtReportNight {
            get {
                return ResourceManager.GetString("txtReportNight", resourceCulture);
            }
        }
        
        public static string txtReportOff {
            get {
                return ResourceManager.GetString("txtReportOff", resourceCulture);
            }
        }
        
        public static string txtReportOn {
            get {
                return ResourceManager.GetString("txtReportOn", resourceCulture);
            }
        }
        
        public static string txtReportOpened {
            get {
                return ResourceManager.GetString("txtReportOpened", resourceCulture);
            }
        }
        
        public static string txtReportOutputs {
            get {
                return ResourceManager.GetString("txtReportOutputs", resourceCulture);
            }
        }
        
        public static string txtReportPanelwiring {
            get {
                return ResourceManager.GetString("txtReportPanelwiring", resourceCulture);
            }
        }
        
        public static string txtReportParameters {
            get {
                return ResourceManager.GetString("txtReportParameters", resourceCulture);
            }
        }
        
        public static string txtReportPreset {
            get {
                return ResourceManager.GetString("txtReportPreset", resourceCulture);
            }
        }
        
        public static string txtReportProtection {
            get {
                return ResourceManager.GetString("txtReportProtection", resourceCulture);
            }
        }
        
        public static string txtReportQuantity {
            get {
                return ResourceManager.GetString("txtReportQuantity", resourceCulture);
            }
        }
        
        public static string txtReportReference {
            get {
                return ResourceManager.GetString("txtReportReference", resourceCulture);
            }
        }
        
        public static string txtReportScenes {
            get {
                return ResourceManager.GetString("txtReportScenes", resourceCulture);
            }
        }
        
        public static string txtReportSegment {
            get {
                return ResourceManager.GetString("txtReportSegment", resourceCulture);
            }
        }
        
        public static string txtReportStandby {
            get {
                return ResourceManager.GetString("txtReportStandby", resourceCulture);
            }
        }
        
        public static string txtReportTopology {
            get {
                return ResourceManager.GetString("txtReportTopology", resourceCulture);
            }
        }
        
        public static string txtReportUserareYouSatisfied {
            get {
                return ResourceManager.GetString("txtReportUserareYouSatisfied", resourceCulture);
            }
        }
        
        public static string txtReportUserbeforeInstallation {
            get {
                return ResourceManager.GetString("txtReportUserbeforeInstallation", resourceCulture);
            }
        }
        
        public static string txtReportUserfeedback {
            get {
                return ResourceManager.GetString("txtReportUserfeedback", resourceCulture);
            }
        }
        
        public static string txtReportUserFloorInstall {
            get {
                return ResourceManager.GetString("txtReportUserFloorInstall", resourceCulture);
            }
        }
        
        public static string txtReportUserinstallationValidationTitle {
            get {
                return ResourceManager.GetString("txtReportUserinstallationValidationTitle", resourceCulture);
            }
        }
        
        public static string txtReportUserisListComplete {
            get {
                return ResourceManager.GetString("txtReportUserisListComplete", resourceCulture);
            }
        }
        
        public static string txtReportUserlinksDevices {
            get {
                return ResourceManager.GetString("txtReportUserlinksDevices", resourceCulture);
            }
        }
        
        public static string txtReportUserListLoads {
            get {
                return ResourceManager.GetString("txtReportUserListLoads", resourceCulture);
            }
        }
        
        public static string txtReportUsermyNotes {
            get {
                return ResourceManager.GetString("txtReportUsermyNotes", resourceCulture);
            }
        }
        
        public static string txtReportUserNo {
            get {
                return ResourceManager.GetString("txtReportUserNo", resourceCulture);
            }
        }
        
        public static string txtReportUsersignature {
            get {
                return ResourceManager.GetString("txtReportUsersignature", resourceCulture);
            }
        }
        
        public static string txtReportUseruiAuto {
            get {
                return ResourceManager.GetString("txtReportUseruiAuto", resourceCulture);
            }
        }
        
        public static string txtReportUseruiCO2 {
            get {
                return ResourceManager.GetString("txtReportUseruiCO2", resourceCulture);
            }
        }
        
        public static string txtReportUseruiDesc {
            get {
                return ResourceManager.GetString("txtReportUseruiDesc", resourceCulture);
            }
        }
        
        public static string txtReportUseruiDevice {
            get {
                return ResourceManager.GetString("txtReportUseruiDevice", resourceCulture);
            }
        }
        
        public static string txtReportUseruiDimming {
            get {
                return ResourceManager.GetString("txtReportUseruiDimming", resourceCulture);
            }
        }
        
        public static string txtReportUseruiFailure {
            get {
                return ResourceManager.GetString("txtReportUseruiFailure", resourceCulture);
            }
        }
        
        public static string txtReportUseruiFanSpeed {
            get {
                return ResourceManager.GetString("txtReportUseruiFanSpeed", resourceCulture);
            }
        }
        
        public static string txtReportUseruiHeight {
            get {
                return ResourceManager.GetString("txtReportUseruiHeight", resourceCulture);
            }
        }
        
        public static string txtReportUseruiHumidity {
            get {
                return ResourceManager.GetString("txtReportUseruiHumidity", resourceCulture);
            }
        }
        
        public static string txtReportUseruiIndicator {
            get {
                return ResourceManager.GetString("txtReportUseruiIndicator", resourceCulture);
            }
        }
        
        public static string txtReportUseruiLuminosity {
            get {
                return ResourceManager.GetString("txtReportUseruiLuminosity", resourceCulture);
            }
        }
        
        public static string txtReportUseruiMode {
            get {
                return ResourceManager.GetString("txtReportUseruiMode", resourceCulture);
            }
        }
        
        public static string txtReportUseruiOnOff {
            get {
                return ResourceManager.GetString("txtReportUseruiOnOff", resourceCulture);
            }
        }
        
        public static string txtReportUseruiOpenClose {
            get {
                return ResourceManager.GetString("txtReportUseruiOpenClose", resourceCulture);
            }
        }
        
        public static string txtReportUseruiRain {
            get {
                return ResourceManager.GetString("txtReportUseruiRain", resourceCulture);
            }
        }
        
        public static string txtReportUseruiRoomTemperature {
            get {
                return ResourceManager.GetString("txtReportUseruiRoomTemperature", resourceCulture);
            }
        }
        
        public static string txtReportUseruiSetpoint {
            get {
                return ResourceManager.GetString("txtReportUseruiSetpoint", resourceCulture);
            }
        }
        
        public static string txtReportUseruiSlats {
            get {
                return ResourceManager.GetString("txtReportUseruiSlats", resourceCulture);
            }
        }
        
        public static string txtReportUseruiTemperature {
            get {
                return ResourceManager.GetString("txtReportUseruiTemperature", resourceCulture);
            }
        }
        
        public static string txtReportUseruiText {
            get {
                return ResourceManager.GetString("txtReportUseruiText", resourceCulture);
            }
        }
        
        public static string txtReportUseruiWindSpeed {
            get {
                return ResourceManager.GetString("txtReportUseruiWindSpeed", resourceCulture);
            }
        }
        
        public static string txtReportUservalfunctions {
            get {
                return ResourceManager.GetString("txtReportUservalfunctions", resourceCulture);
            }
        }
        
        public static string txtReportUservalidation {
            get {
                return ResourceManager.GetString("txtReportUservalidation", resourceCulture);
            }
        }
        
        public static string txtReportUservalidationloads {
            get {
                return ResourceManager.GetString("txtReportUservalidationloads", resourceCulture);
            }
        }
        
        public static string txtReportUservalidationUi {
            get {
                return ResourceManager.GetString("txtReportUservalidationUi", resourceCulture);
            }
        }
        
        public static string txtReportUseryes {
            get {
                return ResourceManager.GetString("txtReportUseryes", resourceCulture);
            }
        }
        
        public static string txtResizedTo {
            get {
                return ResourceManager.GetString("txtResizedTo", resourceCulture);
            }
        }
        
        public static string txtRooms {
            get {
                return ResourceManager.GetString("txtRooms", resourceCulture);
            }
        }
        
        public static string txtSaveSolution {
            get {
                return ResourceManager.GetString("txtSaveSolution", resourceCulture);
            }
        }
        
        public static string txtSceneClosed {
            get {
                return ResourceManager.GetString("txtSceneClosed", resourceCulture);
            }
        }
        
        public static string txtSceneComfort {
            get {
                return ResourceManager.GetString("txtSceneComfort", resourceCulture);
            }
        }
        
        public static string txtSceneEco {
            get {
                return ResourceManager.GetString("txtSceneEco", resourceCulture);
            }
        }
        
        public static string txtSceneHelp {
            get {
                return ResourceManager.GetString("txtSceneHelp", resourceCulture);
            }
        }
        
        public static string txtSceneHelpFifthStep {
            get {
                return ResourceManager.GetString("txtSceneHelpFifthStep", resourceCulture);
            }
        }
        
        public static string txtSceneHelpFirstStep {
            get {
                return ResourceManager.GetString("txtSceneHelpFirstStep", resourceCulture);
            }
        }
        
        public static string txtSceneHelpFourthStep {
            get {
                return ResourceManager.GetString("txtSceneHelpFourthStep", resourceCulture);
            }
        }
        
        public static string txtSceneHelpSecondStep {
            get {
                return ResourceManager.GetString("txtSceneHelpSecondStep", resourceCulture);
            }
        }
        
        public static string txtSceneHelpThirdStep {
            get {
                return ResourceManager.GetString("txtSceneHelpThirdStep", resourceCulture);
            }
        }
        
        public static string txtSceneOff {
            get {
                return ResourceManager.GetString("txtSceneOff", resourceCulture);
            }
        }
        
        public static string txtSceneOn {
            get {
                return ResourceManager.GetString("txtSceneOn", resourceCulture);
            }
        }
        
        public static string txtSceneOpened {
            get {
                return ResourceManager.GetString("txtSceneOpened", resourceCulture);
            }
        }
        
        public static string txtSceneProtection {
            get {
                return ResourceManager.GetString("txtSceneProtection", resourceCulture);
            }
        }
        
        public static string txtSceneStandby {
            get {
                return ResourceManager.GetString("txtSceneStandby", resourceCulture);
            }
        }
        
        public static string txtSelectIcon {
            get {
                return ResourceManager.GetString("txtSelectIcon", resourceCulture);
            }
        }
        
        public static string txtSelection {
            get {
                return ResourceManager.GetString("txtSelection", resourceCulture);
            }
        }
        
        public static string txtSelectRef {
            get {
                return ResourceManager.GetString("txtSelectRef", resourceCulture);
            }
        }
        
        public static string txtShiftForStraightLines {
            get {
                return ResourceManager.GetString("txtShiftForStraightLines", resourceCulture);
            }
        }
        
        public static string txtShowZallanexSolutions {
            get {
                return ResourceManager.GetString("txtShowZallanexSolutions", resourceCulture);
            }
        }
        
        public static string txtShutters {
            get {
                return ResourceManager.GetString("txtShutters", resourceCulture);
            }
        }
        
        public static string txtSmallerFloorPlanWarning {
            get {
                return ResourceManager.GetString("txtSmallerFloorPlanWarning", resourceCulture);
            }
        }
        
        public static string txtSolutionBiggerThanFloorPlan {
            get {
                return ResourceManager.GetString("txtSolutionBiggerThanFloorPlan", resourceCulture);
            }
        }
        
        public static string txtSolutionDescription {
            get {
                return ResourceManager.GetString("txtSolutionDescription", resourceCulture);
            }
        }
        
        public static string txtSolutionFiles {
            get {
                return ResourceManager.GetString("txtSolutionFiles", resourceCulture);
            }
        }
        
        public static string txtSolutionName {
            get {
                return ResourceManager.GetString("txtSolutionName", resourceCulture);
            }
        }
        
        public static string txtSolutionOutOfFloorPlan {
            get {
                return ResourceManager.GetString("txtSolutionOutOfFloorPlan", resourceCulture);
            }
        }
        
        public static string txtTopologyNotDone {
            get {
                return ResourceManager.GetString("txtTopologyNotDone", resourceCulture);
            }
        }
        
        public static string txtUserReport {
            get {
                return ResourceManager.GetString("txtUserReport", resourceCulture);
            }
        }
        
        public static string txtVentilation {
            get {
                return ResourceManager.GetString("txtVentilation", resourceCulture);
            }
        }
        
        public static string txtVisible {
            get {
                return ResourceManager.GetString("txtVisible", resourceCulture);
            }
        }
        
        public static string txtZoneTooSmall {
            get {
                return ResourceManager.GetString("txtZoneTooSmall", resourceCulture);
            }
        }
        
        public static string txtZoom {
            get {
                return ResourceManager.GetString("txtZoom", resourceCulture);
            }
        }
        
        public static string ZoneSolutionContent {
            get {
                return ResourceManager.GetString("ZoneSolutionContent", resourceCulture);
            }
        }
        
        public static string ZoneSolutionTitle {
            get {
                return ResourceManager.GetString("ZoneSolutionTitle", resourceCulture);
            }
        }
    }
}
