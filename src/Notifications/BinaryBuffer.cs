/*
 * Wraps one MemoryStream in a BinaryWriter and a BinaryReader that share its position. Values must
 * be read back in the same order and with the same types they were written in. Each nullable value
 * is a bool flag followed by the value only when present.
 */
using System.IO;

namespace QuariRen.Notifications
{
    /// <summary>
    /// Values written one after another, and read back in the same order from saved bytes.
    /// A nullable value is a presence flag followed by the value when there is one.
    /// </summary>
    public class BinaryBuffer
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;
        private readonly BinaryReader reader;

        public BinaryBuffer(byte[] data = null)
        {
            // Copies the saved bytes and then rewinds, so reads start at the first byte. With null
            // data the stream starts empty.
            stream.Write(data ?? new byte[0]);
            stream.Position = 0;
            writer = new BinaryWriter(stream);
            reader = new BinaryReader(stream);
        }

        public byte[] ToArray()
        {
            // Returns the whole stream content, whatever the current position.
            return stream.ToArray();
        }

        public void WriteByte(byte value) => writer.Write(value);
        public void WriteInt(int value) => writer.Write(value);
        public void WriteLong(long value) => writer.Write(value);
        /// <summary>
        /// BinaryWriter writes a length prefix before the text and throws on null; use
        /// WriteNullableString for values that may be null.
        /// </summary>
        public void WriteString(string value) => writer.Write(value);

        public void WriteNullableString(string value)
        {
            // "hi" is written as true and then the length-prefixed "hi"; null is written as a
            // single false.
            writer.Write(value != null);
            if (value != null) writer.Write(value);
        }

        public void WriteNullableInt(int? value)
        {
            writer.Write(value.HasValue);
            if (value.HasValue) writer.Write(value.Value);
        }

        public void WriteNullableLong(long? value)
        {
            writer.Write(value.HasValue);
            if (value.HasValue) writer.Write(value.Value);
        }

        public byte ReadByte() => reader.ReadByte();
        public int ReadInt() => reader.ReadInt32();
        public long ReadLong() => reader.ReadInt64();
        public string ReadString() => reader.ReadString();
        /// <summary>
        /// The flag has to come from the matching Write method. Reading with the wrong type throws
        /// off every later read.
        /// </summary>
        public string ReadNullableString() => reader.ReadBoolean() ? reader.ReadString() : null;
        public int? ReadNullableInt() => reader.ReadBoolean() ? reader.ReadInt32() : null;
        public long? ReadNullableLong() => reader.ReadBoolean() ? reader.ReadInt64() : null;
    }
}
