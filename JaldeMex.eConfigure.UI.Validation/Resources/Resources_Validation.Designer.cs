namespace JaldeMex.Omega.UI.Validation.Resources {
    using System;
    
    
    /// <summary>
    ///   Classe de ressource fortement typée, destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_Validation {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_Validation() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.UI.Validation.Resources.Resources_Validation", typeof(Resources_Validation).Assembly);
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
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer.
        /// </summary>
        public static string btnBlinkStart {
            get {
                return ResourceManager.GetString("btnBlinkStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêter.
        /// </summary>
        public static string btnBlinkStop {
            get {
                return ResourceManager.GetString("btnBlinkStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérifier l&apos;adresse.
        /// </summary>
        public static string btnCheckAddress {
            get {
                return ResourceManager.GetString("btnCheckAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Masquer les &quot;fonctions avancées&quot;.
        /// </summary>
        public static string btnHideAdvancedIdentificationFeature {
            get {
                return ResourceManager.GetString("btnHideAdvancedIdentificationFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Masquer les &quot;fonctions avancées&quot;.
        /// </summary>
        public static string btnHideAdvancedLineProgParam {
            get {
                return ResourceManager.GetString("btnHideAdvancedLineProgParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Masquer détails du scan.
        /// </summary>
        public static string btnHideScanDetails {
            get {
                return ResourceManager.GetString("btnHideScanDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifier ce périphérique.
        /// </summary>
        public static string btnIdentifyDevice {
            get {
                return ResourceManager.GetString("btnIdentifyDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mettre en sourdine.
        /// </summary>
        public static string btnIgnoreDevice {
            get {
                return ResourceManager.GetString("btnIgnoreDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Conserver.
        /// </summary>
        public static string btnKeepDevice {
            get {
                return ResourceManager.GetString("btnKeepDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suivant.
        /// </summary>
        public static string btnNext {
            get {
                return ResourceManager.GetString("btnNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à OK.
        /// </summary>
        public static string btnOk {
            get {
                return ResourceManager.GetString("btnOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le périphérique est-il en mode Programmation ?.
        /// </summary>
        public static string btnProgrammingLed {
            get {
                return ResourceManager.GetString("btnProgrammingLed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recommencer.
        /// </summary>
        public static string btnRestartDetection {
            get {
                return ResourceManager.GetString("btnRestartDetection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scanner le bus.
        /// </summary>
        public static string btnScanBusDevices {
            get {
                return ResourceManager.GetString("btnScanBusDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher toutes les adresses physiques..
        /// </summary>
        public static string btnScanBusMessages {
            get {
                return ResourceManager.GetString("btnScanBusMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélection interface ETS.
        /// </summary>
        public static string btnSelectInterface {
            get {
                return ResourceManager.GetString("btnSelectInterface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour sélectionner une interface différente.
        /// </summary>
        public static string btnSelectInterfaceTooltip {
            get {
                return ResourceManager.GetString("btnSelectInterfaceTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les &quot;fonctions avancées&quot;.
        /// </summary>
        public static string btnShowAdvancedIdentificationFeature {
            get {
                return ResourceManager.GetString("btnShowAdvancedIdentificationFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les &quot;fonctions avancées&quot;.
        /// </summary>
        public static string btnShowAdvancedLineProgParam {
            get {
                return ResourceManager.GetString("btnShowAdvancedLineProgParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les périphériques détectés.
        /// </summary>
        public static string btnShowDetectedDevices {
            get {
                return ResourceManager.GetString("btnShowDetectedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les périphériques en sourdine.
        /// </summary>
        public static string btnShowIgnoredDevices {
            get {
                return ResourceManager.GetString("btnShowIgnoredDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher le détail du scan.
        /// </summary>
        public static string btnShowScanDetails {
            get {
                return ResourceManager.GetString("btnShowScanDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer le scan.
        /// </summary>
        public static string btnStartScan {
            get {
                return ResourceManager.GetString("btnStartScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Guide pas à pas.
        /// </summary>
        public static string btnStepGuide {
            get {
                return ResourceManager.GetString("btnStepGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêter.
        /// </summary>
        public static string btnStopDetection {
            get {
                return ResourceManager.GetString("btnStopDetection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stoper le scan.
        /// </summary>
        public static string btnStopScan {
            get {
                return ResourceManager.GetString("btnStopScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suivre à nouveau ce périphérique.
        /// </summary>
        public static string btnTrackAgainDevice {
            get {
                return ResourceManager.GetString("btnTrackAgainDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce périphérique a émis !.
        /// </summary>
        public static string btnTriggeredDevice {
            get {
                return ResourceManager.GetString("btnTriggeredDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Qui a émis ?.
        /// </summary>
        public static string btnTriggeringDevice {
            get {
                return ResourceManager.GetString("btnTriggeringDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur s&apos;est produite. Veuillez contacter votre support..
        /// </summary>
        public static string errMsgError {
            get {
                return ResourceManager.GetString("errMsgError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string errTitleError {
            get {
                return ResourceManager.GetString("errTitleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse.
        /// </summary>
        public static string hdrAddress {
            get {
                return ResourceManager.GetString("hdrAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse dest.
        /// </summary>
        public static string hdrDestAddress {
            get {
                return ResourceManager.GetString("hdrDestAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphériques trouvés.
        /// </summary>
        public static string hdrFoundDevices {
            get {
                return ResourceManager.GetString("hdrFoundDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Heure.
        /// </summary>
        public static string hdrHour {
            get {
                return ResourceManager.GetString("hdrHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphériques en sourdine.
        /// </summary>
        public static string hdrIgnoredDevices {
            get {
                return ResourceManager.GetString("hdrIgnoredDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Infos.
        /// </summary>
        public static string hdrInfo {
            get {
                return ResourceManager.GetString("hdrInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compteur de messages ; valeur à atteindre : {&gt;128} pour un lot IP, {&gt;255} pour un lot RS.
        /// </summary>
        public static string hdrMessagesCounter {
            get {
                return ResourceManager.GetString("hdrMessagesCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Timestamp.
        /// </summary>
        public static string hdrMessageTimestamp {
            get {
                return ResourceManager.GetString("hdrMessageTimestamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphériques absents.
        /// </summary>
        public static string hdrMissingDevices {
            get {
                return ResourceManager.GetString("hdrMissingDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Priorité.
        /// </summary>
        public static string hdrPriority {
            get {
                return ResourceManager.GetString("hdrPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service.
        /// </summary>
        public static string hdrService {
            get {
                return ResourceManager.GetString("hdrService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse source.
        /// </summary>
        public static string hdrSourceAddress {
            get {
                return ResourceManager.GetString("hdrSourceAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type.
        /// </summary>
        public static string hdrType {
            get {
                return ResourceManager.GetString("hdrType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphérique inconnus.
        /// </summary>
        public static string hdrUnknownDevice {
            get {
                return ResourceManager.GetString("hdrUnknownDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Effacer la liste.
        /// </summary>
        public static string msgCleanMessagesList {
            get {
                return ResourceManager.GetString("msgCleanMessagesList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Analyse du périphérique:.
        /// </summary>
        public static string scenarioLinksIssuesActuatorIdentificationHeader {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesActuatorIdentificationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plusieurs périphériques ont été trouvés. Veuillez identifier chaque périphérique.
        ///Vous pouvez utiliser soit l&apos;Éditeur de Bus, soit l&apos;Identificateur de Périphériques KNX..
        /// </summary>
        public static string scenarioLinksIssuesBusToManyDevicesFound {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesBusToManyDevicesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Observez si l&apos;action se produit juste après avoir activé le périphérique pour le rendre visible sur le bus.
        /// </summary>
        public static string scenarioLinksIssuesConnectedAction {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesConnectedAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphériques Connectés:.
        /// </summary>
        public static string scenarioLinksIssuesConnectedDevicesHeader {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesConnectedDevicesHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifiez ce périphérique sur le Bus. Les messages typiques sont les messages d&apos;un bouton poussoir KNX ou un détecteur de mouvement.
        /// </summary>
        public static string scenarioLinksIssuesDeviceBusIdentificationAction {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesDeviceBusIdentificationAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifiez si les périphériques vus sont ceux identifiés et/ou s&apos;ils sont correctement installés, ou mettre en sourdine leurs adresses de bus.
        /// </summary>
        public static string scenarioLinksIssuesDeviceIdentificationAction {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesDeviceIdentificationAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Obtenez un périphérique disponible dans les périphériques vus du diagnostic.
        /// </summary>
        public static string scenarioLinksIssuesDiagnosisActuatorAction {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesDiagnosisActuatorAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Résultat de la surveillance du bus:.
        /// </summary>
        public static string scenarioLinksIssuesDiagnosisHeader {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesDiagnosisHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Obtenez un périphérique disponible dans les messages du Bus archivé depuis le diagnostic.
        /// </summary>
        public static string scenarioLinksIssuesDiagnosisSourceAction {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesDiagnosisSourceAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de trouver l&apos;adresse physique. Essayez à nouveau ou utilisez l&apos;Éditeur de Bus ou l&apos;Identificateur de Périphériques KNX..
        /// </summary>
        public static string scenarioLinksIssuesNoDeviceFound {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesNoDeviceFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Observez si l&apos;action se produit juste après avoir désactivé le périphérique pour le couper du bus.
        /// </summary>
        public static string scenarioLinksIssuesNotConnectedAction {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesNotConnectedAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous souvenez-vous de la puissance de l&apos;action ?.
        /// </summary>
        public static string scenarioLinksIssuesSelectToolAction1 {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesSelectToolAction1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Allez à l&apos;une des étapes de validation pour vérifier le lien.
        /// </summary>
        public static string scenarioLinksIssuesSelectToolAction2 {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesSelectToolAction2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option 1: En tant que dernier recours.
        /// </summary>
        public static string scenarioLinksIssuesSelectToolHeader1 {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesSelectToolHeader1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option 2: Si vous disposez de temps.
        /// </summary>
        public static string scenarioLinksIssuesSelectToolHeader2 {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesSelectToolHeader2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identification du périphérique source:.
        /// </summary>
        public static string scenarioLinksIssuesSourceIdentificationHeader {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesSourceIdentificationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifier la source.
        /// </summary>
        public static string scenarioLinksIssuesTitle {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plus d&apos;un périphérique reconnu d&apos;adresse physique a été trouvé.
        ///
        ///Commutez le périphérique en mode programmation (activez le bouton de prog).
        ///Puis débrancher l&apos;alimentation du bus pendant 2-3 secondes.
        ///Ensuite alimentez à nouveau le bus pour effacer la mémoire du bus périphériques.
        ///Enfin, utilisez l&apos;Éditeur de Bus ou l&apos;Identificateur de Périphériques KNX pour identifier les périphériques associés..
        /// </summary>
        public static string scenarioLinksIssuesToManyDevicesFound {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesToManyDevicesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un périphérique non reconnu d&apos;adresse physique a été trouvé.
        ///
        ///Vous pouvez utiliser soit l&apos;Éditeur de Bus, soit l&apos;Identificateur de Périphériques KNX pour identifier le périphérique émetteur..
        /// </summary>
        public static string scenarioLinksIssuesUnknownFound {
            get {
                return ResourceManager.GetString("scenarioLinksIssuesUnknownFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérification de l&apos;adresse KNX....
        /// </summary>
        public static string statusCheckingIndividualAddress {
            get {
                return ResourceManager.GetString("statusCheckingIndividualAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Interface ETS connecté..
        /// </summary>
        public static string statusInterfacesConnected {
            get {
                return ResourceManager.GetString("statusInterfacesConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrage de l&apos;interface ETS....
        /// </summary>
        public static string statusLaunchEts {
            get {
                return ResourceManager.GetString("statusLaunchEts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scan en cours....
        /// </summary>
        public static string statusScanningLine {
            get {
                return ResourceManager.GetString("statusScanningLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêt du mode programmation....
        /// </summary>
        public static string statusSendingProgModeOff {
            get {
                return ResourceManager.GetString("statusSendingProgModeOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Allumage du mode programmation....
        /// </summary>
        public static string statusSendingProgModeOn {
            get {
                return ResourceManager.GetString("statusSendingProgModeOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mise à jour du mode programmation....
        /// </summary>
        public static string statusUpdatingProgMode {
            get {
                return ResourceManager.GetString("statusUpdatingProgMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez retirer le périphérique du Bus, puis démarrez l&apos;interface entrée/sortie dans ETS..
        /// </summary>
        public static string statusWaitForEts {
            get {
                return ResourceManager.GetString("statusWaitForEts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nettoyer la liste.
        /// </summary>
        public static string titleCleanList {
            get {
                return ResourceManager.GetString("titleCleanList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;interface n&apos;est pas disponible dans ETS.
        /// </summary>
        public static string titleEtsNoAvailable {
            get {
                return ResourceManager.GetString("titleEtsNoAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez sur le numéro suffisant pour identifier les dispositifs.
        ///
        ///Pour revenir à l&apos;écran d&apos;accueil cliquez sur le premier onglet.
        ///
        ///Pour modifier les périphériques affectés à des adresses validées ou ignorées
        ///passez à l&apos;écran suivant et déplacez les périphériques entre la liste inférieure et la liste supérieure ou viceversa..
        /// </summary>
        public static string titleIdentDevicesDynaHelp {
            get {
                return ResourceManager.GetString("titleIdentDevicesDynaHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélection de l&apos;interface KNX.
        /// </summary>
        public static string titleSelectInterface {
            get {
                return ResourceManager.GetString("titleSelectInterface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les périphériques suivants ont été trouvés..
        /// </summary>
        public static string txtBusMessageDetectedDevices {
            get {
                return ResourceManager.GetString("txtBusMessageDetectedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compteur:.
        /// </summary>
        public static string txtCleanScan {
            get {
                return ResourceManager.GetString("txtCleanScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désignation.
        /// </summary>
        public static string txtDesignation {
            get {
                return ResourceManager.GetString("txtDesignation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Analyse en cours....
        /// </summary>
        public static string txtDetectionRunning {
            get {
                return ResourceManager.GetString("txtDetectionRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêt de l&apos;analyse.
        /// </summary>
        public static string txtDetectionStopped {
            get {
                return ResourceManager.GetString("txtDetectionStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à État.
        /// </summary>
        public static string txtDeviceStatus {
            get {
                return ResourceManager.GetString("txtDeviceStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Outils diagnostic.
        /// </summary>
        public static string txtDiagnosisTools {
            get {
                return ResourceManager.GetString("txtDiagnosisTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous devez entrer une adresse physique sous la forme : [1-15].[1-15].[0-255].
        /// </summary>
        public static string txtErrorAddressFormat {
            get {
                return ResourceManager.GetString("txtErrorAddressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur a eu lieu lors de l&apos;analyse de la ligne..
        /// </summary>
        public static string txtErrorScanLine {
            get {
                return ResourceManager.GetString("txtErrorScanLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;interface n&apos;est pas disponible dans ETS.
        /// </summary>
        public static string txtEtsNotAvailable {
            get {
                return ResourceManager.GetString("txtEtsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à à partir du Bus.
        /// </summary>
        public static string txtFromBus {
            get {
                return ResourceManager.GetString("txtFromBus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aide.
        /// </summary>
        public static string txtHelp {
            get {
                return ResourceManager.GetString("txtHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En cas d&apos;échec, l&apos;utilisateur peut toujours identifier les dispositifs dans l&apos;éditeur Bus ou &quot;Identification KNX Device&quot;..
        /// </summary>
        public static string txtHelpIdentifyByBus {
            get {
                return ResourceManager.GetString("txtHelpIdentifyByBus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Guides d&apos;Aide.
        /// </summary>
        public static string txtHelpingGuides {
            get {
                return ResourceManager.GetString("txtHelpingGuides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez sur le numéro suffisant pour identifier les dispositifs.
        ///
        ///Pour revenir à l&apos;écran d&apos;accueil cliquez sur le premier onglet.
        ///
        ///Pour modifier les périphériques affectés à des adresses validées ou ignorées
        ///passez à l&apos;écran suivant et déplacez les périphériques entre la liste inférieure et la liste supérieure ou viceversa..
        /// </summary>
        public static string txtIdentDevicesDynaHelp {
            get {
                return ResourceManager.GetString("txtIdentDevicesDynaHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Identifier les périphériques attribués à cette ligne connectée.
        /// </summary>
        public static string txtIdentifyBusMessages {
            get {
                return ResourceManager.GetString("txtIdentifyBusMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour trouver un périphérique physique affectée ou non à cette ligne.
        /// </summary>
        public static string txtIdentifyIndivAddress {
            get {
                return ResourceManager.GetString("txtIdentifyIndivAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chercher les périphériques réglés en mode Programmation.
        /// </summary>
        public static string txtIdentifyProgModeDevices {
            get {
                return ResourceManager.GetString("txtIdentifyProgModeDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphériques en sourdine.
        /// </summary>
        public static string txtIgnoredDevices {
            get {
                return ResourceManager.GetString("txtIgnoredDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphérique introuvable.
        /// </summary>
        public static string txtIndividualAddNotFound {
            get {
                return ResourceManager.GetString("txtIndividualAddNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse physique.
        /// </summary>
        public static string txtIndividualAddress {
            get {
                return ResourceManager.GetString("txtIndividualAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ligne analysée:.
        /// </summary>
        public static string txtLinetoScan {
            get {
                return ResourceManager.GetString("txtLinetoScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Guide de lien.
        /// </summary>
        public static string txtLinkGuideDescription {
            get {
                return ResourceManager.GetString("txtLinkGuideDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        public static string txtName {
            get {
                return ResourceManager.GetString("txtName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun périphérique en mode Programmation ..
        /// </summary>
        public static string txtNoDeviceInProgrammingMode {
            get {
                return ResourceManager.GetString("txtNoDeviceInProgrammingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas de message attrapé..
        /// </summary>
        public static string txtNoMessageCaught {
            get {
                return ResourceManager.GetString("txtNoMessageCaught", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactivé.
        /// </summary>
        public static string txtOff {
            get {
                return ResourceManager.GetString("txtOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activé.
        /// </summary>
        public static string txtOn {
            get {
                return ResourceManager.GetString("txtOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ligne:.
        /// </summary>
        public static string txtScanLine {
            get {
                return ResourceManager.GetString("txtScanLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Terminé : ERREUR.
        /// </summary>
        public static string txtScanResultError {
            get {
                return ResourceManager.GetString("txtScanResultError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Terminé : OK.
        /// </summary>
        public static string txtScanResultOk {
            get {
                return ResourceManager.GetString("txtScanResultOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionner un outil.
        /// </summary>
        public static string txtSelectTool {
            get {
                return ResourceManager.GetString("txtSelectTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer.
        /// </summary>
        public static string txtStart {
            get {
                return ResourceManager.GetString("txtStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à démarre l&apos;écoute.
        /// </summary>
        public static string txtStartedListening {
            get {
                return ResourceManager.GetString("txtStartedListening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer le scan.
        /// </summary>
        public static string txtStartScan {
            get {
                return ResourceManager.GetString("txtStartScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Guide pas à pas.
        /// </summary>
        public static string txtStepGuide {
            get {
                return ResourceManager.GetString("txtStepGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêt.
        /// </summary>
        public static string txtStop {
            get {
                return ResourceManager.GetString("txtStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à termine l&apos;écoute.
        /// </summary>
        public static string txtStoppedListening {
            get {
                return ResourceManager.GetString("txtStoppedListening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stoper le scan.
        /// </summary>
        public static string txtStopScan {
            get {
                return ResourceManager.GetString("txtStopScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse physique non reconnue par ETS.
        /// </summary>
        public static string txtUnknownDeviceDescription {
            get {
                return ResourceManager.GetString("txtUnknownDeviceDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Périphérique inconnu.
        /// </summary>
        public static string txtUnknownDeviceName {
            get {
                return ResourceManager.GetString("txtUnknownDeviceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Outils de validation.
        /// </summary>
        public static string txtvalidationTools {
            get {
                return ResourceManager.GetString("txtvalidationTools", resourceCulture);
            }
        }
    }
}
