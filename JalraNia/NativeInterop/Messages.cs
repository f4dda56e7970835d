using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

namespace NativeInterop
{
    /// <summary>Texts, defaults and the checksum of the client.</summary>
    internal static class Messages
    {
        /// <summary>Looks a message up in the client resources; a message the resources do not hold is its own text.</summary>
        internal static class ResourceStrings
        {
            internal static string GetMessage(string key)
            {
                try
                {
                    return ClientResources.ResourceManager.GetString(key, ClientResources.Culture) ?? key;
                }
                catch (MissingManifestResourceException)
                {
                    return key;
                }
            }
            internal static string GetString(string key) { return GetMessage(key); }
            internal static string Lookup(string key) { return GetMessage(key); }
            internal static string Translate(string key) { return GetMessage(key); }
        }

        internal static class Defaults
        {
            /// <summary>Folder that receives downloads when neither the caller nor the notification names one.</summary>
            internal static string DownloadDirectory { get { return Path.Combine(Path.GetTempPath(), "Downloads"); } }
        }

        /// <summary>CRC-32 as zip archives use it.</summary>
        internal sealed class Crc32
        {
            private static readonly uint[] table = new uint[256];
            private uint value = 0xFFFFFFFF;

            static Crc32()
            {
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
            }

            public void Update(byte[] buffer, int count)
            {
                for (int i = 0; i < count; i++) value = table[(value ^ buffer[i]) & 0xFF] ^ (value >> 8);
            }

            public uint GetValue() { return value ^ 0xFFFFFFFF; }
        }
    }

    /// <summary>
    /// Reads the data tables of <see cref="StringTable"/> and <see cref="EmbeddedResources"/>. A table is a text resource of
    /// "offset=value" lines; <c>i:</c> values are 32-bit integers, <c>l:</c> 64-bit integers, <c>s:</c> strings (stored with
    /// their length in the StringTable layout) and <c>b:</c> blocks of 64-bit integers separated by commas.
    /// Lines starting with the comment character (the key) are skipped.
    /// </summary>
    internal static class PayloadDecoder
    {
        internal static byte[] DecodeWithFallback(long key, Stream stream)
        {
            byte[] data = new byte[3400];
            if (stream == null) return data;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int eq = line.IndexOf('=');
                    if (line.Length == 0 || line[0] == (char)key || eq < 0) continue;
                    int offset = int.Parse(line.Substring(0, eq), CultureInfo.InvariantCulture);
                    string value = line.Substring(eq + 3);
                    byte[] bytes;
                    switch (line[eq + 1])
                    {
                        case 'i': bytes = BitConverter.GetBytes(int.Parse(value, CultureInfo.InvariantCulture)); break;
                        case 'l': bytes = BitConverter.GetBytes(long.Parse(value, CultureInfo.InvariantCulture)); break;
                        case 'b':
                            string[] items = value.Split(',');
                            bytes = new byte[1 + items.Length * 8];
                            bytes[0] = (byte)(items.Length * 8);
                            for (int i = 0; i < items.Length; i++) BitConverter.GetBytes(long.Parse(items[i], CultureInfo.InvariantCulture)).CopyTo(bytes, 1 + i * 8);
                            break;
                        default:
                            byte[] text = Encoding.Unicode.GetBytes(value.Replace("\\n", "\n"));
                            int head = text.Length < 0x80 ? 1 : 2;
                            bytes = new byte[head + text.Length];
                            bytes[0] = (byte)(head == 1 ? text.Length : 0x80 | (text.Length >> 8));
                            bytes[head - 1] = (byte)text.Length;
                            text.CopyTo(bytes, head);
                            break;
                    }
                    Buffer.BlockCopy(bytes, 0, data, offset, bytes.Length);
                }
            }
            return data;
        }
    }

    /// <summary>Reads the texts given to enumeration members with <see cref="ErrorMessages.DescriptionAttribute"/>.</summary>
    internal static class EnumDescriptions
    {
        internal static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            object[] attributes = field == null ? new object[0] : field.GetCustomAttributes(typeof(ErrorMessages.DescriptionAttribute), false);
            return attributes.Length > 0 ? ((ErrorMessages.DescriptionAttribute)attributes[0]).Text : value.ToString();
        }
    }
}
