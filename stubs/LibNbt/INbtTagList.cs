using System.Collections.Generic;

namespace LibNbt.Tags
{
    internal interface INbtTagList
    {
        T Get<T>(int tagIdx) where T : NbtTag;
        List<NbtTag> Tags { get; }
    }
}
