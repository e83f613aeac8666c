using UnityEngine;

public enum ItemType
{
    NULL_START = -1,
    
    ToolWeapons,
    Blocks,
    Food,
    Armor,
    Mis,
    
    // the tool category under the name HandHolder and HandState use
    Tool = ToolWeapons,

    // Item ids (World.cs compares them with item ids). Numbers from World.cs's comments; the
    // others are the ids Item.Init gives. Ids below 256 are block ids (BlockType values).
    // flowers
    HongSeBaiHe = 42,
    JinSeHuaHe = 8,
    FengXianHuaHe = 41,
    XiaoHuShaLan = 26,
    DaHuaQiShaLan = 25,
    ShanYangDan = (int)BlockType.Nature,
    ShanYangShi = (int)BlockType.Nature1,
    ShanYangSi = (int)BlockType.Nature2,
    BaiHuaQiShaLan = 23,
    ChaoHu = 38,
    ChaoHu1 = (int)BlockType.Nature3,
    ChaoHu2 = (int)BlockType.Nature4,
    HongHuaQiShaLan = 24,
    FengHuang = 39,
    FengHuang1 = (int)BlockType.Nature5,
    FengHuang2 = (int)BlockType.Nature6,
    BingXinBai = (int)BlockType.Nature7,
    BingXinHuang = (int)BlockType.Nature8,
    WuSeLianHuaBei = (int)BlockType.Nature9,
    XiangSeLianHuaBei = (int)BlockType.Nature10,
    HongHongGuo = 49,
    HuoYan = 34,
    TaoZi = 40,
    NvErYun = 43,
    ShuLei_3 = (int)BlockType.Nature11,
    ShuLei_3_2 = (int)BlockType.Nature12,
    ShuLei_3_3 = (int)BlockType.Nature13,
    // food (items, not blocks)
    YangRou = 268,
    KaoYangRou = 269,
    KaoYangRou_2 = 270,
    MianBao = 271,
    MianBao1 = 272,
    TaoZi1 = 273,
    HongHua = 274,
    BaiHua = 275,
    HuangHua = 276,
    ShuLeiYu = 277,
    YangNai = 278,
    SaiMa = 279,
    // furniture
    Furnace = (int)BlockType.Furnance,
    ChildFloor = (int)BlockType.Table,
    Grid = (int)BlockType.Chair,
    TuNiao = (int)BlockType.Clock,
    BingXiang = (int)BlockType.Photo,
    YangrouBanjia = (int)BlockType.Lamp,
    DuJuanZhuang = (int)BlockType.Furinature,
    HongDengLong = (int)BlockType.Stairs,
    Chuizi = (int)BlockType.Furinature1,
    DuanTou = (int)BlockType.Furinature2,
    DaoLai = (int)BlockType.Furinature3,
    DaoTengmiao = (int)BlockType.Furinature4,
    JiaoDiZhuo = (int)BlockType.Furinature5,
    YanZhang = (int)BlockType.Furinature6,
    LiuRenJuShengTa = (int)BlockType.Furinature7,
    ChunShengZhu = (int)BlockType.Furinature8,
    JiarenXiaozhangfu = (int)BlockType.Furinature9,
    JiarenXiaozhaoyun = (int)BlockType.Furinature10,
    HzLight = (int)BlockType.Furinature11,
    JiuPingZhuang = (int)BlockType.Furinature12,
    LuHe = (int)BlockType.Furinature13,
    // building blocks
    Dirt = 1,
    FarmLand = 5,
    Log = 16,
    House = 33,
    Chest = 44,
    Workbench = 45,
    HomeKey_1 = 33,
    Glass = (int)BlockType.Glass,
    Stone = 4,    // last: NULL_END keeps its value 5

    NULL_END
}
