/*
 * Builds a static table that maps each block type, cast to a byte, to one atlas rectangle per
 * face, and answers lookups from it. Awake runs init once. init calls SetBlock for each type with
 * an atlas index and a list of cell indices, and SetBlock resolves each cell through the holder
 * instance's atlasList and stores the result in blockMaterials. GetUVRect later reads that table
 * and, for one face of Leaves, randomly swaps in another face. The table, the random generator and
 * the init flag are static and shared by every caller, and GetUVRect depends on init having run
 * first.
 */
using System;
using UnityEngine;

/// <summary>
/// 方块材质对象持有者
/// </summary>
public class BlockMaterialHolder : MonoInstance<BlockMaterialHolder>
{
    /// <summary>
    /// 图集列表，每个图集包含不同的图片信息
    /// </summary>
    public AtlasTexture[] atlasList;

    /// <summary>
    /// 在图集中对应某一坐标单位（相当于一小块图片）的信息
    /// </summary>
    public static BlockMaterial[] blockMaterials = new BlockMaterial[256];

    /// <summary>
    /// 始终开启的方块材质播放
    /// </summary>
    public Material[] materials;

    /// <summary>
    /// 下落时的方块材质播放
    /// </summary>
    public Material[] fallMaterials;

    /// <summary>
    /// 是否以及被初始化
    /// </summary>
    private static bool hasInit = false;

    /// <summary>
    /// 材质的数目
    /// </summary>
    public int materialCount;

    /// <summary>
    /// 方块纹理打包器对象
    /// </summary>
    public BlockTexturePacker texturePacker;

    /// <summary>
    /// System.random对象
    /// </summary>
    private static System.Random rd;

    void Awake()
    {
        // base.Awake runs before init because the SetBlock calls inside init read atlasList
        // through MonoInstance<BlockMaterialHolder>.instance and not through this. That accessor
        // must already return a holder whose atlasList is assigned.
        base.Awake();
        // init is static and guarded by hasInit, so a second holder's Awake leaves the table built
        // by the first holder untouched. The rects come from whatever atlases the instance held at
        // the first call.
        init();
    }

    /// <summary>
    /// 获取某一方块类型某一面的信息（在图集中存储的对应一小块坐标信息）
    /// </summary>
    public static Rect GetUVRect(BlockType _type, int uvIdx)
    {
        // Only Leaves get the random swap. Every other type, CorrodedLeaves included, returns the
        // stored rect for uvIdx unchanged.
        if (_type == BlockType.Leaves)
        {
            //树叶有时候自定义不要外边两边（树叶background的里两个对象）
            int ra = rd.Next();
            // rd.Next returns a non-negative int, so ra % 2 is 0 or 1 and the swap happens on
            // about half the calls. For example, ra = 42 turns a request for position 1 into
            // position 0, while ra = 7 keeps position 1. Positions other than 1 are never swapped.
            if (uvIdx == 1 && ra % 2 == 0)
            {
                // Leaves is registered as {29, 10, 30} on atlas 2, so this returns atlas 2 cell 29
                // in place of cell 10 for this call only. The stored table does not change, so
                // repeated calls for the same face can return different rects.
                uvIdx = 0;
            }
        }

        // The byte cast picks the slot that SetBlock filled for this type. A type never passed to
        // SetBlock has a null slot, and the .uvs access throws NullReferenceException. A uvIdx at
        // or beyond the number of indices the type was registered with throws
        // IndexOutOfRangeException, for example 2 for BerryTree, which has two. Before init runs,
        // every slot is still null and rd is null, so any call throws.
        return blockMaterials[(byte)_type].uvs[uvIdx];
    }

