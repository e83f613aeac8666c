// Stand-in for the LibNbt library: TAG_List, unnamed tags of one type.
using System;
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags
{
    public class NbtList : NbtTag, INbtTagList
    {
        public NbtList()
            : this(null, null, NbtTagType.TAG_End)
        {
        }

        public NbtList(string name, IEnumerable<NbtTag> tags, NbtTagType listType)
        {
            Name = name;
            Tags = tags == null ? new List<NbtTag>() : new List<NbtTag>(tags);
            ListType = listType;
        }

        public List<NbtTag> Tags { get; }

        public NbtTagType ListType { get; set; }

        public override NbtTagType TagType
        {
            get { return NbtTagType.TAG_List; }
        }

        public T Get<T>(int idx) where T : NbtTag
        {
            return Tags[idx] as T;
        }

        internal override void WritePayload(Stream stream)
        {
            foreach (NbtTag tag in Tags)
            {
                if (tag == null || tag.TagType != ListType)
                {
                    throw new InvalidOperationException(
                        "NbtList '" + Name + "' of " + ListType + " holds a tag of another type.");
                }
            }
            NbtBinary.WriteByte(stream, (byte)ListType);
            NbtBinary.WriteInt(stream, Tags.Count);
            foreach (NbtTag tag in Tags)
            {
                tag.WritePayload(stream);
            }
        }

        internal override void ReadPayload(Stream stream)
        {
            ListType = (NbtTagType)NbtBinary.ReadByte(stream);
            int count = NbtBinary.ReadInt(stream);
            if (count < 0)
            {
                throw new InvalidDataException("NbtList '" + Name + "' has a negative length: " + count + ".");
            }
            Tags.Clear();
            for (int i = 0; i < count; i++)
            {
                NbtTag tag = NbtBinary.CreateTag(ListType);
                tag.ReadPayload(stream);
                Tags.Add(tag);
            }
        }
    }
}
