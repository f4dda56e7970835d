/*
 * Lazily builds a ResourceManager for this assembly and keeps a settable culture; both live in
 * static fields shared by all callers.
 */
namespace NativeInterop
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class ClientResources
    {
        /// <summary>
        /// Cached after the first build and returned on later reads.
        /// </summary>
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        internal ClientResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                // A manager is built only while the cached field is the same reference as
                // PayloadHolder.Payload; otherwise the cached one is returned.
                if (object.ReferenceEquals(resourceManager, PayloadHolder.Payload))
                {
                    // The base name comes from StringTable, and lookups use this class's assembly.
                    ResourceManager manager = new ResourceManager(StringTable.GetString(0xb21), typeof(ClientResources).Assembly);
                    resourceManager = manager;
                }
                return resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