    /// <summary>
    /// The method is public and static, but its SetBlock calls read atlases through
    /// MonoInstance&lt;BlockMaterialHolder&gt;.instance. It can only build the table once that
    /// instance exposes a filled atlasList.
    /// </summary>
    public static void init()
    {
        if (!hasInit)
        {
            // The flag is set before any registration. If a SetBlock call throws partway, later
            // init calls return at once and every type after the failing call stays unregistered.
            hasInit = true;

            // One generator is created here and shared by every GetUVRect call. Until this line
            // runs, rd is null.
            rd = new System.Random();

            //Top,Side,Bottom 顶部，侧面，底部
            int[] uvIndex = new int[] {3,4,11};
            // Each array lists cell indices in face order, and the second argument is the
            // atlasList index used for all of them. GrassLand resolves to atlas 2 cells 3, 4 and
            // 11 for positions 0, 1 and 2. These positions line up with BlockFace Top = 0, Side =
            // 1 and Bottom = 2 in Enums.
            SetBlock(BlockType.GrassLand, 2, uvIndex);//草方块

            int[] uvIndex13 = new int[] {16, 11, 11, 17};
            // Four indices give FarmLand four rects, so position 3 (the value of BlockFace.Front)
            // is valid for it and resolves to atlas 2 cell 17. Three-entry types accept only 0 to
            // 2.
            SetBlock(BlockType.FarmLand, 2, uvIndex13);//开垦泥土

            int[] uvIndex12 = new int[] {11, 11, 11};
            SetBlock(BlockType.Dirt, 2, uvIndex12);//泥土

            int[] uvIndex14 = new int[] {0, 0, 0};
            // All three positions use the same cell, so every face of Water gets the same atlas 1
            // rect. WaterStill further down uses the same atlas and cell, so it ends up with an
            // equal rect.
            SetBlock(BlockType.Water, 1, uvIndex14);//水

            int[] uvIndex15 = new int[] {29, 10, 30};
            // These values drive the swap in GetUVRect. Position 1 (cell 10) may be replaced by
            // position 0 (cell 29), while position 2 (cell 30) is always returned as stored.
            SetBlock(BlockType.Leaves, 2, uvIndex15);//常规树叶

            int[] uvIndex151 = new int[] {10,10, 10 };
            // CorrodedLeaves stores cell 10 on every face and does not match the Leaves check in
            // GetUVRect, so its rects never vary between calls.
            SetBlock(BlockType.CorrodedLeaves, 2, uvIndex151);

            int[] uvIndex26 = new int[] {47, 47, 47};
            // Stone resolves to atlas 8 cell 47, the same rect New_Wood_48 gets further down. The
            // table stores resolved rects, not a link between types, so the two entries are
            // independent copies.
            SetBlock(BlockType.Stone, 8, uvIndex26);//石头

            int[] uvIndex23 = new int[] {22, 22, 22};
            SetBlock(BlockType.RedBrick, 2, uvIndex23);//红砖

            int[] uvIndex28 = new int[] {22, 22, 22};
            SetBlock(BlockType.GreyBrick, 2, uvIndex28);//灰砖

            int[] uvIndex29 = new int[] {5, 6, 5};
            // Wood shares cell 5 for positions 0 and 2 and uses cell 6 only at position 1, so its
            // top and bottom rects are equal.
            SetBlock(BlockType.Wood, 2, uvIndex29);//原木

            int[] uvIndex3 = new int[] {7, 7, 7};
            SetBlock(BlockType.Sand, 2, uvIndex3);//沙子

            int[] uvIndex4 = new int[] {12, 12, 12};
            SetBlock(BlockType.Snow, 2, uvIndex4);//雪

            int[] uvIndex24 = new int[] {12, 12, 12};
            SetBlock(BlockType.SolidSnow, 2, uvIndex24);//硬雪

            int[] uvIndex5 = new int[] {0, 1, 2};//Cactus
            SetBlock(BlockType.Cactus, 2, uvIndex5);//仙人掌

            int[] uvIndex7 = new int[] {1, 1, 1};
            // Cell numbers are local to an atlas. Ladder's cell 1 on atlas 0 is a different rect
            // from Cactus's cell 1 on atlas 2, so an entry is defined only by the atlas index and
            // the cell together.
            SetBlock(BlockType.Ladder, 0, uvIndex7);//梯子

            int[] uvIndex10 = new int[] {0, 0, 0};
            SetBlock(BlockType.Grass, 0, uvIndex10);//草

            int[] uvIndex9 = new int[] {21, 21, 21};
            // Fence uses atlas 9 cell 21 on every face. FenceGate further down registers the same
            // atlas and cell, so both types resolve to equal rects.
            SetBlock(BlockType.Fence, 9, uvIndex9);//栅栏

            int[] uvIndex8 = new int[] {15, 14, 23};
            SetBlock(BlockType.Torch, 2, uvIndex8);//火把

            int[] uvIndex11 = new int[] {0, 0, 0};
            SetBlock(BlockType.Fire, 3, uvIndex11);//火

            int[] uvIndex16 = new int[] {2, 3, 4, 5, 6};
            // Wheat lists five cells, which gives positions 0 to 4 on atlas 0. Positions 3 and 4
            // are valid here but would be rejected for three-entry types.
            SetBlock(BlockType.Wheat, 0, uvIndex16);//麦子

            int[] uvIndex17 = new int[] {0, 0, 0};
            SetBlock(BlockType.WaterFlow, 4, uvIndex17);//水流

            int[] uvIndex18 = new int[] {0, 0, 0};
            SetBlock(BlockType.WaterStill, 1, uvIndex18);//水静止

            int[] uvIndex19 = new int[] {0, 0, 0};
            SetBlock(BlockType.Glass, 5, uvIndex19);//玻璃

            int[] uvIndex20 = new int[] {0, 0, 0};
            SetBlock(BlockType.LavaFlow, 6, uvIndex20);//岩浆流

            int[] uvIndex21 = new int[] {0, 0, 0};
            SetBlock(BlockType.LavaStill, 6, uvIndex21);

            int[] uvIndex22 = new int[] {8, 8, 8};
            SetBlock(BlockType.BedRock, 2, uvIndex22);

            // Ice uses three different atlas 2 cells: 12 at position 0, 13 at position 1 and 11 at
            // position 2. Cell 11 on atlas 2 is also Dirt's cell, so Ice's bottom rect equals
            // every Dirt rect.
            int[] uvIndex25 = new int[] {12, 13, 11};
            SetBlock(BlockType.Ice, 2, uvIndex25);

            int[] uvIndex27 = new int[] {7,7,7 };             
            SetBlock(BlockType.SandStone, 2, uvIndex27);  

            int[] uvIndex30 = new int[] {10, 10, 10};
            SetBlock(BlockType.Flower, 0, uvIndex30);

            int[] uvIndex31 = new int[] {11, 11, 11};
            SetBlock(BlockType.Mushroom, 0, uvIndex31);

            int[] uvIndex32 = new int[] {12, 12, 12};
            SetBlock(BlockType.WaterLily, 0, uvIndex32);

            int[] uvIndex33 = new int[] {13, 13, 13};
            SetBlock(BlockType.WaterLilyPad, 0, uvIndex33);

            int[] uvIndex34 = new int[] {14, 14, 14};
            SetBlock(BlockType.Vine, 0, uvIndex34);

            int[] uvIndex35 = new int[] {27, 27, 27};
            SetBlock(BlockType.Sunflower, 0, uvIndex35);

            int[] uvIndex36 = new int[] {23, 23, 23};
            SetBlock(BlockType.Clove, 0, uvIndex36);

            int[] uvIndex37 = new int[] {24, 24, 24};
            SetBlock(BlockType.Carnation, 0, uvIndex37);        

            int[] uvIndex41 = new int[] {25, 25, 25};
            SetBlock(BlockType.Reed, 0, uvIndex41);   

            int[] uvIndex38 = new int[] {26, 26, 26};
            SetBlock(BlockType.Rose, 0, uvIndex38);

            int[] uvIndex33_1 = new int[] {32, 32, 32};
            SetBlock(BlockType.LightFlower, 0, uvIndex33_1);

            int[] uvIndex33_2 = new int[] {18, 18, 18};
            SetBlock(BlockType.MagicCrystal, 2, uvIndex33_2);

            int[] uvIndex33_3 = new int[] {19, 19, 19};
            SetBlock(BlockType.DarkIron, 2, uvIndex33_3);

            int[] uvIndex33_4 = new int[] {20, 20, 20};
            SetBlock(BlockType.Gold, 2, uvIndex33_4);

            int[] uvIndex33_5 = new int[] {21, 21, 21};
            SetBlock(BlockType.Amethyst, 2, uvIndex33_5);

            int[] uvIndex39 = new int[] {0, 1, 0, 2, 1};
            // Five entries on atlas 7. Positions 0 and 2 both use cell 0, and positions 1 and 4
            // both use cell 1, so each of those pairs resolves to one shared rect.
            SetBlock(BlockType.CraftingTable, 7, uvIndex39);//合成工作台

            int[] uvIndex40 = new int[] {3, 4, 3, 5, 4, 6};
            // Six entries cover positions 0 to 5, which matches the BlockFace range up to Extra =
            // 5. Oven below follows the same layout with its own atlas 7 cells.
            SetBlock(BlockType.Furnance, 7, uvIndex40);//熔炼炉

            int[] uvIndex41_1 = new int[] {19, 20, 19, 21, 20, 22};
            SetBlock(BlockType.Oven, 7, uvIndex41_1);   

            int[] uvIndex42 = new int[] {11, 11, 11};
            SetBlock(BlockType.Portal, 7, uvIndex42);

            int[] uvIndex42_1 = new int[] {11, 11, 11};
            SetBlock(BlockType.PortalBoss, 7, uvIndex42_1);

            int[] uvIndex43 = new int[] {12, 12, 12, 13};
            // PortalBase has four rects: cell 12 at positions 0 to 2 and cell 13 at position 3.
            SetBlock(BlockType.PortalBase, 7, uvIndex43);

            int[] uvIndex44 = new int[] {15, 16, 15, 17, 18};
            // Chest gets five rects on atlas 7, with cell 17 at position 3 and cell 18 at position
            // 4.
            SetBlock(BlockType.Chest, 7, uvIndex44);

            int[] uvIndex45 = new int[] {29, 28, 29};
            SetBlock(BlockType.WoodDoorTop, 0, uvIndex45);

            int[] uvIndex46 = new int[] {29, 30, 29};
            // WoodDoor differs from WoodDoorTop only at position 1 (cell 30 against 28). Positions
            // 0 and 2 share atlas 0 cell 29 in both.
            SetBlock(BlockType.WoodDoor, 0, uvIndex46);

            int[] uvIndex47 = new int[] {9, 37, 9};
            SetBlock(BlockType.IronDoorTop, 0, uvIndex47);        

            int[] uvIndex48 = new int[] {9, 36, 9};
            SetBlock(BlockType.IronDoor, 0, uvIndex48);

            int[] uvIndex52 = new int[] {21, 21, 21};
            SetBlock(BlockType.FenceGate, 9, uvIndex52);          

            int[] uvIndex53 = new int[] {14, 14, 14};
            SetBlock(BlockType.WoodPlank, 7, uvIndex53);//原木地板

            int[] uvIndex54 = new int[] {16, 17, 20};
            SetBlock(BlockType.BedHead, 0, uvIndex54);

            int[] uvIndex55 = new int[] {18, 19, 20};
            SetBlock(BlockType.BedFeet, 0, uvIndex55);

            int[] uvIndex56 = new int[] {7, 7, 7};
            SetBlock(BlockType.Sapling, 0, uvIndex56);

            int[] uvIndex59 = new int[] {33, 34, 8};
            SetBlock(BlockType.Sugarbeet, 0, uvIndex59);

            int[] uvIndex60 = new int[] {21, 22};
            // BerryTree has only two rects, so GetUVRect accepts just positions 0 and 1 for it.
            SetBlock(BlockType.BerryTree, 0, uvIndex60);

            int[] uvWhiteWood = new int[] {24, 24, 24};
            SetBlock(BlockType.WhiteWood, 2, uvWhiteWood);

            int[] uvYellowWood = new int[] {24, 24, 24};
            SetBlock(BlockType.YellowWood, 2, uvYellowWood);

            int[] uvRedWood = new int[] {24, 24, 24};
            SetBlock(BlockType.RedWood, 2, uvRedWood);

            int[] uvGreenWood = new int[] {24, 24, 24};
            SetBlock(BlockType.GreenWood, 2, uvGreenWood);

            int[] uvBlueWood = new int[] {24, 24, 24};
            SetBlock(BlockType.BlueWood, 2, uvBlueWood);

            int[] uvPurpleWood = new int[] {24, 24, 24};
            SetBlock(BlockType.PurpleWood, 2, uvPurpleWood);

            int[] uvBlackWood = new int[] {24, 24, 24};
            SetBlock(BlockType.BlackWood, 2, uvBlackWood);

            int[] uvOrangeWood = new int[] {24, 24, 24};
            SetBlock(BlockType.OrangeWood, 2, uvOrangeWood);

            int[] uvCorrodedDirt = new int[] {27, 28, 28};
            SetBlock(BlockType.CorrodedDirt, 2, uvCorrodedDirt);

            int[] uvCorrodedDirtLight = new int[] {26, 26, 26};
            SetBlock(BlockType.CorrodedDirtLight, 2, uvCorrodedDirtLight);

            int[] uvCorrodedDirtSurface = new int[] {27, 25, 28};
            SetBlock(BlockType.CorrodedDirtSurface, 2, uvCorrodedDirtSurface);

            int[] uv1_1 = new int[] { 0, 0, 0 };
            // New_Wood_1 to New_Wood_64 each use atlas 8, with a cell number one below the type's
            // suffix on all faces. For example, New_Wood_1 gets cell 0 and New_Wood_64 gets cell
            // 63, so atlas 8 must provide at least 64 cells for this run to finish.
            SetBlock(BlockType.New_Wood_1, 8, uv1_1);

            int[] uv1_2 = new int[] { 1, 1, 1 };
            SetBlock(BlockType.New_Wood_2, 8, uv1_2);

            int[] uv1_3 = new int[] { 2, 2, 2 };
            SetBlock(BlockType.New_Wood_3, 8, uv1_3);

            int[] uv1_4 = new int[] { 3, 3, 3 };
            SetBlock(BlockType.New_Wood_4, 8, uv1_4);

            int[] uv1_5 = new int[] { 4, 4, 4 };
            SetBlock(BlockType.New_Wood_5, 8, uv1_5);

            int[] uv1_6 = new int[] { 5, 5, 5 };
            SetBlock(BlockType.New_Wood_6, 8, uv1_6);

            int[] uv1_7 = new int[] { 6, 6, 6 };
            SetBlock(BlockType.New_Wood_7, 8, uv1_7);

            int[] uv1_8 = new int[] { 7, 7, 7 };
            SetBlock(BlockType.New_Wood_8, 8, uv1_8);

            int[] uv1_9 = new int[] { 8, 8, 8 };
            SetBlock(BlockType.New_Wood_9, 8, uv1_9);

            int[] uv1_10 = new int[] { 9, 9, 9 };
            SetBlock(BlockType.New_Wood_10, 8, uv1_10);

            int[] uv1_11 = new int[] { 10, 10, 10 };
            SetBlock(BlockType.New_Wood_11, 8, uv1_11);

            int[] uv1_12 = new int[] { 11, 11, 11 };
            SetBlock(BlockType.New_Wood_12, 8, uv1_12);

            int[] uv1_13 = new int[] { 12, 12, 12 };
            SetBlock(BlockType.New_Wood_13, 8, uv1_13);

            int[] uv1_14 = new int[] { 13, 13, 13 };
            SetBlock(BlockType.New_Wood_14, 8, uv1_14);

            int[] uv1_15 = new int[] { 14, 14, 14 };
            SetBlock(BlockType.New_Wood_15, 8, uv1_15);

            int[] uv1_16 = new int[] { 15, 15, 15 };
            SetBlock(BlockType.New_Wood_16, 8, uv1_16);

            int[] uv1_17 = new int[] { 16, 16, 16 };
            SetBlock(BlockType.New_Wood_17, 8, uv1_17);

            int[] uv1_18 = new int[] { 17, 17, 17 };
            SetBlock(BlockType.New_Wood_18, 8, uv1_18);

            int[] uv1_19 = new int[] { 18, 18, 18 };
            SetBlock(BlockType.New_Wood_19, 8, uv1_19);

            int[] uv1_20 = new int[] { 19, 19, 19 };
            SetBlock(BlockType.New_Wood_20, 8, uv1_20);

            int[] uv1_21 = new int[] { 20, 20, 20 };
            SetBlock(BlockType.New_Wood_21, 8, uv1_21);

            int[] uv1_22 = new int[] { 21, 21, 21 };
            SetBlock(BlockType.New_Wood_22, 8, uv1_22);

            int[] uv1_23 = new int[] { 22,22, 22 };
            SetBlock(BlockType.New_Wood_23, 8, uv1_23);

            int[] uv1_24 = new int[] { 23, 23, 23 };
            SetBlock(BlockType.New_Wood_24, 8, uv1_24);

            int[] uv1_25 = new int[] { 24, 24, 24 };
            SetBlock(BlockType.New_Wood_25, 8, uv1_25);

            int[] uv1_26 = new int[] { 25, 25, 25 };
            SetBlock(BlockType.New_Wood_26, 8, uv1_26);

            int[] uv1_27 = new int[] { 26, 26, 26 };
            SetBlock(BlockType.New_Wood_27, 8, uv1_27);

            int[] uv1_28 = new int[] { 27, 27, 27 };
            SetBlock(BlockType.New_Wood_28, 8, uv1_28);

            int[] uv1_29 = new int[] { 28, 28, 28 };
            SetBlock(BlockType.New_Wood_29, 8, uv1_29);

            int[] uv1_30 = new int[] { 29, 29, 29 };
            SetBlock(BlockType.New_Wood_30, 8, uv1_30);

            int[] uv1_31 = new int[] { 30, 30, 30 };
            SetBlock(BlockType.New_Wood_31, 8, uv1_31);

            int[] uv1_32 = new int[] { 31, 31, 31 };
            SetBlock(BlockType.New_Wood_32, 8, uv1_32);

            int[] uv1_33 = new int[] { 32, 32, 32 };
            SetBlock(BlockType.New_Wood_33, 8, uv1_33);

            int[] uv1_34 = new int[] { 33, 33, 33 };
            SetBlock(BlockType.New_Wood_34, 8, uv1_34);

            int[] uv1_35 = new int[] { 34, 34, 34 };
            SetBlock(BlockType.New_Wood_35, 8, uv1_35);

            int[] uv1_36 = new int[] { 35, 35, 35 };
            SetBlock(BlockType.New_Wood_36, 8, uv1_36);

            int[] uv1_37 = new int[] { 36, 36, 36 };
            SetBlock(BlockType.New_Wood_37, 8, uv1_37);

            int[] uv1_38 = new int[] { 37, 37, 37 };
            SetBlock(BlockType.New_Wood_38, 8, uv1_38);

            int[] uv1_39 = new int[] { 38, 38, 38 };
            SetBlock(BlockType.New_Wood_39, 8, uv1_39);

            int[] uv1_40 = new int[] { 39, 39, 39 };
            SetBlock(BlockType.New_Wood_40, 8, uv1_40);

            int[] uv1_41 = new int[] { 40, 40, 40 };
            SetBlock(BlockType.New_Wood_41, 8, uv1_41);

            int[] uv1_42 = new int[] { 41, 41, 41 };
            SetBlock(BlockType.New_Wood_42, 8, uv1_42);

            int[] uv1_43 = new int[] { 42, 42, 42 };
            SetBlock(BlockType.New_Wood_43, 8, uv1_43);

            int[] uv1_44 = new int[] { 43, 43, 43 };
            SetBlock(BlockType.New_Wood_44, 8, uv1_44);

            int[] uv1_45 = new int[] { 44, 44,44 };
            SetBlock(BlockType.New_Wood_45, 8, uv1_45);

            int[] uv1_46 = new int[] { 45, 45, 45 };
            SetBlock(BlockType.New_Wood_46, 8, uv1_46);

            int[] uv1_47 = new int[] { 46, 46, 46 };
            SetBlock(BlockType.New_Wood_47, 8, uv1_47);

            int[] uv1_48 = new int[] { 47, 47, 47 };
            SetBlock(BlockType.New_Wood_48, 8, uv1_48);

            int[] uv1_49 = new int[] { 48, 48, 48 };
            SetBlock(BlockType.New_Wood_49, 8, uv1_49);

            int[] uv1_50 = new int[] { 49, 49, 49 };
            SetBlock(BlockType.New_Wood_50, 8, uv1_50);

            int[] uv1_51 = new int[] { 50, 50, 50 };
            SetBlock(BlockType.New_Wood_51, 8, uv1_51);

            int[] uv1_52 = new int[] { 51, 51, 51 };
            SetBlock(BlockType.New_Wood_52, 8, uv1_52);

            int[] uv1_53 = new int[] { 52, 52, 52 };
            SetBlock(BlockType.New_Wood_53, 8, uv1_53);

            int[] uv1_54 = new int[] { 53, 53, 53 };
            SetBlock(BlockType.New_Wood_54, 8, uv1_54);

            int[] uv1_55 = new int[] { 54, 54, 54 };
            SetBlock(BlockType.New_Wood_55, 8, uv1_55);

            int[] uv1_56 = new int[] { 55, 55, 55 };
            SetBlock(BlockType.New_Wood_56, 8, uv1_56);

            int[] uv1_57 = new int[] { 56, 56, 56 };
            SetBlock(BlockType.New_Wood_57, 8, uv1_57);

            int[] uv1_58 = new int[] { 57, 57, 57 };
            SetBlock(BlockType.New_Wood_58, 8, uv1_58);

            int[] uv1_59 = new int[] { 58, 58, 58 };
            SetBlock(BlockType.New_Wood_59, 8, uv1_59);

            int[] uv1_60 = new int[] { 59, 59, 59 };
            SetBlock(BlockType.New_Wood_60, 8, uv1_60);

            int[] uv1_61 = new int[] { 60, 60, 60 };
            SetBlock(BlockType.New_Wood_61, 8, uv1_61);

            int[] uv1_62 = new int[] { 61, 61, 61 };
            SetBlock(BlockType.New_Wood_62, 8, uv1_62);

            int[] uv1_63 = new int[] { 62, 62, 62 };
            SetBlock(BlockType.New_Wood_63, 8, uv1_63);

            int[] uv1_64 = new int[] { 63, 63, 63 };
            SetBlock(BlockType.New_Wood_64, 8, uv1_64);

            int[] uv2_1 = new int[] { 3, 11, 11 };
            // From New_Wood_65 on, the atlas index switches between 9 and 8 from type to type. The
            // first five entries use a distinct cell at position 0 and one shared cell at
            // positions 1 and 2. For example, {3, 11, 11} gives position 0 cell 3 and positions 1
            // and 2 cell 11.
            SetBlock(BlockType.New_Wood_65, 9, uv2_1 );

            int[] uv2_2 = new int[] { 4, 12, 12 };
            SetBlock(BlockType.New_Wood_66, 9, uv2_2);

            int[] uv2_3 = new int[] { 5, 13, 13 };
            SetBlock(BlockType.New_Wood_67, 9, uv2_3);

            int[] uv2_4 = new int[] {6, 14, 14 };
            SetBlock(BlockType.New_Wood_68, 9, uv2_4);

            int[] uv2_5 = new int[] { 7, 15, 15 };
            SetBlock(BlockType.New_Wood_69, 9, uv2_5);

            int[] uv2_6 = new int[] { 19, 19, 19 };
            SetBlock(BlockType.New_Wood_70, 9, uv2_6);

            int[] uv2_7 = new int[] { 20, 20, 20 };
            SetBlock(BlockType.New_Wood_71, 9, uv2_7);

            int[] uv2_8 = new int[] { 21, 21, 21 };
            SetBlock(BlockType.New_Wood_72, 9, uv2_8);

            int[] uv2_9 = new int[] { 22, 22, 22 };
            SetBlock(BlockType.New_Wood_73, 9, uv2_9);

            int[] uv2_10 = new int[] { 23, 23, 23 };
            SetBlock(BlockType.New_Wood_74, 9, uv2_10);

            int[] uv2_11 = new int[] { 27, 27, 27 };
            SetBlock(BlockType.New_Wood_75, 9, uv2_11);

            int[] uv2_12 = new int[] { 28, 28, 28 };
            SetBlock(BlockType.New_Wood_76, 9, uv2_12);

            int[] uv2_13 = new int[] { 29, 29, 29 };
            SetBlock(BlockType.New_Wood_77, 9, uv2_13);

            int[] uv2_14 = new int[] { 30, 30, 30 };
            SetBlock(BlockType.New_Wood_78, 9, uv2_14);

            int[] uv2_15 = new int[] { 31, 31, 31 };
            SetBlock(BlockType.New_Wood_79, 9, uv2_15);

            int[] uv2_16 = new int[] { 35, 35, 35 };
            SetBlock(BlockType.New_Wood_80, 9, uv2_16);

            int[] uv2_17 = new int[] { 36, 36, 36 };
            SetBlock(BlockType.New_Wood_81, 9, uv2_17);

            int[] uv2_18 = new int[] { 37, 37, 37 };
            SetBlock(BlockType.New_Wood_82, 9, uv2_18);

            int[] uv2_19 = new int[] { 38, 38, 38 };
            SetBlock(BlockType.New_Wood_83, 9, uv2_19);

            int[] uv2_20 = new int[] { 39, 39, 39 };
            SetBlock(BlockType.New_Wood_84, 9, uv2_20);

            int[] uv2_21 = new int[] { 43, 43, 43 };
            SetBlock(BlockType.New_Wood_85, 9, uv2_21);

            int[] uv2_22 = new int[] { 44, 44, 44 };
            SetBlock(BlockType.New_Wood_86, 9, uv2_22);

            int[] uv2_23 = new int[] { 45, 45, 45 };
            SetBlock(BlockType.New_Wood_87, 9, uv2_23);

            int[] uv2_24 = new int[] { 46, 46, 46 };
            SetBlock(BlockType.New_Wood_88, 9, uv2_24);

            int[] uv2_25 = new int[] { 47, 47, 47 };
            SetBlock(BlockType.New_Wood_89, 9, uv2_25);

            int[] uv2_26 = new int[] { 51, 51, 51 };
            SetBlock(BlockType.New_Wood_90, 9, uv2_26);

            int[] uv2_27 = new int[] { 52, 52, 52 };
            SetBlock(BlockType.New_Wood_91, 9, uv2_27);

            int[] uv2_28 = new int[] { 53, 53, 53 };
            SetBlock(BlockType.New_Wood_92, 9, uv2_28);

            int[] uv2_29 = new int[] { 54, 54, 54 };
            SetBlock(BlockType.New_Wood_93, 9, uv2_29);

            int[] uv2_30 = new int[] { 55, 55, 55 };
            SetBlock(BlockType.New_Wood_94, 9, uv2_30);

            int[] uv2_31 = new int[] { 30, 30, 30 };
            SetBlock(BlockType.New_Wood_95, 9, uv2_31);

            int[] uv2_32 = new int[] { 31, 31, 31 };
            SetBlock(BlockType.New_Wood_96, 9, uv2_32);

            int[] uv2_33 = new int[] { 32, 32, 32 };
            SetBlock(BlockType.New_Wood_97, 9, uv2_33);

            int[] uv2_34 = new int[] { 33, 33, 33 };
            SetBlock(BlockType.New_Wood_98, 9, uv2_34);

            int[] uv2_35 = new int[] { 34, 34, 34 };
            SetBlock(BlockType.New_Wood_99, 9, uv2_35);

            int[] uv2_36 = new int[] { 37, 37, 37 };
            SetBlock(BlockType.New_Wood_100, 8, uv2_36);

            int[] uv2_37 = new int[] { 36, 36, 36 };
            SetBlock(BlockType.New_Wood_101, 9, uv2_37);

            int[] uv2_38 = new int[] {14, 14, 14 };
            SetBlock(BlockType.New_Wood_102, 8, uv2_38);

            int[] uv2_39 = new int[] { 56, 56, 56 };
            SetBlock(BlockType.New_Wood_103, 8, uv2_39);

            int[] uv2_40 = new int[] { 55, 55, 55 };
            SetBlock(BlockType.New_Wood_104, 8, uv2_40);

            int[] uv2_41 = new int[] { 60, 60, 60 };
            SetBlock(BlockType.New_Wood_105, 8, uv2_41);

            int[] uv2_42 = new int[] { 28, 28, 28 };
            SetBlock(BlockType.New_Wood_106, 8, uv2_42);

            int[] uv2_43 = new int[] { 42, 42, 42 };
            SetBlock(BlockType.New_Wood_107, 9, uv2_43);

            int[] uv2_44 = new int[] { 43, 43, 43 };
            SetBlock(BlockType.New_Wood_108, 9, uv2_44);

            int[] uv2_45 = new int[] { 5, 5, 5 };
            SetBlock(BlockType.New_Wood_109, 8, uv2_45);

            int[] uv2_46 = new int[] { 6, 63, 63 };
            SetBlock(BlockType.New_Wood_110, 8, uv2_46);

            int[] uv2_47 = new int[] { 46, 46, 46 };
            SetBlock(BlockType.New_Wood_111, 9, uv2_47);

            int[] uv2_48 = new int[] {47, 47, 47 };
            SetBlock(BlockType.New_Wood_112, 9, uv2_48);

            int[] uv2_49 = new int[] { 3, 3, 3 };
            SetBlock(BlockType.New_Wood_113, 8, uv2_49);

            int[] uv2_50 = new int[] { 36, 36, 36 };
            SetBlock(BlockType.New_Wood_114, 8, uv2_50);

            int[] uv2_51 = new int[] { 53, 53, 53 };
            SetBlock(BlockType.New_Wood_115, 8, uv2_51);

            int[] uv2_52 = new int[] { 45, 45, 45 };
            SetBlock(BlockType.New_Wood_116, 8, uv2_52);

            int[] uv2_53 = new int[] { 52, 52, 52 };
            SetBlock(BlockType.New_Wood_117, 9, uv2_53);

            int[] uv2_54 = new int[] { 53, 53, 53 };
            SetBlock(BlockType.New_Wood_118, 9, uv2_54);

            int[] uv2_55 = new int[] { 54, 54, 54 };
            SetBlock(BlockType.New_Wood_119, 9, uv2_55);

            int[] uv2_56 = new int[] {55, 55, 55 };
            SetBlock(BlockType.New_Wood_120, 9, uv2_56);

            int[] uv2_57 = new int[] { 11, 11, 11 };
            SetBlock(BlockType.New_Wood_121, 8, uv2_57);

            int[] uv2_58 = new int[] { 57, 57, 57 };
            SetBlock(BlockType.New_Wood_122, 9, uv2_58);

            int[] uv2_59 = new int[] { 61, 61, 61 };
            SetBlock(BlockType.New_Wood_123, 8, uv2_59);

            int[] uv2_60 = new int[] { 59, 59, 59 };
            SetBlock(BlockType.New_Wood_124, 9, uv2_60);

            int[] uv2_61 = new int[] { 13, 13, 13 };
            SetBlock(BlockType.New_Wood_125, 8, uv2_61);

            int[] uv2_62 = new int[] { 61, 61, 61 };
            SetBlock(BlockType.New_Wood_126, 9, uv2_62);

            int[] uv2_631 = new int[] { 62, 62, 62 };
            SetBlock(BlockType.New_Wood_126, 9, uv2_631);

            int[] uv2_632 = new int[] { 63, 63, 63 };
            SetBlock(BlockType.New_Wood_127, 9, uv2_632);

            int[] uv4_1 = new int[] {0, 0, 0 };
            // The Nature types all use atlas 11. Several of them, such as Nature1 with {5, 1, 1},
            // put a separate cell at position 0 and repeat one cell at positions 1 and 2.
            SetBlock(BlockType.Nature, 11, uv4_1);

            int[] uv4_2 = new int[] {5,1,1 };
            SetBlock(BlockType.Nature1, 11, uv4_2);


            int[] uv4_3 = new int[] {6, 2, 2 };
            SetBlock(BlockType.Nature2, 11, uv4_3);

            int[] uv4_4 = new int[] {7, 3, 3 };
            SetBlock(BlockType.Nature3, 11, uv4_4);

            int[] uv4_5 = new int[] {4, 4, 4 };
            SetBlock(BlockType.Nature4, 11, uv4_5);

            int[] uv4_6 =new int[] {8, 8, 8 };
            SetBlock(BlockType.Nature5, 11, uv4_6);

            int[] uv4_7 = new int[] {13, 9, 9 };
            SetBlock(BlockType.Nature6, 11, uv4_7);

            int[] uv4_8 = new int[] {14, 10, 10 };
            SetBlock(BlockType.Nature7, 11, uv4_8);

            int[] uv4_9 = new int[] {15, 11, 11 };
            SetBlock(BlockType.Nature8, 11, uv4_9);

            int[] uv4_10 = new int[] {12, 12, 12 };
            SetBlock(BlockType.Nature9, 11, uv4_10);

            int[] uv4_11 = new int[] {16, 16, 16 };
            SetBlock(BlockType.Nature10, 11, uv4_11);

            int[] uv4_12 = new int[] {17, 17, 17 };
            SetBlock(BlockType.Nature11, 11, uv4_12);

            int[] uv4_13 = new int[] {18, 18, 18 };
            SetBlock(BlockType.Nature12, 11, uv4_13);


            int[] uv4_14 = new int[] {19, 19, 19 };
            SetBlock(BlockType.Nature13, 11, uv4_14);

            //家具
            int[] uv5_1 = new int[] {3, 7, 3 };
            // Table and Chair register identical atlas 10 cells {3, 7, 3}, so they resolve to the
            // same three rects, with positions 0 and 2 sharing cell 3.
            SetBlock(BlockType.Table, 10, uv5_1);

            int[] uv5_2 = new int[] {3, 7, 3 };
            SetBlock(BlockType.Chair, 10, uv5_2);

            int[] uv5_3 = new int[] {19, 15, 19 };
            SetBlock(BlockType.Clock, 10, uv5_3);

            int[] uv5_4 = new int[] {19, 11, 19 };
            SetBlock(BlockType.Photo, 10, uv5_4);

            int[] uv5_5 = new int[] {35, 35, 35 };
            // Lamp sits among the furniture entries but uses atlas 0 rather than atlas 10.
            SetBlock(BlockType.Lamp, 0, uv5_5);

            int[] uv5_6 = new int[] {6, 2, 2 };
            SetBlock(BlockType.Furinature, 10, uv5_6);

            int[] uv5_7 = new int[] {3, 3, 3 };
            SetBlock(BlockType.Stairs, 10, uv5_7);

            int[] uv5_8 = new int[] {14, 10, 10 };
            SetBlock(BlockType.Furinature1, 10, uv5_8);

            int[] uv5_9 = new int[] {22, 18, 18 };
            SetBlock(BlockType.Furinature2, 10, uv5_9);

            int[] uv5_10 = new int[] {3, 3, 3 };
            // Furinature3 to Furinature9 switch to atlas 12, while Furinature10 and Furinature11
            // below use atlas 9.
            SetBlock(BlockType.Furinature3, 12, uv5_10);

            int[] uv5_11 = new int[] {7, 7, 7 };
            SetBlock(BlockType.Furinature4, 12, uv5_11);

            int[] uv5_12 = new int[] {7, 7, 7 };
            SetBlock(BlockType.Furinature5, 12, uv5_12);

            int[] uv5_13 = new int[] {24, 28, 17 };
            SetBlock(BlockType.Furinature6, 12, uv5_13);

            int[] uv5_14 = new int[] {16, 20, 17 };
            SetBlock(BlockType.Furinature7, 12, uv5_14);

            int[] uv5_15 = new int[] {8, 12, 1 };
            SetBlock(BlockType.Furinature8, 12, uv5_15);

            int[] uv5_16 = new int[] {0, 4, 1 };
            SetBlock(BlockType.Furinature9, 12, uv5_16);

            int[] uv5_17 = new int[] {29, 29, 29 };
            SetBlock(BlockType.Furinature10, 9, uv5_17);

            int[] uv5_18 = new int[] {30, 30, 30 };
            // This is the last registration. Any blockMaterials slot not set above stays null, so
            // GetUVRect for any other type throws.
            SetBlock(BlockType.Furinature11, 9, uv5_18);
        }
    }

