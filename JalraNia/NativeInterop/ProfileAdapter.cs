/*
 * Adapts a client context and a product to the VelriVia.IProfile interface, turning each
 * attribute, demographic-flag and upload operation into one or more native store calls. Each
 * operation wraps a Store call in a BoolCallback delegate and hands it, with the product, to
 * Dispatcher.RunBoolCallback. Every call passes the product and account handles and the
 * dispatcher's ErrorDetails, all converted with HandleConverter.ToNative. Upload and
 * ServerDemographicRequest share a sequence: fetch a buffer, convert it with PayloadConverter
 * under the product's SyncRoot lock, then send the converted bytes with a StatusQueryClient
 * handle. If the send throws a FlxException, that client's statuses are attached to it before it
 * is rethrown.
 */
using System;

using VelriVia;
using FlxClientCommon;

namespace NativeInterop
{
    /// <summary>
    /// Holds only the two references given to the constructor and caches nothing else, so Account,
    /// Store and Dispatcher are read from the context each time they are used.
    /// </summary>
    internal sealed class ProfileAdapter : VelriVia.IProfile
    {
        /// <summary>
        /// Supplies the session, store and transport behind the three properties below; it is not
        /// checked for null, so a null context fails on the first property access.
        /// </summary>
        private IClientContext context;
        /// <summary>
        /// Supplies the product handle for every store call, the SyncRoot that serializes payload
        /// conversion, and the second argument to each RunBoolCallback call.
        /// </summary>
        private ClientProduct product;

        /// <summary>
        /// Stores both arguments as given, without validation.
        /// </summary>
        public ProfileAdapter(
                IClientContext context,
                ClientProduct product)
        {
            this.context = context;
            this.product = product;
        }

        #region IProfile Members

        /// <summary>
        /// Exposes the context's Session under the IProfile name Account; its Handle is the account
        /// handle passed to every store call.
        /// </summary>
        public LicenseClient Account
        {
            get { return context.Session; }
        }

        public RemoteSession Store
        {
            get { return context.Store; }
        }

        /// <summary>
        /// Exposes the context's Transport; its ErrorDetails object is converted and passed into
        /// each native call so the store can report failures there.
        /// </summary>
        public ErrorDispatcher Dispatcher
        {
            get { return context.Transport; }
        }

        /// <summary>
        /// Remove all Attributes from a group.
        /// </summary>
        /// <param name="group">The group to remove.</param>
        public void RemoveGroup(string group)
        {
            // The delegate does not run here. RunBoolCallback receives it with the product, and
            // the delegate's boolean result goes to the dispatcher instead of to the caller of
            // this method.
            this.Dispatcher.RunBoolCallback(
                    new ErrorDispatcher.BoolCallback(
                        delegate () // AttributeRequest
                        {
                            // Handles are converted when the delegate runs, so they reflect the
                            // context's session and error-details object at that moment rather
                            // than at construction time.
                            return this.Store.TryReleaseName(
                                    HandleConverter.ToNative(this.product.Handle),
                                    HandleConverter.ToNative(this.Account.Handle),
                                    group,
                                    HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                    );
                        }),
                    product
                    );
        }

        /// <summary>
        /// Remove an Attribute from the cache.
        /// </summary>
        /// <param name="group">The group the Attribute belongs to.</param>
        /// <param name="name">The name of the Attribute to remove.</param>
        public void RemoveItem(string group, string name)
        {
            this.Dispatcher.RunBoolCallback(
                    new ErrorDispatcher.BoolCallback(
                        delegate () // AttributeRequest
                        {
                            // Same wrapping pattern as RemoveGroup, with the product handle before
                            // the account handle, followed by group and name.
                            return this.Store.TrySetItemName(
                                    HandleConverter.ToNative(this.product.Handle),
                                    HandleConverter.ToNative(this.Account.Handle),
                                    group,
                                    name, 
                                    HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                    );
                        }),
                    product
                    );
        }

        /// <summary>
        /// Coalesce a Attribute value into the cache, but do not upload it.
        /// </summary>
        /// <param name="group">The group the Attribute belongs to.</param>
        /// <param name="name">The name of the Attribute to set.</param>
        /// <param name="value">The value of the Attribute to set.</param>
        public void SetItem(string group, string name, string value)
        {
            this.Dispatcher.RunBoolCallback(
                    new ErrorDispatcher.BoolCallback(
                        delegate () // AttributeRequest
                        {
                            // The value is passed unchanged; this call only updates the store and
                            // does not upload anything.
                            return this.Store.TryCopyItem(
                                    HandleConverter.ToNative(this.product.Handle),
                                    HandleConverter.ToNative(this.Account.Handle),
                                    group,
                                    name,
                                    value,
                                    HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                    );
                        }),
                    product
                    );
        }

