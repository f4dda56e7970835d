namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview {
    // The images of the multitouch screens (MTN6215) read by MultitouchPreviewViewModel; blank placeholders in Resources_MultitouchImages.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources_MultitouchImages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources_MultitouchImages() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview.Resources_MultitouchImages", typeof(Resources_MultitouchImages).Assembly);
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
        
        public static System.Drawing.Bitmap LARGE_AIRCOOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_AIRCOOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BEDOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_BEDOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BEDOFF2 {
            get {
                object obj = ResourceManager.GetObject("LARGE_BEDOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BEDON {
            get {
                object obj = ResourceManager.GetObject("LARGE_BEDON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BRIGTHN {
            get {
                object obj = ResourceManager.GetObject("LARGE_BRIGTHN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BRIGTOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_BRIGTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BRIGTON {
            get {
                object obj = ResourceManager.GetObject("LARGE_BRIGTON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BULB2OFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_BULB2OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BULB2OFF2 {
            get {
                object obj = ResourceManager.GetObject("LARGE_BULB2OFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BULB2ON {
            get {
                object obj = ResourceManager.GetObject("LARGE_BULB2ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BULBOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_BULBOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BULBOFF2 {
            get {
                object obj = ResourceManager.GetObject("LARGE_BULBOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_BULBON {
            get {
                object obj = ResourceManager.GetObject("LARGE_BULBON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_CEILINGOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_CEILINGOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_CEILINGOFF2 {
            get {
                object obj = ResourceManager.GetObject("LARGE_CEILINGOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_CEILINGON {
            get {
                object obj = ResourceManager.GetObject("LARGE_CEILINGON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_FANOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_FANOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_HEIGHT0 {
            get {
                object obj = ResourceManager.GetObject("LARGE_HEIGHT0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_HEIGHT4 {
            get {
                object obj = ResourceManager.GetObject("LARGE_HEIGHT4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_SLATS0 {
            get {
                object obj = ResourceManager.GetObject("LARGE_SLATS0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_SPOTOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_SPOTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_SPOTOFF2 {
            get {
                object obj = ResourceManager.GetObject("LARGE_SPOTOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_SPOTON {
            get {
                object obj = ResourceManager.GetObject("LARGE_SPOTON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_STARTOFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_STARTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_STARTON {
            get {
                object obj = ResourceManager.GetObject("LARGE_STARTON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap LARGE_TMROFF {
            get {
                object obj = ResourceManager.GetObject("LARGE_TMROFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MIDDLETEMP {
            get {
                object obj = ResourceManager.GetObject("MIDDLETEMP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BEDOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_BEDOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BEDOFF2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_BEDOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BEDON {
            get {
                object obj = ResourceManager.GetObject("SMALL_BEDON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BRIGTOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_BRIGTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BRIGTON {
            get {
                object obj = ResourceManager.GetObject("SMALL_BRIGTON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BRIGTON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_BRIGTON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BULB2OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_BULB2OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BULB2OFF2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_BULB2OFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BULB2ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_BULB2ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BULBOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_BULBOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BULBOFF2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_BULBOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_BULBON {
            get {
                object obj = ResourceManager.GetObject("SMALL_BULBON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CEILINGOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_CEILINGOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CEILINGOFF2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_CEILINGOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CEILINGON {
            get {
                object obj = ResourceManager.GetObject("SMALL_CEILINGON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CLEANOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_CLEANOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CLEANON1 {
            get {
                object obj = ResourceManager.GetObject("SMALL_CLEANON1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_COMFOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_COMFOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_COMFON {
            get {
                object obj = ResourceManager.GetObject("SMALL_COMFON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CSRVOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_CSRVOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_CSRVON1 {
            get {
                object obj = ResourceManager.GetObject("SMALL_CSRVON1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DAYOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_DAYOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DAYON {
            get {
                object obj = ResourceManager.GetObject("SMALL_DAYON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DDISTOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_DDISTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DDISTON1 {
            get {
                object obj = ResourceManager.GetObject("SMALL_DDISTON1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DINEROFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_DINEROFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DINERON {
            get {
                object obj = ResourceManager.GetObject("SMALL_DINERON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DOWNOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_DOWNOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DOWNON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_DOWNON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_DRESSON {
            get {
                object obj = ResourceManager.GetObject("SMALL_DRESSON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_ECOOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_ECOOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_ECOON {
            get {
                object obj = ResourceManager.GetObject("SMALL_ECOON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_ENEFFON {
            get {
                object obj = ResourceManager.GetObject("SMALL_ENEFFON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FAIDOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FAIDOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FAIDON1 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FAIDON1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FANOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FANOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM1 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM1OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM1OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM2OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM2OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM3 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM3OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM3OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM4 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM4OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM4OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM5 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM5OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM5OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM6 {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_FORM6OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_FORM6OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT0B {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT0B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT0G {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT0G", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT1B {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT1B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT1G {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT1G", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT2B {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT2B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT2G {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT2G", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT3B {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT3B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT3G {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT3G", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT4 {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT4B {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT4B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HEIGHT4G {
            get {
                object obj = ResourceManager.GetObject("SMALL_HEIGHT4G", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_HVACOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_HVACOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_KEYOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_KEYOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_KEYON {
            get {
                object obj = ResourceManager.GetObject("SMALL_KEYON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_MEETOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_MEETOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_MEETON {
            get {
                object obj = ResourceManager.GetObject("SMALL_MEETON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_MINUSOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_MINUSOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_MINUSON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_MINUSON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR1OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR1OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR1ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR1ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR1ON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR1ON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR2OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR2OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR2ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR2ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR3OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR3OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR3ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR3ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR4OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR4OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR4ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR4ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR5OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR5OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR5ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR5ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR6OFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR6OFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NBR6ON {
            get {
                object obj = ResourceManager.GetObject("SMALL_NBR6ON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NIGHTOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NIGHTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NIGHTON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NIGHTON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NLAMP {
            get {
                object obj = ResourceManager.GetObject("SMALL_NLAMP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NLAMPOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_NLAMPOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NR1 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NR1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NR2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NR2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NR3 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NR3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NR4 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NR4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NR5 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NR5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_NR6 {
            get {
                object obj = ResourceManager.GetObject("SMALL_NR6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_OFFOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_OFFOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_OFFON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_OFFON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_ONOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_ONOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_ONON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_ONON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_PLUSOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_PLUSOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_PLUSON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_PLUSON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_PSIMOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_PSIMOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_PSIMON {
            get {
                object obj = ResourceManager.GetObject("SMALL_PSIMON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_SLATS0 {
            get {
                object obj = ResourceManager.GetObject("SMALL_SLATS0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_SLEEPOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_SLEEPOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_SLEEPON {
            get {
                object obj = ResourceManager.GetObject("SMALL_SLEEPON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_SPOTOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_SPOTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_SPOTOFF2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_SPOTOFF2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_SPOTON {
            get {
                object obj = ResourceManager.GetObject("SMALL_SPOTON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_STARTOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_STARTOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_STARTOFG {
            get {
                object obj = ResourceManager.GetObject("SMALL_STARTOFG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_STARTON {
            get {
                object obj = ResourceManager.GetObject("SMALL_STARTON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_TMROFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_TMROFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_TVOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_TVOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_TVON {
            get {
                object obj = ResourceManager.GetObject("SMALL_TVON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_UPOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_UPOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_UPON2 {
            get {
                object obj = ResourceManager.GetObject("SMALL_UPON2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_WORKOFF {
            get {
                object obj = ResourceManager.GetObject("SMALL_WORKOFF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SMALL_WORKON {
            get {
                object obj = ResourceManager.GetObject("SMALL_WORKON", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VCIRFAN {
            get {
                object obj = ResourceManager.GetObject("VCIRFAN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VCIRGREYHALF {
            get {
                object obj = ResourceManager.GetObject("VCIRGREYHALF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VCIRGREYLG {
            get {
                object obj = ResourceManager.GetObject("VCIRGREYLG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VCIRHVACGT {
            get {
                object obj = ResourceManager.GetObject("VCIRHVACGT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap VVERTGRE {
            get {
                object obj = ResourceManager.GetObject("VVERTGRE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
