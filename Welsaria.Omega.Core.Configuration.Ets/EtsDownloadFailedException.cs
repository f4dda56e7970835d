/*
 * Serializable exception that carries an Id. The serialization constructor and GetObjectData read
 * and write the Id under the same key, so it survives the trip as a fault detail.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    [Serializable]
    public class EtsDownloadFailedException : System.Exception
    {
        public String Id { get; }

        public EtsDownloadFailedException(String id)
        {
            Id = id;
        }

        protected EtsDownloadFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData, or deserialization fails to
            // find it.
            Id = info.GetString("Id");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Id", Id);
        }
    }
}
