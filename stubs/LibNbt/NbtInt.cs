// Stand-in for the LibNbt library: TAG_Int, a signed 32-bit integer.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtInt : NbtTag, INbtTagValue<int>
    {
        public NbtInt(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public int Value { get; set; }

        public override NbtTagType TagType
        {
            get { return NbtTagType.TAG_Int; }
        }

        internal override void WritePayload(Stream stream)
        {
            NbtBinary.WriteInt(stream, Value);
        }

        internal override void ReadPayload(Stream stream)
        {
            Value = NbtBinary.ReadInt(stream);
        }
    }
}
