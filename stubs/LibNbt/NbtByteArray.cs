// Stand-in for the LibNbt library: TAG_Byte_Array, a length-prefixed array of bytes.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtByteArray : NbtTag, INbtTagValue<byte[]>
    {
        public NbtByteArray(string name, byte[] value)
        {
            Name = name;
            Value = value;
        }

        public byte[] Value { get; set; }

        public override NbtTagType TagType
        {
            get { return NbtTagType.TAG_Byte_Array; }
        }

        internal override void WritePayload(Stream stream)
        {
            byte[] value = Value ?? new byte[0];
            NbtBinary.WriteInt(stream, value.Length);
            stream.Write(value, 0, value.Length);
        }

        internal override void ReadPayload(Stream stream)
        {
            int length = NbtBinary.ReadInt(stream);
            if (length < 0)
            {
                throw new InvalidDataException("NbtByteArray '" + Name + "' has a negative length: " + length + ".");
            }
            Value = new byte[length];
            NbtBinary.ReadBytes(stream, Value);
        }
    }
}
