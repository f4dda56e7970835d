namespace JaldeMex.Omega.Common.Controls.Resources {
    /// <summary>
    ///   Strongly-typed resource class of the common controls (Resources_Controls.resx).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_Controls {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources_Controls() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.Common.Controls.Resources.Resources_Controls", typeof(Resources_Controls).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }

        public static string btnClose {
            get {
                return ResourceManager.GetString("btnClose", resourceCulture);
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

        public static string btnNo {
            get {
                return ResourceManager.GetString("btnNo", resourceCulture);
            }
        }

        public static string btnOk {
            get {
                return ResourceManager.GetString("btnOk", resourceCulture);
            }
        }

        public static string btnStop {
            get {
                return ResourceManager.GetString("btnStop", resourceCulture);
            }
        }

        public static string btnYes {
            get {
                return ResourceManager.GetString("btnYes", resourceCulture);
            }
        }

        public static string cmbAllCategories {
            get {
                return ResourceManager.GetString("cmbAllCategories", resourceCulture);
            }
        }

        public static string cmbAllManufacturers {
            get {
                return ResourceManager.GetString("cmbAllManufacturers", resourceCulture);
            }
        }

        public static string cmbAllRanges {
            get {
                return ResourceManager.GetString("cmbAllRanges", resourceCulture);
            }
        }

        public static string cmbNoPreset {
            get {
                return ResourceManager.GetString("cmbNoPreset", resourceCulture);
            }
        }

        public static string lblAdvancedParams {
            get {
                return ResourceManager.GetString("lblAdvancedParams", resourceCulture);
            }
        }

        public static string titleChannelChangedHasLink {
            get {
                return ResourceManager.GetString("titleChannelChangedHasLink", resourceCulture);
            }
        }

        public static string txtCcSize {
            get {
                return ResourceManager.GetString("txtCcSize", resourceCulture);
            }
        }

        public static string txtChannelChangedHasLink {
            get {
                return ResourceManager.GetString("txtChannelChangedHasLink", resourceCulture);
            }
        }

        public static string txtChannelChangedHasScene {
            get {
                return ResourceManager.GetString("txtChannelChangedHasScene", resourceCulture);
            }
        }

        public static string txtChannelPreset {
            get {
                return ResourceManager.GetString("txtChannelPreset", resourceCulture);
            }
        }

        public static string txtErrorRangeParam {
            get {
                return ResourceManager.GetString("txtErrorRangeParam", resourceCulture);
            }
        }

        public static string txtErrorStringRangeParam {
            get {
                return ResourceManager.GetString("txtErrorStringRangeParam", resourceCulture);
            }
        }

        public static string txtShowObsoleteProducts {
            get {
                return ResourceManager.GetString("txtShowObsoleteProducts", resourceCulture);
            }
        }
    }
}
