namespace NativeInterop {
    internal sealed class UploadOptions : VelriVia.IFileUploadOptions, System.ICloneable {
        private VelriVia.IProduct product;
        private VelriVia.IComm comm;
        private string type;
        private string server;
        private string customServerFilePath;
        private System.Nullable<bool> deleteOnCompletion;
        private System.Net.ICredentials credentials;
        private System.Nullable<VelriVia.UploadOverwritePolicy> overwritePolicy;
        internal UploadOptions() { }
        private UploadOptions(VelriVia.IFileUploadOptions source)
        {
            if (source != null) {
                product = SlotHolder020.Get(source);
                InstanceHolder34.Invoke(this, SlotHolder012.Get(source));
                SlotHolder062.Invoke(this, InstanceHolder33.Get(source));
                InstanceHolder55.Invoke(this, InstanceHolder04.Get(source));
                SlotHolder082.Invoke(this, SlotHolder004.Get(source));
                SlotHolder077.Invoke(this, SlotHolder098.Get(source));
                SlotHolder120.Invoke(this, SlotHolder119.Get(source));
                SlotHolder058.Invoke(this, InstanceHolder39.Get(source));
            }
        }
        public VelriVia.IComm Comm { get { return comm; } set { comm = value; } }
        public string Type { get { return type; } set { type = value; } }
        public string Server { get { return server; } set { server = value; } }
        public string CustomServerFilePath { get { return customServerFilePath; } set { customServerFilePath = value; } }
        public System.Nullable<bool> DeleteOnCompletion { get { return deleteOnCompletion; } set { deleteOnCompletion = value; } }
        public System.Net.ICredentials Credentials { get { return credentials; } set { credentials = value; } }
        public System.Nullable<VelriVia.UploadOverwritePolicy> OverwritePolicy { get { return overwritePolicy; } set { overwritePolicy = value; } }
        internal void MergeFrom(VelriVia.IFileUploadOptions source)
        {
            if (source != null) {
                product = product ?? SlotHolder020.Get(source);
                UploadOptions commTarget = this;
                VelriVia.IComm currentComm = SlotHolder117.Invoke(this);
                if (currentComm == null) {
                    currentComm = SlotHolder012.Get(source);
                }
                InstanceHolder34.Invoke(commTarget, currentComm);
                SlotHolder062.Invoke(this, string.IsNullOrEmpty(InstanceHolder38.Invoke(this)) ? InstanceHolder33.Get(source) : InstanceHolder38.Invoke(this));
                UploadOptions policyTarget = this;
                System.Nullable<VelriVia.UploadOverwritePolicy> currentPolicy = SlotHolder064.Invoke(this);
                InstanceHolder55.Invoke(policyTarget, currentPolicy.HasValue ? new System.Nullable<VelriVia.UploadOverwritePolicy>(currentPolicy.GetValueOrDefault()) : InstanceHolder04.Get(source));
                SlotHolder082.Invoke(this, InstanceHolder29.Invoke(this) ?? SlotHolder004.Get(source));
                SlotHolder077.Invoke(this, string.IsNullOrEmpty(InstanceHolder09.Invoke(this)) ? SlotHolder098.Get(source) : InstanceHolder09.Invoke(this));
                SlotHolder120.Invoke(this, string.IsNullOrEmpty(SlotHolder115.Invoke(this)) ? SlotHolder119.Get(source) : SlotHolder115.Invoke(this));
                SlotHolder058.Invoke(this, InstanceHolder32.Invoke(this).HasValue ? InstanceHolder32.Invoke(this) : InstanceHolder39.Get(source));
            }
        }
        internal VelriVia.IProduct InitialProduct { set { product = value; } }
        public VelriVia.IProduct Product { get { return product; } }
        public void Reset()
        {
            product = ProductHolder.Product;
            InstanceHolder34.Invoke(this, ChannelHolder.Channel);
            SlotHolder062.Invoke(this, TextHolder.Text);
            UploadOptions policyTarget = this;
            System.Nullable<VelriVia.UploadOverwritePolicy> resetPolicy = default(System.Nullable<VelriVia.UploadOverwritePolicy>);
            NullableOverwritePolicyResetter.ResetValue(ref resetPolicy);
            InstanceHolder55.Invoke(policyTarget, resetPolicy);
            SlotHolder082.Invoke(this, CredentialsHolder.Credentials);
            SlotHolder077.Invoke(this, TextHolder.Text);
            SlotHolder120.Invoke(this, TextHolder.Text);
            UploadOptions deleteTarget = this;
            System.Nullable<bool> resetDelete = default(System.Nullable<bool>);
            NullableBoolResetter.ResetValue(ref resetDelete);
            SlotHolder058.Invoke(deleteTarget, resetDelete);
        }
        public object Clone()
        {
            return new UploadOptions((VelriVia.IFileUploadOptions)this);
        }
    }
}