        /// <summary>
        /// Fetch an Attribute from the cache.
        /// </summary>
        /// <param name="group">The group the Attribute belongs to.</param>
        /// <param name="name">The name of the Attribute to fetch.</param>
        /// <returns>The value of the Attribute requested.</returns>
        public string GetItem(string group, string name)
        {
            try
            {
                // returnValue starts as TextHolder.Text and is overwritten through the out
                // parameter when the delegate runs; the catch below returns that same initial
                // text, so a missing attribute yields it instead of an exception.
                string returnValue = TextHolder.Text;
                this.Dispatcher.RunBoolCallback(
                    new ErrorDispatcher.BoolCallback(
                        delegate () // AttributeRequest
                        {
                            return this.Store.TryGetItemName(
                                    HandleConverter.ToNative(this.product.Handle),
                                    HandleConverter.ToNative(this.Account.Handle),
                                    group,
                                    name,
                                    out returnValue,
                                    HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                    );
                        }),
                    product
                    );

                // Returns whatever TryGetItemName wrote through its out parameter during the
                // dispatcher run.
                return returnValue;
            }
            catch (PersistAttributeNotFoundException)
            {
                return TextHolder.Text;
            }
        }

        /// <summary>
        /// Determine if this user is allowed to use the demographic login.
        /// </summary>
        public bool DemographicsAllowed
        {
            get
            {
                // Seeds outValue from an embedded integer; QueryCount replaces it through its out
                // parameter when the delegate runs.
                int outValue = EmbeddedResources.ReadInt32(1821);
                this.Dispatcher.RunBoolCallback(
                    new ErrorDispatcher.BoolCallback(
                        delegate () // Is the demographic login enabled for this user?
                        {
                            return this.Store.QueryCount(
                                    HandleConverter.ToNative(this.product.Handle),
                                    HandleConverter.ToNative(this.Account.Handle),
                                    out outValue,
                                    HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                    );
                        }),
                    product
                    );
                // True only when the queried value equals a second embedded integer; any other
                // value reads as false.
                return (outValue == EmbeddedResources.ReadInt32(1825));
            }
            set
            {
                // Maps the boolean to one of two embedded integers and sends it through SetFlag.
                // These integers are separate from the one the getter compares against.
                this.Dispatcher.RunBoolCallback(
                    new ErrorDispatcher.BoolCallback(
                        delegate () // Set whether the demographic log in is allowed for this user or not
                        {
                            return this.Store.SetFlag(
                                    HandleConverter.ToNative(this.product.Handle),
                                    HandleConverter.ToNative(this.Account.Handle),
                                    (value) ? EmbeddedResources.ReadInt32(3350) :
                                              EmbeddedResources.ReadInt32(3346),
                                    HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                    );
                        }),
                    product
                    );
            }
        }

