using System;
using System.IO;
using System.Text;

namespace ErrorMessages
{
    /// <summary>Gives an enumeration member the text shown for it.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string text) { Text = text; }
        public string Text { get; private set; }
    }

    /// <summary>A task whose state and progress its status callbacks may change.</summary>
    internal interface ITaskObserver
    {
        VelriVia.TaskState ForceState { set; }
        Exception ForceException { set; }
        void ResetProgress();
    }

    /// <summary>Messages of the file upload task.</summary>
    internal static class Strings
    {
        internal static string GetMessage(string key) { return NativeInterop.Messages.ResourceStrings.GetMessage(key); }
    }

    /// <summary>Writes a request to the native layer: little-endian numbers, strings and byte arrays with a length.</summary>
    internal sealed class RequestWriter : IDisposable
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;
        public RequestWriter() { writer = new BinaryWriter(stream, Encoding.UTF8); }
        public void WriteByte(byte value) { writer.Write(value); }
        public void WriteUInt16(ushort value) { writer.Write(value); }
        public void WriteUInt32(uint value) { writer.Write(value); }
        public void WriteBytes(byte[] value) { writer.Write(value == null ? -1 : value.Length); if (value != null) writer.Write(value); }
        public void WriteString(string value) { WriteBytes(value == null ? null : Encoding.UTF8.GetBytes(value)); }
        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }
        public void Dispose() { writer.Dispose(); }
    }

    /// <summary>Reads what <see cref="RequestWriter"/> wrote.</summary>
    internal sealed class ResponseReader : IDisposable
    {
        private readonly BinaryReader reader;
        public ResponseReader(byte[] data) { reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8); }
        public byte ReadByte() { return reader.ReadByte(); }
        public ushort ReadUInt16() { return reader.ReadUInt16(); }
        public uint ReadUInt32() { return reader.ReadUInt32(); }
        public int ReadInt32() { return reader.ReadInt32(); }
        public byte[] ReadBytes() { int length = reader.ReadInt32(); return length < 0 ? null : reader.ReadBytes(length); }
        public string ReadString() { byte[] bytes = ReadBytes(); return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
        public void Dispose() { reader.Dispose(); }
    }
}
