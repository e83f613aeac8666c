namespace LibNbt.Tags
{
    public enum NbtTagType
    {
        TAG_Unknown = -255,
        TAG_End = 0,
        TAG_Byte,
        TAG_Short,
        TAG_Int,
        TAG_Long,
        TAG_Float,
        TAG_Double,
        TAG_Byte_Array,
        TAG_String,
        TAG_List,
        TAG_Compound,
    }
}
