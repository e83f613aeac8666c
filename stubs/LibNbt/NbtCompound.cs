// Stand-in for the LibNbt library: TAG_Compound, a list of named tags.
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags
{
    public class NbtCompound : NbtTag, INbtTagList
    {
        public NbtCompound()
            : this(null)
        {
        }

        public NbtCompound(string name)
        {
            Name = name;
            Tags = new List<NbtTag>();
        }

        public List<NbtTag> Tags { get; }

        public override NbtTagType TagType
        {
            get { return NbtTagType.TAG_Compound; }
        }

        // Returns the first tag with the given name, or null when it is absent
        // or not of type T.
        public T Get<T>(string name) where T : NbtTag
        {
            foreach (NbtTag tag in Tags)
            {
                if (tag != null && tag.Name == name)
                {
                    return tag as T;
                }
            }
            return null;
        }

        public T Get<T>(int idx) where T : NbtTag
        {
            return Tags[idx] as T;
        }

        internal override void WritePayload(Stream stream)
        {
            foreach (NbtTag tag in Tags)
            {
                NbtBinary.WriteNamedTag(stream, tag);
            }
            NbtBinary.WriteByte(stream, (byte)NbtTagType.TAG_End);
        }

        internal override void ReadPayload(Stream stream)
        {
            Tags.Clear();
            while (true)
            {
                NbtTagType type = (NbtTagType)NbtBinary.ReadByte(stream);
                if (type == NbtTagType.TAG_End)
                {
                    break;
                }
                NbtTag tag = NbtBinary.CreateTag(type);
                tag.Name = NbtBinary.ReadString(stream);
                tag.ReadPayload(stream);
                Tags.Add(tag);
            }
        }
    }
}
