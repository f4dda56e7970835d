/*
 * Holds one set of file-upload settings behind the IFileUploadOptions interface and offers three
 * ways to fill it: copy another instance, merge another instance into this one, or reset to shared
 * defaults. Apart from the product, each field is written through a setter helper (the
 * UploadOptions…Setter classes), and values from a source are read through the holder classes.
 * Clone relies on the private copy constructor, so a clone starts from the source's values rather
 * than from defaults.
 */
namespace NativeInterop {
    internal sealed class UploadOptions : VelriVia.IFileUploadOptions, System.ICloneable {
        /// <summary>
        /// Product has only a getter, so this field is set only by the constructors, MergeFrom,
        /// InitialProduct or Reset.
        /// </summary>
        private VelriVia.IProduct product;
        private VelriVia.IComm comm;
        private string type;
        private string server;
        private string customServerFilePath;
        private System.Nullable<bool> deleteOnCompletion;
        private System.Net.ICredentials credentials;
        private System.Nullable<VelriVia.UploadOverwritePolicy> overwritePolicy;
        internal UploadOptions() { }
        /// <summary>
        /// A null source leaves every field at its default, the same as the parameterless
        /// constructor; otherwise each value read from the source is copied over.
        /// </summary>
        private UploadOptions(VelriVia.IFileUploadOptions source)
        {
            if (source != null) {
                // The product is assigned directly, while the remaining fields go through their
                // setter helpers.
                product = SlotHolder020.Get(source);
                UploadOptionsCommSetter.Invoke(this, SlotHolder012.Get(source));
                UploadOptionsTypeSetter.Invoke(this, InstanceHolder33.Get(source));
                UploadOptionsOverwritePolicySetter.Invoke(this, InstanceHolder04.Get(source));
                UploadOptionsCredentialsSetter.Invoke(this, SlotHolder004.Get(source));
                UploadOptionsServerSetter.Invoke(this, SlotHolder098.Get(source));
                UploadOptionsCustomServerFilePathSetter.Invoke(this, SlotHolder119.Get(source));
                UploadOptionsDeleteOnCompletionSetter.Invoke(this, InstanceHolder39.Get(source));
            }
        }
        public VelriVia.IComm Comm { get { return comm; } set { comm = value; } }
        public string Type { get { return type; } set { type = value; } }
        public string Server { get { return server; } set { server = value; } }
        public string CustomServerFilePath { get { return customServerFilePath; } set { customServerFilePath = value; } }
        public System.Nullable<bool> DeleteOnCompletion { get { return deleteOnCompletion; } set { deleteOnCompletion = value; } }
        public System.Net.ICredentials Credentials { get { return credentials; } set { credentials = value; } }
        public System.Nullable<VelriVia.UploadOverwritePolicy> OverwritePolicy { get { return overwritePolicy; } set { overwritePolicy = value; } }
        /// <summary>
        /// Fills only the fields this instance lacks, so values already present win over the
        /// source's; a null source changes nothing.
        /// </summary>
        internal void MergeFrom(VelriVia.IFileUploadOptions source)
        {
            if (source != null) {
                // The product already held is kept, and the source's product is used only when
                // this one is null.
                product = product ?? SlotHolder020.Get(source);
                VelriVia.IComm currentComm = SlotHolder117.Invoke(this);
                if (currentComm == null) {
                    currentComm = SlotHolder012.Get(source);
                }
                UploadOptionsCommSetter.Invoke(this, currentComm);
                // Null and empty strings both count as unset: if this Type is "" and the source
                // supplies "zip", the result is "zip", while an existing "tar" stays "tar".
                UploadOptionsTypeSetter.Invoke(this, string.IsNullOrEmpty(InstanceHolder38.Invoke(this)) ? InstanceHolder33.Get(source) : InstanceHolder38.Invoke(this));
                System.Nullable<VelriVia.UploadOverwritePolicy> currentPolicy = SlotHolder064.Invoke(this);
                // A policy with no value takes the source's, and an existing value is kept as it
                // is.
                UploadOptionsOverwritePolicySetter.Invoke(this, currentPolicy.HasValue ? new System.Nullable<VelriVia.UploadOverwritePolicy>(currentPolicy.GetValueOrDefault()) : InstanceHolder04.Get(source));
                // Credentials are replaced only when the value read from this instance is null.
                UploadOptionsCredentialsSetter.Invoke(this, InstanceHolder29.Invoke(this) ?? SlotHolder004.Get(source));
                UploadOptionsServerSetter.Invoke(this, string.IsNullOrEmpty(InstanceHolder09.Invoke(this)) ? SlotHolder098.Get(source) : InstanceHolder09.Invoke(this));
                UploadOptionsCustomServerFilePathSetter.Invoke(this, string.IsNullOrEmpty(SlotHolder115.Invoke(this)) ? SlotHolder119.Get(source) : SlotHolder115.Invoke(this));
                // A DeleteOnCompletion with no value falls back to the source, so an explicit
                // false is kept.
                UploadOptionsDeleteOnCompletionSetter.Invoke(this, InstanceHolder32.Invoke(this).HasValue ? InstanceHolder32.Invoke(this) : InstanceHolder39.Get(source));
            }
        }
        /// <summary>
        /// Write-only, letting internal code set the product without the setter helpers.
        /// </summary>
        internal VelriVia.IProduct InitialProduct { set { product = value; } }
        public VelriVia.IProduct Product { get { return product; } }
        /// <summary>
        /// Sets every field from the shared holder values, so what a reset leaves behind depends on
        /// those holders, not on this instance.
        /// </summary>
        public void Reset()
        {
            product = ProductHolder.Product;
            UploadOptionsCommSetter.Invoke(this, ChannelHolder.Channel);
            UploadOptionsTypeSetter.Invoke(this, TextHolder.Text);
            // Each nullable starts from default and is then passed by reference to its resetter,
            // which decides the value that gets stored.
            System.Nullable<VelriVia.UploadOverwritePolicy> resetPolicy = default(System.Nullable<VelriVia.UploadOverwritePolicy>);
            NullableOverwritePolicyResetter.ResetValue(ref resetPolicy);
            UploadOptionsOverwritePolicySetter.Invoke(this, resetPolicy);
            UploadOptionsCredentialsSetter.Invoke(this, CredentialsHolder.Credentials);
            UploadOptionsServerSetter.Invoke(this, TextHolder.Text);
            UploadOptionsCustomServerFilePathSetter.Invoke(this, TextHolder.Text);
            System.Nullable<bool> resetDelete = default(System.Nullable<bool>);
            NullableBoolResetter.ResetValue(ref resetDelete);
            UploadOptionsDeleteOnCompletionSetter.Invoke(this, resetDelete);
        }
        /// <summary>
        /// Builds a new instance through the copy constructor, so each field is copied from this
        /// one.
        /// </summary>
        public object Clone()
        {
            return new UploadOptions(this);
        }
    }
}
