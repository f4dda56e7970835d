namespace JaldeMex.Omega.Services.Resources {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_ErrorManagment {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources_ErrorManagment() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.Services.Resources.Resources_ErrorManagment", typeof(Resources_ErrorManagment).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipada.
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
        ///   Procura uma cadeia de caracteres localizada semelhante a Unhandled execption, additional informations : None
        ///Execption type : {0}
        ///Execption message : {1}.
        /// </summary>
        public static string msgApplicationCrashDescription {
            get {
                return ResourceManager.GetString("msgApplicationCrashDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Application Crash.
        /// </summary>
        public static string msgApplicationCrashHeader {
            get {
                return ResourceManager.GetString("msgApplicationCrashHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Unhandled execption, additional informations : None
        ///Execption type : {0}
        ///Execption message : {1}.
        /// </summary>
        public static string msgApplicationCrashInCrashDescription {
            get {
                return ResourceManager.GetString("msgApplicationCrashInCrashDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Application Crash.
        /// </summary>
        public static string msgApplicationCrashInCrashHeader {
            get {
                return ResourceManager.GetString("msgApplicationCrashInCrashHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a SMILE Error & maintenance.
        /// </summary>
        public static string msgApplicationCrashWindowTitle {
            get {
                return ResourceManager.GetString("msgApplicationCrashWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Unhandled execption, additional informations : Unhandled execption for Application Domain.
        ///Execption type : {0}
        ///Is terminating : {1}
        ///Message : {2}.
        /// </summary>
        public static string msgUnhandledExceptionDescription {
            get {
                return ResourceManager.GetString("msgUnhandledExceptionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Unhandled Application Domain exception.
        /// </summary>
        public static string msgUnhandledExceptionHeader {
            get {
                return ResourceManager.GetString("msgUnhandledExceptionHeader", resourceCulture);
            }
        }
    }
}
