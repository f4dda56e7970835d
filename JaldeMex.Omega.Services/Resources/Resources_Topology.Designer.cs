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
    public class Resources_Topology {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_Topology() {
        }
        
        /// <summary>
        ///   Restituisce la classe ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.Services.Resources.Resources_Topology", typeof(Resources_Topology).Assembly);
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
        ///   Cerca una stringa localizzata simile a  a area.
        /// </summary>
        public static string txtArea {
            get {
                return ResourceManager.GetString("txtArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a coupler.
        /// </summary>
        public static string txtCoupler {
            get {
                return ResourceManager.GetString("txtCoupler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Device has been moved.
        /// </summary>
        public static string txtDeviceMoved {
            get {
                return ResourceManager.GetString("txtDeviceMoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Check the IP network configuration vs the device used..
        /// </summary>
        public static string txtErrorBackboneCompatibility {
            get {
                return ResourceManager.GetString("txtErrorBackboneCompatibility", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a  a IP router.
        /// </summary>
        public static string txtIpRouter {
            get {
                return ResourceManager.GetString("txtIpRouter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a line.
        /// </summary>
        public static string txtLine {
            get {
                return ResourceManager.GetString("txtLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a Power Supply.
        /// </summary>
        public static string txtpowersupply {
            get {
                return ResourceManager.GetString("txtpowersupply", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a  a repeater.
        /// </summary>
        public static string txtRepeater {
            get {
                return ResourceManager.GetString("txtRepeater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a segment.
        /// </summary>
        public static string txtSegment {
            get {
                return ResourceManager.GetString("txtSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Configuration issue.
        /// </summary>
        public static string txtTitleBackboneCompatibility {
            get {
                return ResourceManager.GetString("txtTitleBackboneCompatibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Topology Warning.
        /// </summary>
        public static string txtToastTitle {
            get {
                return ResourceManager.GetString("txtToastTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a IP backbone.
        /// </summary>
        public static string txtTopologyTypeIpBackbone {
            get {
                return ResourceManager.GetString("txtTopologyTypeIpBackbone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a IP main line.
        /// </summary>
        public static string txtTopologyTypeIpMainLine {
            get {
                return ResourceManager.GetString("txtTopologyTypeIpMainLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  a TP network.
        /// </summary>
        public static string txtTopologyTypeTp {
            get {
                return ResourceManager.GetString("txtTopologyTypeTp", resourceCulture);
            }
        }
    }
}