    /// <summary>
    /// 从外部【顶层材质图片/侧面材质图片/底层材质图片】设置信息
    /// </summary>
    private static void SetBlock(BlockType type, int textureIndex, params int[] uvIndexs)
    {
        // The arrays are sized by the number of indices passed, and that size fixes the valid
        // uvIdx range for the type in GetUVRect. An empty params list would store a material with
        // no rects, so every GetUVRect call for that type would throw.
        BlockMaterial bm = new BlockMaterial(uvIndexs.Length);
        bm.textureIndexs = new int[uvIndexs.Length];
        bm.uvs = new Rect[uvIndexs.Length];

        // Every face of a type uses the same atlas, because the single textureIndex is copied into
        // each slot.
        for (int i = 0; i < bm.textureIndexs.Length; ++i)
        {
            bm.textureIndexs[i] = textureIndex;
        }

        // Atlases are read from the holder instance through MonoInstance, not from a static field.
        // This is why init needs that instance in place before it runs.
        AtlasTexture[] atlasList = MonoInstance<BlockMaterialHolder>.instance.atlasList;
        for (int i = 0; i < bm.uvs.Length; ++i)
        {
            // Each rect is looked up as atlasList[textureIndex].uv[cell]; for GrassLand's third
            // entry this is atlasList[2].uv[11]. Both indices must be in range, or the lookup
            // fails and init stops at this type. Rect is a value type, so the table keeps the
            // value read at this moment.
            bm.uvs[i] = atlasList[bm.textureIndexs[i]].uv[uvIndexs[i]];
        }

        // A later call for the same type overwrites the earlier slot, so the last registration
        // wins. The byte cast keeps every index within the 256 slots of the table.
        blockMaterials[(byte)type] = bm;
    }

}
