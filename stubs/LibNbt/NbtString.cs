// Stand-in for the LibNbt library: TAG_String, a UTF-8 string.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtString : NbtTag, INbtTagValue<string>
    {
        public NbtString(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Value { get; set; }

        public override NbtTagType TagType
        {
            get { return NbtTagType.TAG_String; }
        }

        internal override void WritePayload(Stream stream)
        {
            NbtBinary.WriteString(stream, Value);
        }

        internal override void ReadPayload(Stream stream)
        {
            Value = NbtBinary.ReadString(stream);
        }
    }
}
