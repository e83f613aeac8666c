using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of the Unity scene: builds the objects the scene held, with their inspector fields wired,
/// under one root that stays inactive until everything is in place, so that every Awake sees a complete scene.
/// </summary>
public static partial class SceneBuilder
{
    public const int AtlasCount = 13;
    public const int ToolCount = 14;

    /// <summary>
    /// the scene of the game: a new or saved world (by id) in the data folder, started when the root is activated
    /// </summary>
    public static GameObject BuildGame(string dataPath, int worldID, bool tutorial)
    {
        // The global settings are set before anything is built, since every Awake that reads them
        // runs only when the root is activated.
        Application.persistentDataPath = dataPath;
        GlobalData.worldID = worldID;
        GlobalData.isTutorial = tutorial;
        GlobalData.GameModel = GameModel.Survival;

        var root = CreateRoot();
        var prefabs = new GameObject("Prefabs");
        prefabs.transform.parent = root.transform;
        // The prefab holder stays inactive after the root is activated, so the templates under it
        // never run; their copies are activated when spawned.
        prefabs.SetActive(false);

        BuildBlockMaterialHolder(root);
        var items = Add<ItemMaterialHolder>(root, "ItemMaterialHolder");
        items.itemUVIndex = new int[Item.ID_COUNT];
        var icons = Add<UIItemIconFactory>(root, "ItemIconFactory");
        icons.spriteNames = new string[Item.ID_COUNT];
        icons.prices = new int[Item.ID_COUNT];
        for (int id = 0; id < Item.ID_COUNT; id++)
        {
            // blocks are held as block meshes, items as icons of the item atlas
            items.itemUVIndex[id] = id < 256 ? -1 : id - 256;
            icons.spriteNames[id] = "item_" + id;
            icons.prices[id] = 10;
        }

        Add<TimeManager>(root, "TimeManager");
        var cycle = Add<DayNightCycleController>(root, "DayNightCycle");
        cycle.sun = WithRenderer(root, "Sun");
        cycle.moon = WithRenderer(root, "Moon");
        foreach (var singleton in new[] { typeof(AudioManager), typeof(AnimalCreator), typeof(ProjectileFactory), typeof(FallObjectController),
            typeof(ParticleController), typeof(SimpleEffectPool), typeof(ChunkProvider), typeof(MissionController), typeof(AABBWireFrame),
            typeof(CamController), typeof(HomeKey), typeof(InputHandler) })
        {
            // Each singleton gets its own child, named after its type.
            AddComponent(root, singleton.Name, singleton);
        }
        var tutorialManager = Add<TutorialManager>(root, "TutorialManager");
        tutorialManager.btSkip = Child(root, "BtSkip");

        var indicators = Add<IndicatorManager>(root, "IndicatorManager");
        indicators.compass = Add<Compass>(indicators.gameObject, "Compass");
        // Indicator i and marker i share an index, so both arrays stay at the same length.
        indicators.indicatorList = new Indicator[4];
        indicators.compass.markers = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            indicators.indicatorList[i] = Add<Indicator>(indicators.gameObject, "Indicator" + i);
            indicators.compass.markers[i] = Child(indicators.compass.gameObject, "Marker" + i).transform;
        }

        var player = BuildPlayer(root);
        var scene = Add<GameSceneController>(root, "GameSceneController");
        // This fills the HUD fields that the next three lines read: objPlayerStatus, uiPlaying and
        // uiPackage exist only after it.
        WireUi(scene);
        WireUi(scene.uiPlaying.objPlayerStatus.AddComponent<NewUIPlayerStatus>());
        // Needs the hand from BuildPlayer and the buttons from WireUi.
        WireButtons(scene.uiPlaying, player.handHolder);
        WirePackageScreen(scene);

