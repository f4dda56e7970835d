using System.Text;
using NativeInterop;

namespace VelriVia
{
    /// <summary>Opens the connect client.</summary>
    public static class ConnectFactory
    {
        /// <summary>Opens a connect client for the given identity that keeps its data in <paramref name="storagePath"/>.</summary>
        public static IConnect GetConnect(byte[] identity, string storagePath)
        {
            return new ClientConnection(identity, identity, storagePath, null);
        }
    }

    /// <summary>Creates the default (HTTP) communication channel.</summary>
    public static class CommFactory
    {
        public static IComm Create()
        {
            return new HttpComm(null);
        }

        public static IComm Create(string url)
        {
            return new HttpComm(url);
        }
    }

    /// <summary>Identity of the publisher of the products this client checks.</summary>
    public static class IdentityClient
    {
        /// <summary>The identity: the publisher's label, as the update server knows it.</summary>
        public static byte[] IdentityData
        {
            get { return Encoding.UTF8.GetBytes("JaldeMex Software Update"); }
        }
    }
}
