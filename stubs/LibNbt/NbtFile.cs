// Stand-in for the LibNbt library: a gzip-compressed NBT file with one root compound.
using System;
using System.IO;
using System.IO.Compression;

namespace LibNbt.Tags
{
    public class NbtFile
    {
        public NbtFile()
        {
        }

        public NbtFile(NbtCompound rootTag)
        {
            RootTag = rootTag;
        }

        public NbtCompound RootTag { get; set; }

        public void SaveFile(string path)
        {
            if (RootTag == null)
            {
                throw new InvalidOperationException("NbtFile has no RootTag to save.");
            }
            using (FileStream file = File.Create(path))
            using (GZipStream gzip = new GZipStream(file, CompressionMode.Compress))
            using (BufferedStream stream = new BufferedStream(gzip))
            {
                NbtBinary.WriteNamedTag(stream, RootTag);
            }
        }

        public void LoadFile(string path)
        {
            using (FileStream file = File.OpenRead(path))
            using (GZipStream gzip = new GZipStream(file, CompressionMode.Decompress))
            using (BufferedStream stream = new BufferedStream(gzip))
            {
                NbtTagType type = (NbtTagType)NbtBinary.ReadByte(stream);
                if (type != NbtTagType.TAG_Compound)
                {
                    throw new InvalidDataException(
                        "NBT file '" + path + "' does not start with a TAG_Compound but with " + type + ".");
                }
                NbtCompound root = new NbtCompound(NbtBinary.ReadString(stream));
                root.ReadPayload(stream);
                RootTag = root;
            }
        }
    }
}
