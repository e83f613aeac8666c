// Stand-in for the LibNbt library: big-endian reading and writing shared by the tags.
using System;
using System.IO;
using System.Text;

namespace LibNbt.Tags
{
    internal static class NbtBinary
    {
        // Writes type id, name and payload of a named tag (a compound entry or the root).
        public static void WriteNamedTag(Stream stream, NbtTag tag)
        {
            if (tag == null)
            {
                throw new InvalidOperationException("Cannot write a null NBT tag.");
            }
            WriteByte(stream, (byte)tag.TagType);
            WriteString(stream, tag.Name);
            tag.WritePayload(stream);
        }

        // Makes an empty tag of the given type, ready for ReadPayload.
        public static NbtTag CreateTag(NbtTagType type)
        {
            switch (type)
            {
                case NbtTagType.TAG_Int:
                    return new NbtInt(null, 0);
                case NbtTagType.TAG_Float:
                    return new NbtFloat(null, 0f);
                case NbtTagType.TAG_Byte_Array:
                    return new NbtByteArray(null, null);
                case NbtTagType.TAG_String:
                    return new NbtString(null, null);
                case NbtTagType.TAG_List:
                    return new NbtList();
                case NbtTagType.TAG_Compound:
                    return new NbtCompound();
                // Byte, Short, Long, Double and the other tag types throw here, while the LibNbt
                // library reads and writes them.
                default:
                    throw new NotSupportedException(
                        "NBT tag type " + type + " (id " + (int)type + ") is not implemented by this LibNbt stand-in.");
            }
        }

        public static void WriteByte(Stream stream, byte value)
        {
            stream.WriteByte(value);
        }

        public static void WriteInt(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        public static void WriteFloat(Stream stream, float value)
        {
            WriteInt(stream, BitConverter.SingleToInt32Bits(value));
        }

        // Writes a big-endian ushort byte length followed by UTF-8 bytes; null is written as "".
        public static void WriteString(Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            if (bytes.Length > ushort.MaxValue)
            {
                throw new InvalidOperationException("NBT string is longer than " + ushort.MaxValue + " bytes.");
            }
            stream.WriteByte((byte)(bytes.Length >> 8));
            stream.WriteByte((byte)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        public static byte ReadByte(Stream stream)
        {
            int value = stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException("Unexpected end of NBT data.");
            }
            return (byte)value;
        }

        public static int ReadInt(Stream stream)
        {
            int value = ReadByte(stream) << 24;
            value |= ReadByte(stream) << 16;
            value |= ReadByte(stream) << 8;
            value |= ReadByte(stream);
            return value;
        }

        public static float ReadFloat(Stream stream)
        {
            return BitConverter.Int32BitsToSingle(ReadInt(stream));
        }

        public static string ReadString(Stream stream)
        {
            int length = (ReadByte(stream) << 8) | ReadByte(stream);
            byte[] bytes = new byte[length];
            ReadBytes(stream, bytes);
            return Encoding.UTF8.GetString(bytes);
        }

        // Fills the whole buffer from the stream.
        public static void ReadBytes(Stream stream, byte[] bytes)
        {
            int offset = 0;
            while (offset < bytes.Length)
            {
                int read = stream.Read(bytes, offset, bytes.Length - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException("Unexpected end of NBT data.");
                }
                offset += read;
            }
        }
    }
}
