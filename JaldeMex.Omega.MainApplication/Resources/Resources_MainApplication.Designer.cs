namespace JaldeMex.Omega.MainApplication.Resources {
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
    public class Resources_MainApplication {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_MainApplication() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.MainApplication.Resources.Resources_MainApplication", typeof(Resources_MainApplication).Assembly);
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
        
        public static string confirmationDeleteProject {
            get {
                return ResourceManager.GetString("confirmationDeleteProject", resourceCulture);
            }
        }
        
        public static string errorModalTitle {
            get {
                return ResourceManager.GetString("errorModalTitle", resourceCulture);
            }
        }
        
        public static string msgErrorExportProjects {
            get {
                return ResourceManager.GetString("msgErrorExportProjects", resourceCulture);
            }
        }
        
        public static string msgErrorImportProjectsInvalidFiles {
            get {
                return ResourceManager.GetString("msgErrorImportProjectsInvalidFiles", resourceCulture);
            }
        }
        
        public static string projectDeletionModalTitle {
            get {
                return ResourceManager.GetString("projectDeletionModalTitle", resourceCulture);
            }
        }
        
        public static string txtBillOfMaterials {
            get {
                return ResourceManager.GetString("txtBillOfMaterials", resourceCulture);
            }
        }
        
        public static string txtCatalogNotFound {
            get {
                return ResourceManager.GetString("txtCatalogNotFound", resourceCulture);
            }
        }
        
        public static string txtCatalogNotFoundTitle {
            get {
                return ResourceManager.GetString("txtCatalogNotFoundTitle", resourceCulture);
            }
        }
        
        public static string txtCatalogVersion {
            get {
                return ResourceManager.GetString("txtCatalogVersion", resourceCulture);
            }
        }
    }
}
