// Stand-in for the LibNbt library: TAG_Float, a 32-bit IEEE 754 float.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtFloat : NbtTag, INbtTagValue<float>
    {
        public NbtFloat(string name, float value)
        {
            Name = name;
            Value = value;
        }

        public float Value { get; set; }

        public override NbtTagType TagType
        {
            get { return NbtTagType.TAG_Float; }
        }

        internal override void WritePayload(Stream stream)
        {
            NbtBinary.WriteFloat(stream, Value);
        }

        internal override void ReadPayload(Stream stream)
        {
            Value = NbtBinary.ReadFloat(stream);
        }
    }
}