        /// <summary>
        /// Upload All Server changes to the cache.
        /// </summary>
        /// <param name="uploadAll">Upload all attributes, or just the differences from server version?</param>
        public void Upload(bool uploadAll)
        {
            // Both buffers start from BytesHolder.Bytes: QueryBuffer replaces outHash through its
            // out parameter, and PayloadConverter.Convert replaces convertedHash by reference.
            byte[] outHash = BytesHolder.Bytes;
            byte[] convertedHash = BytesHolder.Bytes; // optional
            // Seeded from an embedded integer and overwritten by SendPayloadGetLength when the
            // send runs.
            int uploadedLength = EmbeddedResources.ReadInt32(1829);

            // The status client lives for the whole upload so its handle can go to the send call
            // and its Statuses can be read in the catch; the using block disposes it on return or
            // rethrow.
            using (StatusQueryClient statusQuery = new StatusQueryClient(this.context))
            {
                this.Dispatcher.RunBoolCallback(
                        new ErrorDispatcher.BoolCallback(
                            delegate ()
                            {
                                // uploadAll chooses between two embedded mode integers that tell
                                // QueryBuffer which set of attributes to return in outHash.
                                return this.Store.QueryBuffer(
                                        HandleConverter.ToNative(this.product.Handle),
                                        HandleConverter.ToNative(this.Account.Handle),
                                        (uploadAll) ? EmbeddedResources.ReadInt32(3358) :
                                                      EmbeddedResources.ReadInt32(3354),
                                        out outHash,
                                        HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                        );
                            })/* We ignore the results of the initial request, as we need to convert prior to upload.*/,
                        product
                        );

                // We have to convert FlxC to FlxS format for upload (server only)
                if (outHash != null)
                {
                    // Conversion and sending happen only when the buffer is non-null and longer
                    // than an embedded threshold; otherwise Upload returns without sending
                    // anything.
                    if (ByteArrayLengthReader.GetLength(outHash) > EmbeddedResources.ReadInt32(1833))
                    {
                        // Conversion is serialized on the product's SyncRoot, so concurrent
                        // uploads or demographic requests for the same product never convert at
                        // the same time. The send below runs outside the lock.
                        lock (this.product.SyncRoot)
                        {
                            PayloadConverter.Convert(ProductHandleGetter.Get(this.product),
                                                                            outHash,
                                                                            ref convertedHash);
                        }

                        try
                        {
                            this.Dispatcher.RunBoolCallback(
                                new ErrorDispatcher.BoolCallback(
                                    delegate () // UploadRequest
                                    {
                                        // Sends the converted bytes, not outHash. The status
                                        // client's handle lets the native call record server
                                        // statuses, which the catch reads.
                                        return this.Store.SendPayloadGetLength(
                                                HandleConverter.ToNative(this.product.Handle),
                                                HandleConverter.ToNative(this.Account.Handle),
                                                convertedHash,
                                                out uploadedLength,
                                                HandleConverter.ToNative(statusQuery.Handle),
                                                HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                                );
                                    }),
                                product
                                );
                        }
                        catch (FlxException ex)
                        {
                            // Copies the statuses gathered so far onto the exception, then
                            // rethrows with a bare throw so the original stack trace is kept.
                            ex.ServerStatuses = statusQuery.Statuses;
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Request the server demographics
        /// </summary>
        public void ServerDemographicRequest()
        {
            // Same buffer setup as Upload: FetchBuffer replaces outHash, and the conversion
            // replaces convertedHash.
            byte[] outHash = BytesHolder.Bytes;
            byte[] convertedHash = BytesHolder.Bytes; // optional

            using (StatusQueryClient statusQuery = new StatusQueryClient(this.context))
            {
                this.Dispatcher.RunBoolCallback(
                        new ErrorDispatcher.BoolCallback(
                            delegate () // DemographicRequest
                            {
                                // This call and SubmitPayload take the account handle before the
                                // product handle, which is the reverse of the other store calls in
                                // this class.
                                return this.Store.FetchBuffer(
                                        HandleConverter.ToNative(this.Account.Handle),
                                        HandleConverter.ToNative(this.product.Handle),
                                        out outHash,
                                        HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                        );
                            })/*We ignore the results of this because we can get what we need below*/,
                        product
                        );

                // We have to convert FlxC to FlxS format for upload (server only)
                lock (this.product.SyncRoot)
                {
                    // Unlike Upload, this path has no null or length check, so whatever
                    // FetchBuffer left in outHash goes straight to conversion under the same lock.
                    PayloadConverter.Convert(ProductHandleGetter.Get(this.product),
                                                                    outHash,
                                                                    ref convertedHash);
                }

                try
                {
                    this.Dispatcher.RunBoolCallback(
                        new ErrorDispatcher.BoolCallback(
                            delegate () // DemographicUploadRequest
                            {
                                // Submits the converted payload with the status client's handle;
                                // unlike Upload, no uploaded length is returned.
                                return this.Store.SubmitPayload(
                                        HandleConverter.ToNative(this.Account.Handle),
                                        HandleConverter.ToNative(this.product.Handle),
                                        convertedHash,
                                        HandleConverter.ToNative(statusQuery.Handle),
                                        HandleConverter.ToNative(this.Dispatcher.ErrorDetails)
                                        );
                            }),
                        product
                        );
                }
                catch (FlxException ex)
                {
                    // As in Upload, the server statuses are attached to the exception before it is
                    // rethrown unchanged.
                    ex.ServerStatuses = statusQuery.Statuses;
                    throw;
                }
            }
        }
        #endregion
    }
}
