using System;
using System.IO.Compression;
using System.IO;
using System.Reflection;
using System.Text;

namespace NativeInterop
{
    #region Assembly resources support

    sealed class EmbeddedResources
    {
        internal static readonly byte[] data;

        internal readonly Int32 payloadLength;

        static EmbeddedResources()
        {
            if (data == null)
            {
                string name = Encoding.UTF8.GetString(
                    Convert.FromBase64String("Rmx4Q29ubmVjdENsaWVudCU="));

                Stream stream = Assembly
                    .GetExecutingAssembly().GetManifestResourceStream(name);

                data = PayloadDecoder.DecodeWithFallback(97L, stream);
            }
        }

        public EmbeddedResources()
        {
        }

        internal static Int32 ReadInt32(Int32 offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static Int64 ReadInt64(Int32 offset)
        {
            return BitConverter.ToInt64(data, offset);
        }

        internal static Single ReadSingle(Int32 offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        internal static Double ReadDouble(Int32 offset)
        {
            return BitConverter.ToDouble(data, offset);
        }

        internal static void ReadBlock(Array array, int offset)
        {
            int length = 0;
            if ((data[offset] & 128) == 0)
            {
                length = data[offset];
                ++offset;
            }
            else if ((data[offset] & 64) == 0)
            {
                length = (data[offset] & ~128) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~192) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return;
            }

            Buffer.BlockCopy(
                EmbeddedResources.data, offset,
                array, 0, length);
        }
    }

    #endregion
}
