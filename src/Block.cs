using UnityEngine;

/// <summary>
/// a block kind; one instance per id in Block.blocks, shared by every cell holding that id
/// </summary>
public class Block
{
    // indexed by the block id (byte)BlockType; every id holds a block, unknown ids an empty one
    public static Block[] blocks = new Block[256];

    public static BlockFire fire;
    public static BlockFluid lavaFlow;
    public static BlockFluid waterFlow;
    public static Block airWall;
    public static Block waterLily;
    public static Block waterLilyPad;

    public BlockType type;
    public byte blockID;
    public BlockProperty blockProperty = new BlockProperty();
    public BlockSoundMaterial material;

    public Block(BlockType type, BlockSoundMaterial material)
    {
        this.type = type;
        this.blockID = (byte) type;
        this.material = material;
    }

    /// <summary>
    /// fills Block.blocks and the named statics; InitBlockPropertys runs after it
    /// </summary>
    public static void InitializeAllBlocks()
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            BlockType type = (BlockType) i;
            BlockSoundMaterial material = GetSoundMaterial(type);
            switch (type)
            {
            case BlockType.Fire:
                blocks[i] = new BlockFire(type, material);
                break;
            case BlockType.Water:
            case BlockType.WaterFlow:
            case BlockType.WaterStill:
            case BlockType.LavaFlow:
            case BlockType.LavaStill:
                blocks[i] = new BlockFluid(type, material);
                break;
            case BlockType.Grass:
            case BlockType.Flower:
            case BlockType.Mushroom:
            case BlockType.WaterLily:
            case BlockType.WaterLilyPad:
            case BlockType.Sunflower:
            case BlockType.Rose:
            case BlockType.Clove:
            case BlockType.Carnation:
            case BlockType.Reed:
            case BlockType.LightFlower:
            case BlockType.Sapling:
            case BlockType.Sugarbeet:
            case BlockType.BerryTree:
            case BlockType.Lamp:
            case BlockType.Wheat:
            case BlockType.Vine:
                blocks[i] = new BlockPlant(type, material);
                break;
            case BlockType.Table:
            case BlockType.Chair:
            case BlockType.Clock:
            case BlockType.Photo:
            case BlockType.Stairs:
            case BlockType.BedHead:
            case BlockType.BedFeet:
            case BlockType.Furinature6:
            case BlockType.Furinature7:
            case BlockType.Furinature8:
            case BlockType.Furinature9:
                blocks[i] = new BlockFurniture(type, material);
                break;
            case BlockType.WoodDoor:
            case BlockType.WoodDoorTop:
            case BlockType.IronDoor:
            case BlockType.IronDoorTop:
            case BlockType.Fence:
            case BlockType.FenceGate:
            case BlockType.Ladder:
            case BlockType.Torch:
            case BlockType.Glass:
            case BlockType.Snow:
                blocks[i] = new BlockFixture(type, material);
                break;
            default:
                // cubes are drawn from their neighbours; air, the air wall, portal space and unused ids draw nothing
                blocks[i] = new Block(type, material);
                break;
            }
        }

        fire = (BlockFire) blocks[(int) BlockType.Fire];
        lavaFlow = (BlockFluid) blocks[(int) BlockType.LavaFlow];
        waterFlow = (BlockFluid) blocks[(int) BlockType.WaterFlow];
        airWall = blocks[(int) BlockType.AirWall];
        waterLily = blocks[(int) BlockType.WaterLily];
        waterLilyPad = blocks[(int) BlockType.WaterLilyPad];
    }

    /// <summary>
    /// sets each block's meshing properties: opaque cubes and tinted blocks
    /// </summary>
    public static void InitBlockPropertys()
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            BlockType type = (BlockType) i;
            blocks[i].blockProperty.renderAsNormalBlock = IsNormalCube(type);
            blocks[i].blockProperty.hasColor = type == BlockType.Leaves;
        }
    }

    /// <summary>
    /// the blocks whose fourth and fifth faces (Front, Back) are textured apart from the sides, picked by the facing in their metadata
    /// </summary>
    public static bool HasFrontFace(BlockType type)
    {
        return type == BlockType.CraftingTable || type == BlockType.Furnance || type == BlockType.Oven || type == BlockType.Chest;
    }

    public bool RenderAsNormalBlock()
    {
        return blockProperty.renderAsNormalBlock;
    }

    public bool IsWater()
    {
        return type == BlockType.Water || type == BlockType.WaterFlow || type == BlockType.WaterStill;
    }

    /// <summary>
    /// the tint of this block in the given biome: grass and leaves take the biome's colours, everything else is untinted
    /// </summary>
    public Color ColorMultiplier(Biome biome, BlockType type)
    {
        switch (type)
        {
        case BlockType.GrassLand:
        case BlockType.Grass:
            return biome.grassColor;
        case BlockType.Leaves:
        case BlockType.Vine:
            return biome.foliageColor;
        default:
            return Color.white;
        }
    }

    /// <summary>
    /// the tint of this block at (x, y, z), world coordinates, from the biome of that column
    /// </summary>
    public Color ColorMultiplier(Map map, int x, int y, int z)
    {
        Chunk chunk = map.GetChunk(x >> 4, z >> 4);
        return ColorMultiplier(Biome.biomeList[chunk.GetBiomeAt(x & 0xf, z & 0xf)], type);
    }

    /// <summary>
    /// adds this block's own shape to the chunk mesh (blockX/Y/Z world, x/y/z in the chunk).
    /// Cubes are drawn from their neighbours' cells and empty cells draw nothing, so the base does nothing;
    /// block kinds with a shape of their own override it.
    /// </summary>
    public virtual void GenBlockMesh(MeshGenerator mg, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
    }

    /// <summary>
    /// a tap on this block; true when the block took it (a bed sleeps, a torch is removed), false to let the tool go on
    /// </summary>
    public virtual bool OnHit(AABB hitAABB)
    {
        // a portal opens the portal screen, or leads home from the boss arena
        if (type == BlockType.Portal || type == BlockType.PortalBoss || type == BlockType.PortalBase)
        {
            MonoInstance<World>.instance.portalController.OnHit();
            return true;
        }
        return false;
    }

    private static bool IsNormalCube(BlockType type)
    {
        int id = (int) type;
        if (id >= (int) BlockType.WhiteWood && id <= (int) BlockType.OrangeWood)
        {
            return true;
        }
        // New_Wood_128 has no texture
        if (id >= (int) BlockType.New_Wood_1 && id <= (int) BlockType.New_Wood_127)
        {
            return true;
        }
        // Nature14..19 have no texture
        if (id >= (int) BlockType.Nature && id <= (int) BlockType.Nature13)
        {
            return true;
        }
        switch (type)
        {
        case BlockType.Dirt:
        case BlockType.GrassLand:
        case BlockType.FarmLand:
        case BlockType.Leaves:
        case BlockType.CorrodedLeaves:
        case BlockType.Stone:
        case BlockType.Sand:
        case BlockType.SandStone:
        case BlockType.Wood:
        case BlockType.WoodPlank:
        case BlockType.RedBrick:
        case BlockType.GreyBrick:
        case BlockType.SolidSnow:
        case BlockType.Ice:
        case BlockType.Cactus:
        case BlockType.BedRock:
        case BlockType.MagicCrystal:
        case BlockType.DarkIron:
        case BlockType.Gold:
        case BlockType.Amethyst:
        case BlockType.CorrodedDirt:
        case BlockType.CorrodedDirtLight:
        case BlockType.CorrodedDirtSurface:
        case BlockType.CraftingTable:
        case BlockType.Furnance:
        case BlockType.Oven:
        case BlockType.Chest:
        case BlockType.PortalBase:
        case BlockType.Portal:
        case BlockType.PortalBoss:
        case BlockType.Furinature:
        case BlockType.Furinature1:
        case BlockType.Furinature2:
        case BlockType.Furinature3:
        case BlockType.Furinature4:
        case BlockType.Furinature5:
        case BlockType.Furinature10:
        case BlockType.Furinature11:
            return true;
        default:
            return false;
        }
    }

    private static BlockSoundMaterial GetSoundMaterial(BlockType type)
    {
        int id = (int) type;
        if (id >= (int) BlockType.WhiteWood && id <= (int) BlockType.New_Wood_128)
        {
            return BlockSoundMaterial.Wood;
        }
        if (id >= (int) BlockType.Furinature && id <= (int) BlockType.Furinature13)
        {
            return BlockSoundMaterial.Wood;
        }
        // the flower kinds of the deep land (the flower items)
        if (id >= (int) BlockType.Nature && id <= (int) BlockType.Nature19)
        {
            return BlockSoundMaterial.Plant;
        }
        switch (type)
        {
        case BlockType.Stone:
        case BlockType.SandStone:
        case BlockType.BedRock:
        case BlockType.RedBrick:
        case BlockType.GreyBrick:
        case BlockType.MagicCrystal:
        case BlockType.DarkIron:
        case BlockType.Gold:
        case BlockType.Amethyst:
        case BlockType.Furnance:
        case BlockType.Oven:
        case BlockType.PortalBase:
        case BlockType.Portal:
        case BlockType.PortalBoss:
        case BlockType.IronDoor:
        case BlockType.IronDoorTop:
            return BlockSoundMaterial.Stone;
        case BlockType.Wood:
        case BlockType.WoodPlank:
        case BlockType.Fence:
        case BlockType.FenceGate:
        case BlockType.Ladder:
        case BlockType.Torch:
        case BlockType.WoodDoor:
        case BlockType.WoodDoorTop:
        case BlockType.Chest:
        case BlockType.CraftingTable:
        case BlockType.Table:
        case BlockType.Chair:
        case BlockType.Clock:
        case BlockType.Photo:
        case BlockType.Stairs:
        case BlockType.BedHead:
        case BlockType.BedFeet:
            return BlockSoundMaterial.Wood;
        case BlockType.Dirt:
        case BlockType.FarmLand:
        case BlockType.CorrodedDirt:
        case BlockType.CorrodedDirtLight:
        case BlockType.CorrodedDirtSurface:
            return BlockSoundMaterial.Dirt;
        case BlockType.GrassLand:
            return BlockSoundMaterial.Grass;
        case BlockType.Sand:
            return BlockSoundMaterial.Sand;
        case BlockType.Glass:
        case BlockType.Ice:
        case BlockType.Lamp:
            return BlockSoundMaterial.Glass;
        case BlockType.Snow:
        case BlockType.SolidSnow:
            return BlockSoundMaterial.Snow;
        case BlockType.Leaves:
        case BlockType.CorrodedLeaves:
        case BlockType.Cactus:
        case BlockType.Wheat:
        case BlockType.Flower:
        case BlockType.Mushroom:
        case BlockType.WaterLily:
        case BlockType.WaterLilyPad:
        case BlockType.Vine:
        case BlockType.Sapling:
        case BlockType.Sugarbeet:
        case BlockType.Sunflower:
        case BlockType.Rose:
        case BlockType.Clove:
        case BlockType.Carnation:
        case BlockType.Reed:
        case BlockType.LightFlower:
        case BlockType.BerryTree:
        case BlockType.Grass:
            return BlockSoundMaterial.Plant;
        default:
            // air, fluids, fire, portal space, air wall and unused ids
            return BlockSoundMaterial.None;
        }
    }
}
