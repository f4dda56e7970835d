// Stand-in for the request channel of the JalraNia native layer that DeviceSessionBase writes to, and for its status
// list (StatusQueryClient) and property list (MessageSender) records.
using System;
using System.Collections.Generic;
using ErrorMessages;
using FlxClientCommon;
using VelriVia;

namespace NativeInterop
{
    /// <summary>Carries a request of DeviceSessionBase to the native layer and returns its answer.</summary>
    internal sealed class ClientTransport
    {
        internal ResponseReader SendRequest(ref ushort sequenceNumber, byte[] request)
        {
            sequenceNumber++;
            NativeApi api = NativeApi.Instance;
            using (ResponseReader args = new ResponseReader(request))
            using (RequestWriter answer = new RequestWriter())
            {
                int operation = args.ReadUInt16();
                NativeApi.Host host = api.Get<NativeApi.Host>(new IntPtr(args.ReadUInt32()));
                bool done;
                string text = null;
                IntPtr product = IntPtr.Zero;
                if (operation == EmbeddedResources.ReadInt32(2593))
                {
                    NativeApi.Product record;
                    done = host.Products.TryGetValue(args.ReadString(), out record) && api.Get<NativeApi.Product>(record.Handle) == record;
                    if (done) product = record.Handle;
                }
                else if (operation == EmbeddedResources.ReadInt32(2573) || operation == EmbeddedResources.ReadInt32(2577))
                {
                    text = operation == EmbeddedResources.ReadInt32(2573) ? host.Id : Environment.OSVersion.ToString();
                    done = true;
                }
                else if (operation == EmbeddedResources.ReadInt32(2589))
                {
                    done = host.Configuration.TryGetValue(args.ReadString() + "\\" + args.ReadString(), out text);
                }
                else if (operation == EmbeddedResources.ReadInt32(2585))
                {
                    string key = args.ReadString() + "\\" + args.ReadString();
                    host.Configuration[key] = args.ReadString();
                    done = true;
                }
                else
                {
                    throw new NotSupportedException("Native request " + operation + " is not offered by this stand-in");
                }
                IntPtr error = new IntPtr(args.ReadUInt32());
                done = api.Result(error, done ? ErrorCode.Err_Success : ErrorCode.Err_PersistAttributeNotFound);
                answer.WriteByte(done ? (byte)1 : (byte)0);
                if (done && product != IntPtr.Zero) answer.WriteUInt32((uint)product.ToInt32());
                if (done && text != null) answer.WriteString(text);
                return new ResponseReader(answer.ToArray());
            }
        }
    }

    /// <summary>Collects the statuses the server returns with a request.</summary>
    internal sealed class StatusQueryClient : SessionBase
    {
        public StatusQueryClient(IClientContext context) : base(context)
        {
            Handle = new NativeHandle(context, NativeApi.Instance.OpenStatusList());
        }

        public List<StatusInformation> Statuses
        {
            get { return NativeApi.Instance.Get<NativeApi.StatusList>(HandleConverter.ToNative(Handle)).Items; }
        }
    }

    /// <summary>Properties sent along with a file upload session.</summary>
    internal sealed class MessageSender : SessionBase
    {
        public MessageSender(IClientContext context) : base(context)
        {
            Handle = new NativeHandle(context, NativeApi.Instance.OpenProperties());
        }

        private Dictionary<string, object> Items
        {
            get { return NativeApi.Instance.Get<NativeApi.Properties>(HandleConverter.ToNative(Handle)).Items; }
        }

        public void SendStringMessage(string name, string value) { Items[name] = value; }
        public void SendCodeMessage(string name, int value) { Items[name] = value; }
    }
}
