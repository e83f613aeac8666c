// Stand-in for the LibNbt library: base class of all NBT tags.
using System.IO;

namespace LibNbt.Tags
{
    public abstract class NbtTag
    {
        public string Name { get; set; }

        public abstract NbtTagType TagType { get; }

        // Writes the payload only (no type id, no name), big-endian.
        internal abstract void WritePayload(Stream stream);

        // Reads the payload only (no type id, no name), big-endian.
        internal abstract void ReadPayload(Stream stream);
    }
}
