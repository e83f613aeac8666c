/// <summary>
/// The item registry. Ids below 256 are blocks (BlockType values); a block that is not
/// registered here is a plain block and has no property. Items that are not blocks have ids from 256.
/// </summary>
public class Item
{
    /// <summary>
    /// ids run from 0 to ID_COUNT - 1
    /// </summary>
    public const int ID_COUNT = 512;

    public static Item waterBucket;
    public static Item woodSword;
    public static Item darkIronPickaxe;
    public static Item woodHoe;
    public static Item shears;
    public static Item bow;
    public static Item wand;
    public static Item arrow;
    public static Item compass;
    // the four indicators are consecutive, in IndicatorManager.Type order
    public static Item indicator;
    public static Item indicatorRed;
    public static Item indicatorYellow;
    public static Item indicatorBlue;
    public static Item emptyBucket;
    public static Item emptyBottle;
    public static Item milkBottle;
    public static Item wool;

    private static ItemCommonProperty[] properties = new ItemCommonProperty[ID_COUNT];

    // blocks that are named items: flowers, furniture and building blocks
    private static readonly ItemType[] blockItems =
    {
        ItemType.HongSeBaiHe, ItemType.JinSeHuaHe, ItemType.FengXianHuaHe, ItemType.XiaoHuShaLan,
        ItemType.DaHuaQiShaLan, ItemType.ShanYangDan, ItemType.ShanYangShi, ItemType.ShanYangSi,
        ItemType.BaiHuaQiShaLan, ItemType.ChaoHu, ItemType.ChaoHu1, ItemType.ChaoHu2,
        ItemType.HongHuaQiShaLan, ItemType.FengHuang, ItemType.FengHuang1, ItemType.FengHuang2,
        ItemType.BingXinBai, ItemType.BingXinHuang, ItemType.WuSeLianHuaBei, ItemType.XiangSeLianHuaBei,
        ItemType.HongHongGuo, ItemType.HuoYan, ItemType.TaoZi, ItemType.NvErYun,
        ItemType.ShuLei_3, ItemType.ShuLei_3_2, ItemType.ShuLei_3_3,

        ItemType.Furnace, ItemType.ChildFloor, ItemType.Grid, ItemType.TuNiao, ItemType.BingXiang,
        ItemType.YangrouBanjia, ItemType.DuJuanZhuang, ItemType.HongDengLong, ItemType.Chuizi,
        ItemType.DuanTou, ItemType.DaoLai, ItemType.DaoTengmiao, ItemType.JiaoDiZhuo, ItemType.YanZhang,
        ItemType.LiuRenJuShengTa, ItemType.ChunShengZhu, ItemType.JiarenXiaozhangfu,
        ItemType.JiarenXiaozhaoyun, ItemType.HzLight, ItemType.JiuPingZhuang, ItemType.LuHe,

        ItemType.Dirt, ItemType.FarmLand, ItemType.Stone, ItemType.Log, ItemType.House, ItemType.Chest,
        ItemType.Workbench, ItemType.HomeKey_1, ItemType.Glass,
    };

    public int id;

    private Item(int id, ItemCommonProperty property)
    {
        this.id = id;
        properties[id] = property;
    }

    /// <summary>
    /// Builds the item table; runs after the blocks are initialised.
    /// </summary>
    public static void Init()
    {
        properties = new ItemCommonProperty[ID_COUNT];

        for (int i = 0; i < blockItems.Length; i++)
        {
            properties[(int)blockItems[i]] = new ItemCommonProperty(ItemType.Blocks);
        }

        // poured through the block placer, so it is the water block's id
        waterBucket = new Item((int)BlockType.Water, new ItemCommonProperty(ItemType.Mis));

        // tools: damage and durability in Minecraft's manner
        woodSword = new Item(256, new ItemToolProperty(ToolType.Sword, ItemMaterial.Wood, 4f, 59));
        darkIronPickaxe = new Item(257, new ItemToolProperty(ToolType.Pickaxe, ItemMaterial.DarkIron, 4f, 250));

        arrow = new Item(258, new ItemCommonProperty(ItemType.Mis));
        compass = new Item(259, new ItemCommonProperty(ItemType.Mis));
        indicator = new Item(260, new ItemCommonProperty(ItemType.Mis));
        indicatorRed = new Item(261, new ItemCommonProperty(ItemType.Mis));
        indicatorYellow = new Item(262, new ItemCommonProperty(ItemType.Mis));
        indicatorBlue = new Item(263, new ItemCommonProperty(ItemType.Mis));
        emptyBucket = new Item(264, new ItemCommonProperty(ItemType.Mis));
        emptyBottle = new Item(265, new ItemCommonProperty(ItemType.Mis));
        milkBottle = new Item(266, new ItemFoodProperty(true, 4, 2.4f));
        wool = new Item(267, new ItemCommonProperty(ItemType.Mis));

        // the other tools the hand states handle (ids after the food)
        woodHoe = new Item(280, new ItemToolProperty(ToolType.Hoe, ItemMaterial.Wood, 1f, 59));
        shears = new Item(281, new ItemToolProperty(ToolType.Shears, ItemMaterial.DarkIron, 1f, 238));
        bow = new Item(282, new ItemToolProperty(ToolType.Bow, ItemMaterial.Wood, 1f, 384));
        wand = new Item(283, new ItemToolProperty(ToolType.Wand, ItemMaterial.Amethyst, 5f, 100));

        // wheat is fed to animals and planted, not eaten: a food block
        properties[(int)BlockType.Wheat] = new ItemFoodProperty(false, 0, 0f);

        // food: food points and saturation in Minecraft's manner
        AddFood(ItemType.YangRou, 2, 1.2f);
        AddFood(ItemType.KaoYangRou, 6, 9.6f);
        AddFood(ItemType.KaoYangRou_2, 6, 9.6f);
        AddFood(ItemType.MianBao, 5, 6f);
        AddFood(ItemType.MianBao1, 5, 6f);
        AddFood(ItemType.TaoZi1, 4, 2.4f);
        AddFood(ItemType.HongHua, 2, 1.2f);
        AddFood(ItemType.BaiHua, 2, 1.2f);
        AddFood(ItemType.HuangHua, 2, 1.2f);
        AddFood(ItemType.ShuLeiYu, 5, 6f);
        AddFood(ItemType.YangNai, 4, 2.4f);
        AddFood(ItemType.SaiMa, 6, 7.2f);
    }

    /// <summary>
    /// The property of an item, or null for a plain block (and for an unknown id).
    /// </summary>
    public static ItemCommonProperty GetItemProperty(int id)
    {
        if (id < 0 || id >= ID_COUNT)
        {
            return null;
        }
        return properties[id];
    }

    private static void AddFood(ItemType type, int foodLevelValue, float foodSaturationLevelValue)
    {
        properties[(int)type] = new ItemFoodProperty(true, foodLevelValue, foodSaturationLevelValue);
    }
}