        BuildCreaturePrefabs(root, prefabs);
        BuildProjectilePrefabs(root, prefabs);
        var chunk = Add<ChunkGameObject>(prefabs, "Chunk");
        var world = Add<World>(root, "World");
        // A template under the inactive prefab holder.
        world.chunkPrefab = chunk.transform;
        world.chunksParent = Child(root, "Chunks").transform;
        world.entities = new System.Collections.Generic.List<Entity>();
        world.player = player;
        world.worldPlayerSpawnPosition = new Vector3(8.5f, 100f, 8.5f);
        // on the ground of the tutorial's fixed terrain
        world.worldTutorialPlayerSpawnPosition = new Vector3(8.5f, new MyTerrainGenMethod(SaveHelper.TUTORIAL_SEED).GetHeight(8, 8) + 1, 8.5f);
        world.playerSpawnPositionInBossStage = new Vector3(8.5f, 34f, 8.5f);
        world.bossSpawnPosition = new Vector3(8.5f, 34f, 20.5f);
        world.handHolder = player.handHolder;
        return root;
    }

    /// <summary>
    /// the animal, monster and boss prefabs, handed to AnimalCreator (example/CreaturePrefabs.cs)
    /// </summary>
    static partial void BuildCreaturePrefabs(GameObject root, GameObject prefabs);

    /// <summary>
    /// the projectile and dropped-item prefabs, handed to ProjectileFactory and FallObjectController (example/ProjectilePrefabs.cs)
    /// </summary>
    static partial void BuildProjectilePrefabs(GameObject root, GameObject prefabs);

    public static GameObject CreateRoot()
    {
        var root = new GameObject("Scene");
        // Inactive before any component is added, so no Awake runs until the caller activates it.
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// a child object holding one component, left for the caller to wire before the root is activated
    /// </summary>
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        // Every component gets its own child object, so two components of one type never share an
        // object.
        return (T)AddComponent(parent, name, typeof(T));
    }

    /// <summary>
    /// the block material holder with its 13 atlases of 8x8 tiles; its Awake fills blockMaterials
    /// </summary>
    public static BlockMaterialHolder BuildBlockMaterialHolder(GameObject root)
    {
        var holder = Add<BlockMaterialHolder>(root, "BlockMaterialHolder");
        holder.atlasList = new AtlasTexture[AtlasCount];
        holder.materials = new Material[AtlasCount];
        for (int a = 0; a < AtlasCount; a++)
        {
            var atlas = new AtlasTexture();
            // 64 is 8x8 tiles. Tile 10 lies in column 2, row 1, giving Rect(0.25, 0.125, 0.125,
            // 0.125).
            atlas.uv = new Rect[64];
            for (int i = 0; i < 64; i++)
            {
                atlas.uv[i] = new Rect((i % 8) / 8f, (i / 8) / 8f, 1 / 8f, 1 / 8f);
            }
            holder.atlasList[a] = atlas;
            holder.materials[a] = new Material { name = "Atlas" + a };
        }
        // Kept equal to the length of both arrays.
        holder.materialCount = AtlasCount;
        return holder;
    }

    /// <summary>
    /// the player: its box, the camera at eye height, the hand with its 14 tool models
    /// </summary>
    private static EntityPlayer BuildPlayer(GameObject root)
    {
        var player = Add<EntityPlayer>(root, "Player");
        player.collideLayer = Entity.CollideLayer.Player;
        player.isGravity = true;
        player.length = 0.6f;
        player.Width = 0.6f;
        player.Height = 1.8f;
        player.StepHeight = 1f;
        var camera = Add<Camera>(player.gameObject, "Main Camera");

        var hand = Add<HandHolder>(camera.gameObject, "HandHolder");
        hand.player = player;
        hand.animationController = Add<PlayerAnimationController>(hand.gameObject, "Arms");
        hand.arrowSpawnPos = Child(hand.gameObject, "ArrowSpawn").transform;
        hand.magicSpawnPos = Child(hand.gameObject, "MagicSpawn").transform;
        hand.ojHand = Child(hand.gameObject, "Hand");
        hand.blockMeshFilter = Add<MeshFilter>(hand.gameObject, "HeldBlock");
        hand.itemPlane = Add<MeshFilter>(hand.gameObject, "HeldItem").gameObject;
        hand.ojTools = new GameObject[ToolCount];
        for (int i = 0; i < ToolCount; i++)
        {
            // Each tool is named by its ToolType, so index i in ojTools is the tool of enum value
            // i.
            hand.ojTools[i] = Add<ChangeItemMaterial>(hand.gameObject, ((ToolType)i).ToString()).gameObject;
            hand.ojTools[i].AddComponent<MeshRenderer>();
            hand.ojTools[i].SetActive(false);
        }
        // raised after the hand is in place, so that the hand sits at the eye
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        player.handHolder = hand;
        return player;
    }

    /// <summary>
    /// fills every empty widget, panel and object field of a UI component with a child of its own, down the tree
    /// (the UI the Unity scene held); arrays get the sizes the HUD reads
    /// </summary>
    private static void WireUi(Component ui)
    {
        foreach (var field in ui.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            // Skips fields already set, hidden fields, and fields that could hold the component's
            // own type; wiring one of those would build a child of the same type, which would wire
            // itself again without end.
            if (field.GetValue(ui) != null || field.IsDefined(typeof(HideInInspector), false) || type.IsAssignableFrom(ui.GetType()))
            {
                continue;
            }
            if (type.IsArray && IsUiType(type.GetElementType()))
            {
                // The item bar gets 6 slots and every other UI array gets 4; WireButtons loops
                // over itemEntrys and WirePackageScreen keeps tabs[0].
                int size = field.Name == "itemEntrys" ? 6 : 4;
                var array = Array.CreateInstance(type.GetElementType(), size);
                for (int i = 0; i < size; i++)
                {
                    // Children are named after the field plus the index, e.g. "itemEntrys0".
                    array.SetValue(NewUiObject(ui, field.Name + i, type.GetElementType()), i);
                }
                field.SetValue(ui, array);
            }
            else if (IsUiType(type))
            {
                field.SetValue(ui, NewUiObject(ui, field.Name, type));
            }
        }
    }

    /// <summary>
    /// the HUD buttons, wired as the Unity scene wired them
    /// </summary>
    private static void WireButtons(NewUIPlaying hud, HandHolder hand)
    {
        hud.btShoot.onClick.Add(new EventDelegate(hand.OnShootMagic));
        hud.btGain.onClick.Add(new EventDelegate(hand.OnStartGainMagic));
        hud.btPackage.onClick.Add(new EventDelegate(hud.ShowUIPackage));
        hud.btMountGroup[0].onClick.Add(new EventDelegate(hud.ShowUIMount));
        hud.objBtJump.AddComponent<UIButton>().onClick.Add(new EventDelegate(hand.player.Jump));
        hud.txtCoin.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hud.ShowInAppPurchaseCoin));
        hud.txtGem.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hud.ShowInAppPurchaseGem));
        // The pause dialog is looked up at click time, not when the button is wired.
        hud.btPause.AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            hud.Hide();
            MonoInstance<GameSceneController>.instance.uiPause.Show();
        }));
        for (int i = 0; i < hud.itemEntrys.Length; i++)
        {
            // A copy per slot: a lambda capturing i itself would see the value after the loop
            // ends, 6, on every slot.
            int slot = i;
            // a press selects (which starts the drop timer on the slot already held), its release stops the timer
            UIEventListener.Get(hud.itemEntrys[i].gameObject).onPress = (go, pressed) =>
            {
                if (pressed)
                {
                    hud.SetSelect(slot);
                }
                else
                {
                    MonoInstance<World>.instance.CancelDropItem();
                }
            };
        }
        // shown only in a dungeon, and when a mission waits to be claimed
        hud.bossHealthBack.enabled = hud.bossHealthFore.enabled = hud.missionHint.enabled = false;
    }

    /// <summary>
    /// the package screen's tabs (1 inventory, 2 crafting, 3 mount), their backgrounds and its close; the dialogs start hidden
    /// </summary>
    private static void WirePackageScreen(GameSceneController scene)
    {
        NewUIPackage package = scene.uiPackage;
        package.backgroundSpriteNames = new[] { "bg_tab0", "bg_inventory", "bg_crafting", "bg_mount" };
        package.imgClose.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(package.HideUIPackage));
        // The inventory is made as a NewUITabPackage, not as the array's element type, and goes in
        // at index 1. The tab order 0 to 3 matches backgroundSpriteNames.
        var inventory = (NewUITabBase)NewUiObject(package.uiTabHolder, "InventoryTab", typeof(NewUITabPackage));
        package.uiTabHolder.tabs = new[] { package.uiTabHolder.tabs[0], inventory, package.uiTabCrafting, package.uiTabMount };
        foreach (Component dialog in new Component[] { package, scene.uiPortal, scene.uiPause, scene.uiPurchaseComfirmation, scene.uiInAppPurchase })
        {
            // Deactivated while the root is still inactive, so the dialogs do not show once the
            // root is activated.
            dialog.gameObject.SetActive(false);
        }
    }

    private static bool IsUiType(Type type)
    {
        // Transform and the bare Component type are left out because neither can be added as a new
        // component, so such fields stay null.
        return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && type != typeof(Component);
    }

    private static object NewUiObject(Component parent, string name, Type type)
    {
        if (type == typeof(GameObject))
        {
            // A GameObject field gets a bare child, with nothing further to wire.
            return Child(parent.gameObject, name);
        }
        var component = AddComponent(parent.gameObject, name, type);
        // Recurses, so the new component's own empty fields get children too.
        WireUi(component);
        return component;
    }

    private static Component AddComponent(GameObject parent, string name, Type type)
    {
        return Child(parent, name).AddComponent(type);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    private static Transform WithRenderer(GameObject parent, string name)
    {
        var go = Child(parent, name);
        go.AddComponent<Renderer>();
        return go.transform;
    }
}
