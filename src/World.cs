/*
 * Keeps a square window of 16-block chunks loaded around the player and draws them as Unity
 * meshes. It also handles block placing, item selection and purchase prompts, entering and leaving
 * a boss stage, and saving. Awake loads the static tables and builds the Map and item packages.
 * Start then calls Init, which creates the terrain, light and mesh processors and starts
 * GenerateWorld. Every build runs the same order: terrain, populate, lighting, mesh generation,
 * then turning the chunks in map.chunksNeedToMesh into Unity meshes on the main thread. Later
 * window shifts run either in the AsyncGenereteTerrain coroutine after a transport, or in
 * DynamicCreateTerrain on a background thread that Update starts through
 * AsyncDynamicCreateTerrain. Scene positions are absolute block coordinates minus centerAxis, and
 * isLoaded gates Update's per-frame work.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton through MonoInstance&lt;World&gt;; other code in this class reaches it as
/// MonoInstance&lt;World&gt;.instance.
/// </summary>
public class World : MonoInstance<World> {
	/// <summary>
	/// centerAxis snaps to multiples of this many blocks. ResetCenterAxis re-snaps only when a move
	/// spans at least this much on x or z. Example: x = 1300 gives 1300 / 512 * 512 = 1024.
	/// </summary>
	public const int AXIS_INTERVAL = 512;
	
	/// <summary>
	/// Overwritten in Awake: 6 in the tutorial, otherwise (mapSizeLevel + 2) * 4, so level 1 gives
	/// 12.
	/// </summary>
	public int mapSize = 16;
	public Transform chunkPrefab;
	public Transform chunksParent;
	
	public List<Entity> entities;
	public EntityPlayer player;
	public EntityBoss boss;
	
	public Vector3 worldPlayerSpawnPosition; 
	public Vector3 worldTutorialPlayerSpawnPosition;
	public Vector3 playerSpawnPosition;
	public int playerInChunkX;
	public int playerInChunkZ;
	
	/// <summary>
	/// Created in Awake with new Map(16, 16). Its chunkRect* bounds and slots are rewritten both by
	/// the main-thread coroutine and by the background worker.
	/// </summary>
	public Map map;	
	public ITerrainGenerator terrainGenerator;
	public LightProcessor lightProcessor;
	public IMeshGenerator meshGenerator;
	/// <summary>
	/// Second MeshGenerator with its own BatchProcessor, called only from DynamicCreateTerrain on
	/// the worker thread; meshGenerator serves the coroutines.
	/// </summary>
	private IMeshGenerator asyncMeshGenerator;
	public BaseCampGenerator baseCampGenerator;
	public bool isBaseCampGenerated;
	public static bool isUseMultiThread = false;
	
	public Shop			shop;
	
	public BlockRemover blockRemover;
	public BlockAdder blockAdder;
	
	/// <summary>
	/// -1 means nothing is held. OnSetItemSelect sets it, and AddBlockAt reads it to pick which
	/// PlayerPrefs counters to bump.
	/// </summary>
	public int currentHoldItemId = -1;
	public ItemPackage		itemPackage = null;
	public FlowerPackage	flowerPackage	=	null;
	public FurnaturePackage	furnaturePackage	=	null;
	public ToolPackage toolPackage	=	null;
	public FoodPackage		foodPackage		=	null;
	public ChestPackageController chestPackageController		= null;
	
	public ItemConverter		itemConverter		=	null;
	public ItemConverterController	itemConverterCtrl	=	null;
	
	public PortalController	portalController	= null;
	
	public HandHolder	handHolder = null;
	
	/// <summary>
	/// Set to 300 in Init before SaveHelper.LoadWorldData runs. Update adds one each time
	/// timeTicker is ready, in the overworld outside the tutorial.
	/// </summary>
	public int timeTicks = 0;
	private Regulator	timeTicker = new Regulator(1.0f);
	
	public TamedEntityManager tamedEntityManager;
	
	public ItemMeshGenerator itemMeshGenerator = null;
	
	/// <summary>
	/// Worker running DynamicCreateTerrain; null until the first dynamic shift. Transport, entering
	/// the boss stage and SkipNight Join it before touching the map.
	/// </summary>
	private Thread thread;
	/// <summary>
	/// Seeded in Init from GlobalData.seed XOR the current millisecond (0 to 999).
	/// </summary>
	public System.Random worldRandom;
	
	public bool isTutorial;
	public bool isInBossStage = false;
	public Vector3 playerSpawnPositionInBossStage;
	public Vector3 bossSpawnPosition;
	public int bossStageSeed;
	public DungeonInfo bossDungeonInfo;
	public int dungeonIndex;
	
	public bool isLoaded = false;
	private float loadedProgress = 0.0f;
	
	public bool needRespawn = false;
	/// <summary>
	/// Block offset subtracted from absolute chunk positions to get scene positions; new chunk
	/// objects are placed at (chunkX &lt;&lt; 4) - centerAxis.x.
	/// </summary>
	public Vector3i centerAxis;
	/// <summary>
	/// Copied from centerAxis at the end of each full build and after Init sets the start axis.
	/// </summary>
	public Vector3i oldCenterAxis;
	/// <summary>
	/// Snapped start offset computed from the spawn position by ResetCenterAxisOnStart and
	/// subtracted again in InitPlayerPos.
	/// </summary>
	private Vector3i diffAxis;
	
	/// <summary>
	/// Sized chunkRectWidthX by chunkRectWidthZ in Awake. Each flag marks a local slot of the old
	/// window (here) or new window (below) that lies inside the overlap of the two. Both
	/// window-shift routines share these arrays.
	/// </summary>
	private bool[,] oldGridIntersectionFlags;
	private bool[,] newGridIntersectionFlags;
	
	/// <summary>
	/// Set true by SkipNight and passed as DeltaData.needUpdateLight, so the next window update
	/// remeshes interior chunks; cleared once that update has been handed off.
	/// </summary>
	public bool NeedUpdateSkyLight { get; set; }
	
	/// <summary>
	/// The literal values are replaced in Awake by 0.15 + f*f*0.85 with f = (i + 1) / 16. Index 0
	/// becomes about 0.153, index 7 (f = 0.5) becomes 0.3625, and index 15 becomes 1.0.
	/// </summary>
	public static float[] lightValue = new float[16]{0.25F, 0.3F, 0.35F, 0.4F, 0.45F, 0.5F, 0.55F, 0.6F, 0.65F, 0.7F, 0.75F, 0.8F, 0.85F, 0.9F, 0.95F, 1.0F};
	
	/// <summary>
	/// Places the held item at the ray hit through blockAdder. On success it bumps per-world
	/// PlayerPrefs counters and uses up the item. If the held stack is empty and the input is not
	/// from the UI, it opens a purchase prompt for the selected slot instead.
	/// </summary>
	public void AddBlockAt (Vector3 rayHitPos)
	{
		if (currentHoldItemId >= 0)
		{
			if(handHolder.GetCurrentHoldItemCount()>0)
			{
				if(blockAdder.AddBlockAt (rayHitPos))
				{
					// Furniture is tested first, then food, then flower. Any id in none of these
					// sets counts as a block.
					if(isFurnaturePack(currentHoldItemId) || isFoodPack(currentHoldItemId) || isFlowerPack(currentHoldItemId))
					{
						if(isFurnaturePack(currentHoldItemId))
						{
							// The key is the prefix, item id and worldID joined with no separator.
							// Furniture and food keep only a per-item count.
							int furnitureCount = PlayerPrefs.GetInt("FurnaturePack"+currentHoldItemId+GlobalData.worldID,0);
							furnitureCount = furnitureCount+1;
							PlayerPrefs.SetInt("FurnaturePack"+currentHoldItemId+GlobalData.worldID,furnitureCount);
							Debug.Log("FurnaturePack === "+PlayerPrefs.GetInt("FurnaturePack"+currentHoldItemId+GlobalData.worldID,0));
						}
						else if(isFoodPack(currentHoldItemId))
						{
							int foodCount = PlayerPrefs.GetInt("FoodPack"+currentHoldItemId+GlobalData.worldID,0);
							foodCount = foodCount+1;
							PlayerPrefs.SetInt("FoodPack"+currentHoldItemId+GlobalData.worldID,foodCount);
							Debug.Log("FoodPack === "+PlayerPrefs.GetInt("FoodPack"+currentHoldItemId+GlobalData.worldID,0));
						}
						else if(isFlowerPack(currentHoldItemId))
						{
							// Flowers bump both a per-world total and a per-item count, like the
							// BLOCKS branch below.
							int flowerCount = PlayerPrefs.GetInt("FlowerPack"+GlobalData.worldID,0);
							flowerCount = flowerCount+1;
							PlayerPrefs.SetInt("FlowerPack"+GlobalData.worldID,flowerCount);
							Debug.Log("FlowerPack === "+PlayerPrefs.GetInt("FlowerPack"+GlobalData.worldID,0));
							
							int flowerItemCount = PlayerPrefs.GetInt("FlowerPack"+currentHoldItemId+GlobalData.worldID,0);
							flowerItemCount = flowerItemCount+1;
							PlayerPrefs.SetInt("FlowerPack"+currentHoldItemId+GlobalData.worldID,flowerItemCount);
							Debug.Log("FlowerPack === "+PlayerPrefs.GetInt("FlowerPack"+currentHoldItemId+GlobalData.worldID,0));
						}
						
					}
					else
					{
						int blockCount = PlayerPrefs.GetInt("BLOCKS"+GlobalData.worldID,0);
						blockCount = blockCount+1;
						PlayerPrefs.SetInt("BLOCKS"+GlobalData.worldID,blockCount);
						Debug.Log("BLOCKS === "+PlayerPrefs.GetInt("BLOCKS"+GlobalData.worldID,0));
						
						int blockItemCount = PlayerPrefs.GetInt("BLOCKS"+currentHoldItemId+GlobalData.worldID,0);
						blockItemCount = blockItemCount+1;
						PlayerPrefs.SetInt("BLOCKS"+currentHoldItemId+GlobalData.worldID,blockItemCount);
						Debug.Log("BLOCKS === "+PlayerPrefs.GetInt("BLOCKS"+currentHoldItemId+GlobalData.worldID,0));
					}
					
					// A placed water bucket turns into an empty bucket and plays the water sound
					// instead of being removed from the hand.
					if (handHolder.currentHoldItemId == Item.waterBucket.id)
					{
						handHolder.ChangeCurrentHoldItem(Item.emptyBucket.id);
						MonoInstance<AudioManager>.instance.PlayBlockWater();
					}
					else
					{
						handHolder.RemoveCurrentHoldItem (false);
					}
					
					
				}
			}
			else if(handHolder.GetCurrentHoldItemCount()==0 && !InputHandler.IsUi)
			{
				ItemPackageEntry item = MonoInstance<World>.instance.itemPackage.GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
				int price = MonoInstance<UIItemIconFactory>.instance.forPriceByid(item.id);
				int itemID = item.id;
					
					// Ids 4, 1 and 5 get no prompt here; OnSetItemSelect shows its "base block is
					// used up" toast for the same ids.
					if(item.id==4 || item.id==1 || item.id==5)
					{
					}
					else if(item.id==Item.woodSword.id || item.id==Item.darkIronPickaxe.id)
					{
				    	// The wood sword and dark iron pickaxe buy back durability; every other
				    	// item buys more count through AddItemNumber.
				    	MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show (GlobalStringManager.dict["purchase_additem"],price,itemID,new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemDurability),JumpType.AddItem);
					}
					else
					{
					MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show (GlobalStringManager.dict["purchase_additem"],price,itemID,new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemNumber),JumpType.AddItem);
					}
			}
		}
	}
	
	/// <summary>
	/// Coroutine used after a transport. It shifts the loaded window by deltaData, recycles the
	/// chunks that fall out of it into the new slots, and regenerates them. It yields between
	/// stages so the progress bar can update, and it sets isLoaded at the end.
	/// </summary>
	private IEnumerator AsyncGenereteTerrain (object o)
	{
		DeltaData deltaData = (DeltaData) o;
		int newChunkRectMinX = map.chunkRectMinX + deltaData.deltaX;
		int newChunkRectMinZ = map.chunkRectMinZ + deltaData.deltaZ;
		
		for (int i = 0; i < map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < map.chunkRectWidthZ; j++)
			{
				oldGridIntersectionFlags[i, j] = false;
				newGridIntersectionFlags[i, j] = false;
			}
		}
		
		// Overlap on x is [xStart, xEnd). Example: width 8, old min 10, delta +3 gives new min 13
		// and overlap 13 to 17, which is old local 3 to 7 and new local 0 to 4. If the delta is at
		// least the width, xStart >= xEnd and nothing overlaps, so every chunk is recycled.
		int xStart = newChunkRectMinX;
		int xEnd = map.chunkRectMaxX;
		if (newChunkRectMinX < map.chunkRectMinX)
		{
			xStart = map.chunkRectMinX;
			xEnd = newChunkRectMinX + map.chunkRectWidthX;
		}
		
		int zStart = newChunkRectMinZ;
		int zEnd = map.chunkRectMaxZ;
		if (newChunkRectMinZ < map.chunkRectMinZ)
		{
			zStart = map.chunkRectMinZ;
			zEnd = newChunkRectMinZ + map.chunkRectWidthZ;
		}
		
		for (int x = xStart; x < xEnd; x++)
		{
			for (int z = zStart; z < zEnd; z++)
			{
				oldGridIntersectionFlags[x - map.chunkRectMinX, z - map.chunkRectMinZ] = true;
				newGridIntersectionFlags[x - newChunkRectMinX, z - newChunkRectMinZ] = true;
			}
		}
		
		// Both windows are the same size, so the number of chunks queued here equals the number of
		// uncovered new slots that later dequeue from it.
		Queue<Chunk> chunksNeedRemove = new Queue<Chunk> ();
		List<Chunk> chunksDontRemove = new List<Chunk> ();
		for (int x = 0; x < map.chunkRectWidthX; x++)
		{
			for (int z = 0; z < map.chunkRectWidthZ; z++)
			{
				if (oldGridIntersectionFlags[x, z] == false)
				{
					chunksNeedRemove.Enqueue (map.GetRectLocalChunk (x, z));
				}
				else
				{
					chunksDontRemove.Add (map.GetRectLocalChunk (x, z));
				}
			}
		}
		
		// Kept chunks move to their new local slot from their absolute chunkX/chunkZ. This runs
		// before the window bounds change, because the slot is computed from newChunkRectMinX, not
		// from map fields.
		for (int i = 0; i < chunksDontRemove.Count; i++)
		{
			Chunk chunk = chunksDontRemove [i];
			map.SetRectLocalChunk (chunk, chunk.chunkX - newChunkRectMinX, chunk.chunkZ - newChunkRectMinZ);
		}
		
		loadedProgress = 0.2f;
		
		yield return new WaitForEndOfFrame ();
		
		map.chunkRectMinX = newChunkRectMinX;
		map.chunkRectMinZ = newChunkRectMinZ;
		map.chunkRectMaxX = map.chunkRectMinX + map.chunkRectWidthX;
		map.chunkRectMaxZ = map.chunkRectMinZ + map.chunkRectWidthZ;
		
		// Shifting by 4 multiplies by the 16-block chunk width, so chunk 13 starts at block 208.
		map.chunkRectMinBlockX = map.chunkRectMinX << 4;
		map.chunkRectMaxBlockX = map.chunkRectMaxX << 4;
		map.chunkRectMinBlockZ = map.chunkRectMinZ << 4;
		map.chunkRectMaxBlockZ = map.chunkRectMaxZ << 4;
		
		List<Chunk> newChunks = new List<Chunk> ();
		List<Chunk> needGenMeshChunks = new List<Chunk> ();
		List<Chunk> needSpreadLightChunks = new List<Chunk> ();
		// Walks z downward and x upward. Recycled chunks are handed to new slots in this order, in
		// the order they were queued above.
		for (int z = map.chunkRectWidthZ - 1; z >= 0; z--)
		{
			for (int x = 0; x < map.chunkRectWidthX; x++)
			{
				if (newGridIntersectionFlags[x, z] == false)
				{
					Chunk chunk = chunksNeedRemove.Dequeue ();
					newChunks.Add (chunk);
					// The recycled chunk is unloaded, cleared and given its new absolute position
					// before it is stored in its new slot.
					chunk.Unload ();
					chunk.Reset ();
					chunk.SetPos (x + map.chunkRectMinX, z + map.chunkRectMinZ);
					map.SetRectLocalChunk (chunk, x, z);
					
					chunk.chunkGameObject.newPos = new Vector3 ((chunk.chunkX << 4) - centerAxis.x, 0, (chunk.chunkZ << 4) - centerAxis.z);
					// New chunks on the outer ring are hidden and left unmeshed; only interior
					// chunks get meshes.
					if (x == 0 || z == 0 || x == map.chunkRectWidthX - 1 || z == map.chunkRectWidthZ - 1)
					{
						chunk.chunkGameObject.gameObject.SetActiveRecursively(false);
						chunk.needGenMesh = false;
					}
				}
				else
				{
					// Kept chunks on the ring are only saved if dirty; saving is skipped in the
					// tutorial and the boss stage.
					if (x == 0 || z == 0 || x == map.chunkRectWidthX - 1 || z == map.chunkRectWidthZ - 1)
					{
						Chunk chunk = map.GetRectLocalChunk (x, z);
						if (chunk.isBlockDirty && ! isTutorial && ! isInBossStage)
						{
							MonoInstance<ChunkProvider>.instance.SaveChunk (chunk, false);
						}
					}
					else
					{
						Chunk chunk = map.GetRectLocalChunk (x, z);
						if (chunk.isBlockDirty && ! isTutorial && ! isInBossStage)
						{
							MonoInstance<ChunkProvider>.instance.SaveChunk (chunk, false);
						}

						// Matches the interior column or row that was on the old ring and so had
						// no mesh. Width 8 with deltaX +3 matches x = 4, which was old local 7;
						// deltaX -2 matches x = 2, which was old local 0.
						if (deltaData.deltaX > 0 && x == map.chunkRectWidthX - 1 - deltaData.deltaX || deltaData.deltaX < 0 && x == - deltaData.deltaX || deltaData.deltaZ > 0 && z == map.chunkRectWidthZ - 1 - deltaData.deltaZ || deltaData.deltaZ < 0 && z == - deltaData.deltaZ)
						{  //all aixs x, z; 
							chunk.chunkGameObject.Reset ();
							needGenMeshChunks.Add (chunk);
							chunk.needGenMesh = true;
						}
						else if (deltaData.needUpdateLight)
						{
							chunk.chunkGameObject.Reset ();
							needGenMeshChunks.Add (chunk);
							chunk.needGenMesh = true;
						}
						
						// One step further in than the test above (deltaX +3, width 8 matches x =
						// 3); these chunks only get boundary sky light spread. Because && groups
						// before ||, the !needUpdateLight test belongs only to the last deltaZ < 0
						// clause.
						if (deltaData.deltaX > 0 && x == map.chunkRectWidthX - 1 - deltaData.deltaX - 1 || deltaData.deltaX < 0 && x == - deltaData.deltaX + 1 || deltaData.deltaZ > 0 && z == map.chunkRectWidthZ - 1 - deltaData.deltaZ - 1 || deltaData.deltaZ < 0 && z == - deltaData.deltaZ + 1 && ! deltaData.needUpdateLight)
						{
							needSpreadLightChunks.Add (chunk);
						}
					}
				}
			}
		}
		
		loadedProgress = 0.4f;
		
		yield return new WaitForEndOfFrame ();
		
		// Only recycled chunks get new terrain and decorations.
		terrainGenerator.GenerateChunkTerrain (newChunks);
		terrainGenerator.Populate (newChunks);
		
		loadedProgress = 0.6f;
		
		yield return new WaitForEndOfFrame ();

		// New and remeshed chunks are lit first; then boundary sky light is spread across all
		// three lists, including the chunks that only need spreading.
		lightProcessor.LightChunks (newChunks);
		lightProcessor.LightChunks (needGenMeshChunks);
		
		lightProcessor.SpreadExtBoundarySkyLight (newChunks);
		lightProcessor.SpreadExtBoundarySkyLight (needGenMeshChunks);
		lightProcessor.SpreadExtBoundarySkyLight (needSpreadLightChunks);
		
		loadedProgress = 0.8f;
		
		yield return new WaitForEndOfFrame ();
		
		// The loop after the next yield drains map.chunksNeedToMesh.
		meshGenerator.GenerateMeshes (newChunks);
		meshGenerator.GenerateMeshes (needGenMeshChunks);
		
		loadedProgress = 1.0f;
		yield return new WaitForSeconds (0.5f);
		
		Chunk genChunk = null;
		// Converts the whole queue in one frame at centerAxis-relative positions; in normal play
		// Update converts at most one chunk per pass.
		while (map.chunksNeedToMesh.Count > 0)
		{
			genChunk = map.chunksNeedToMesh.Dequeue ();
			genChunk.chunkGameObject.newPos = new Vector3 ((genChunk.chunkX << 4) - centerAxis.x, 0, (genChunk.chunkZ << 4) - centerAxis.z);
			genChunk.chunkGameObject.CreateFromChunk (genChunk);
			genChunk.chunkGameObject.transform.position = genChunk.chunkGameObject.newPos;
		}
		
		// Lets Update resume its per-frame work and hides the progress bar.
		isLoaded = true;
		MonoInstance<GameSceneController>.instance.HideProgress ();
		oldCenterAxis = centerAxis;
	}
	
	/// <summary>
	/// Loads the static tables, quitting the application if any reader reports failure, then builds
	/// the Map, packages, tamed entity manager and save folders. Start and Init depend on all of
	/// these.
	/// </summary>
	private void Awake ()
	{
		// A fresh random seed each launch; Init later feeds GlobalData.seed to LCG, the terrain
		// generator, the base camp generator and worldRandom.
		GlobalData.seed = new System.Random().Next();
		
		if (!AchievementFileReader.SetAchievementAttribute())  //Initialize all achievement static instance.
		{
			Application.Quit();
		}
		if (!MoneyFileReader.SetConsumableMoney()) 
		{
			Application.Quit();
		}
		
		if (!ItemFileReader.SetItemDrawing())
		{
			Application.Quit();
		}
		
		if(!GlobalStringManager.Initialize())
		{
			Application.Quit ();
		}
		
		base.Awake ();
		
		for (int i = 0; i < lightValue.Length; i++)
		{
			float f = (i + 1) / (float) lightValue.Length;
			lightValue[i] = 0.15F + f * f * 0.85F;
		}
		
		Block.InitializeAllBlocks ();
		
		isTutorial = GlobalData.isTutorial;
		isInBossStage = false;
		
		if (isTutorial){
			mapSize = 6; 
		}else{
			// Example: mapSizeLevel 1 gives (1 + 2) * 4 = 12.
			mapSize = (GlobalData.mapSizeLevel+2)*4;
		}
		
		Block.InitBlockPropertys ();
		
		// The grid flag arrays at the end of Awake are sized from this map's window widths, so it
		// must exist first.
		map = new Map (16, 16);
		
		Item.Init ();
		itemPackage	= new ItemPackage();
		flowerPackage = new FlowerPackage();
		furnaturePackage = new FurnaturePackage();
		toolPackage = new ToolPackage();
		foodPackage = new FoodPackage();
        itemConverter = new ItemConverter(this.itemPackage);
		itemConverterCtrl = new ItemConverterController();
		
		chestPackageController = new ChestPackageController();

		CompundTable.Init ();
		
		shop = new Shop();
		
		// The tutorial uses its own TamedEntityManager subclass; both get Initialize.
		if(isTutorial){
			tamedEntityManager = new TamedEntityManagerInTutorial();
		}else{
			tamedEntityManager = new TamedEntityManager();
		}
		tamedEntityManager.Initialize ();
		
		// Unity's per-layer cull distances: a layer left at 0 uses the camera far plane, so only
		// these three layers cull earlier.
		var layerCullDistances = new float[32];
		layerCullDistances[LayerMask.NameToLayer("Particle_TorchFire")] = 30f;
		layerCullDistances[LayerMask.NameToLayer("Living")] = 45f;
		layerCullDistances[LayerMask.NameToLayer("Cutout")] = 40f;	
		
		Camera.main.layerCullDistances = layerCullDistances;
		
		itemMeshGenerator = new ItemMeshGenerator();
		
		SaveHelper.Init();
		SaveHelper.CreateWorldFolder (GlobalData.worldID);
		GlobalDataFile.Init();
		
		// Allocated once, so the window widths must stay as they are after Awake.
		oldGridIntersectionFlags = new bool[map.chunkRectWidthX, map.chunkRectWidthZ];
		newGridIntersectionFlags = new bool[map.chunkRectWidthX, map.chunkRectWidthZ];
		
		// Progress shown before Init starts the first build.
		loadedProgress = 0.2f;
	}
	
	public void CancelDropItem()
	{
		handHolder.CancelDropItem();
	}
	
	/// <summary>
	/// Sort comparison by distance of a chunk's (chunkX, chunkZ) from the window centre, so sorted
	/// lists put nearer chunks first. The z value goes into the y slot of Vector3, which does not
	/// change the distance.
	/// </summary>
	private int ChunksComparedByDistanceFromMapCenter (Chunk firstChunk, Chunk secondChunk)
	{
		//  Middle Position of "New Terrain Rectangle"
		Vector3 mapCenter = new Vector3 (map.GetChunkRectCenterX (), map.GetChunkRectCenterZ (), 0);
		
		return Vector3.Distance (new Vector3 (firstChunk.chunkX, firstChunk.chunkZ, 0), mapCenter).CompareTo (Vector3.Distance (new Vector3 (secondChunk.chunkX, secondChunk.chunkZ, 0), mapCenter));
	}	
	
	/// <summary>
	/// Creates one ChunkGameObject for every window slot at its centerAxis-relative position, under
	/// chunksParent. Recycled chunks later reuse these objects, so this runs once in Init after
	/// map.InitializeGridChunks.
	/// </summary>
	private void CreateChunkPrefabs ()	//Initalize
	{
		for (int i = 0; i < map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < map.chunkRectWidthZ; j++)
			{
				Chunk chunk = map.GetRectLocalChunk(i, j);
				Vector3 position = new Vector3 (chunk.chunkX * map.chunkBlockCountX - centerAxis.x, 0, chunk.chunkZ * map.chunkBlockCountZ - centerAxis.z);
				Transform newGameObject = Instantiate (chunkPrefab, position, Quaternion.identity) as Transform;
				newGameObject.parent = chunksParent;
				
				//  Why name chunk? 
				//		because we want View the name of chunk by Unity Scene 
				newGameObject.name = chunk.ToString();	
				
				ChunkGameObject chunkGo = newGameObject.GetComponent<ChunkGameObject>();
				chunk.chunkGameObject = chunkGo;
				chunk.chunkGameObject.newPos = position;
				chunkGo.Init ();
			}
		}
	}
	
	/// <summary>
	/// Waits for any background build, re-snaps centerAxis, moves the player, and computes how far
	/// the window must move to centre on the target chunk. Leaving the boss stage rebuilds the
	/// whole world; otherwise the window is shifted by the coroutine.
	/// </summary>
	private void CreateTerrainAfterTransport (Vector3 position)
	{
		if (IsBackgroundThreadWorking)
		{
			thread.Join ();
		}
		
		ResetCenterAxis (position);
		// Converts the absolute target into scene space with the possibly new centerAxis.
		Vector3 newPosition = new Vector3 (position.x - centerAxis.x, position.y, position.z - centerAxis.z);
		
		player.Transport (newPosition);
		
		// Example: window min 10 and width 8 give middle 14; a target at x = 300 is chunk 18, so
		// deltaX = 4.
		int playerMidX = map.chunkRectMinX + (map.chunkRectWidthX >> 1);
		int playerMidZ = map.chunkRectMinZ + (map.chunkRectWidthZ >> 1);
		// The target is already absolute, so no centerAxis is added here, unlike
		// UpdateChunkRectByPlayer.
		playerInChunkX = MathHelper.FastFloor (position.x) >> 4;
		playerInChunkZ = MathHelper.FastFloor (position.z) >> 4;
		int deltaX = playerInChunkX - playerMidX;
		int deltaZ = playerInChunkZ - playerMidZ;
		
		isLoaded = false;
		loadedProgress = 0.0f;
		MonoInstance<GameSceneController>.instance.ShowProgress ();
		
		if (isInBossStage)
		{
			MonoInstance<DayNightCycleController>.instance.Initialize (timeTicks);
			NeedUpdateSkyLight = false;
			
			if (GlobalData.showIndicator)
			{
				MonoInstance<IndicatorManager>.instance.ShowIndicator ();
			}
			MonoInstance<AudioManager>.instance.StopDungeonMusic ();
			MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealthVisibility (false);
			
			// Re-centres the map on the player's chunk; GenerateWorld then rebuilds every chunk
			// instead of shifting.
			map.ResetMapCenter (playerInChunkX, playerInChunkZ);
			isInBossStage = false;
			MonoInstance<GameSceneController>.instance.SetRenderLevel (GlobalData.mapSizeLevel);
			MonoInstance<DayNightCycleController>.instance.sun.renderer.enabled = true;
			
			RecycleAllUnusedInPool ();
			
			StartCoroutine (GenerateWorld ());
		}
		else
		{
			if (isTutorial){
				// The tutorial keeps its window where it is but still runs the coroutine to
				// relight and remesh.
				deltaX = deltaZ = 0;
			}
			// Carries the pending sky-light flag into the shift, then clears it.
			StartCoroutine (AsyncGenereteTerrain (new DeltaData (deltaX, deltaZ, NeedUpdateSkyLight)));
			NeedUpdateSkyLight = false;
		}
	}
	public void DelayedHideProgress()
	{
		MonoInstance<GameSceneController>.instance.HideProgress ();
	}
	
	/// <summary>
	/// Does nothing unless both the portal info and its dungeon info exist. Otherwise it takes the
	/// dungeon's consumable items, waits for the worker, saves the overworld, switches to the boss
	/// stage, starts building it and spawns the boss.
	/// </summary>
	public void EnterBossStage (DungeonPortalInfo dungeonPortalInfo, int portalIndex)
	{
		if (dungeonPortalInfo != null)
		{
			var dungeonInfo = dungeonPortalInfo.dungeonInfo;
			if (dungeonInfo != null)
			{
				Platform.FlurryDungeonEnter (portalIndex);
				
				bossDungeonInfo = dungeonInfo;
				dungeonIndex = portalIndex;
				for (int i=0; i<dungeonInfo.consumableItems.Count; i++)
				{
					var need = dungeonInfo.consumableItems[i];
					itemPackage.RemoveItem (need.id, need.count);
				}
				
				if (IsBackgroundThreadWorking)
				{
					thread.Join ();
				}
				
				needRespawn = true;
				player.Dismount ();
				
				if (! isInBossStage)
				{
					SaveWorldData (true);
				}
				
				RecycleAllUnusedInPool ();
				MonoInstance<IndicatorManager>.instance.HideIndicator ();
				
				player.SetRotation (Quaternion.identity);
				
				// Unity's int Random.Range excludes the upper bound, so the seed falls in 0 to
				// 1048575.
				bossStageSeed = UnityEngine.Random.Range (0, 1048576);
				isInBossStage = true;
				isLoaded = false;
				loadedProgress = 0.0f;
				
				MonoInstance<GameSceneController>.instance.SetRenderLevel (3);
				MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealthVisibility (true);
				MonoInstance<GameSceneController>.instance.uiPlaying.SetBossHealth (1.0f);
				MonoInstance<DayNightCycleController>.instance.sun.renderer.enabled = false;
				MonoInstance<DayNightCycleController>.instance.SetTime (900);
				MonoInstance<GameSceneController>.instance.SetLoadedProgress (loadedProgress);
				player.Transport (playerSpawnPositionInBossStage);
				ResetCenterAxis (playerSpawnPositionInBossStage);
				
				MonoInstance<GameSceneController>.instance.ShowProgress ();
				// StartCoroutine runs GenerateBossStageWorld up to its first yield at once, so the
				// stage terrain exists before the boss is spawned on the next line.
				StartCoroutine (GenerateBossStageWorld ());
				boss = MonoInstance<AnimalCreator>.instance.SpawnBoss (dungeonInfo.monsterID, bossSpawnPosition, dungeonInfo.dropoutItems, dungeonInfo.healthRatio, dungeonInfo.damageRatio, dungeonInfo.defenseRatio);
			}
		}
	}
	
	/// <summary>
	/// Re-centres the map at chunk (0, 0), hides every chunk object and drops pending meshes. It
	/// then builds the boss-stage chunks, decorating and meshing only the visible ones, and places
	/// the player on top of the boss portal.
	/// </summary>
	private IEnumerator GenerateBossStageWorld ()
	{
		map.ResetMapCenter (0, 0);
		
		var allChunks = map.GetAllChunks ();
		var allChunksInBossStage = map.GetAllChunksInBossStage ();
		var allVisibleChunks = map.GetAllVisibleChunksInBossStage ();
		for (int i = 0; i < allChunks.Count; i++)
		{
			allChunks[i].chunkGameObject.gameObject.SetActiveRecursively(false);
		}
		map.chunksNeedToMesh.Clear ();
		GenerateTerrain (allChunksInBossStage);
		loadedProgress = 0.25f;
		yield return new WaitForEndOfFrame ();
		
		GenerateWorldDecorations (allVisibleChunks);
		var spawnPosition = playerSpawnPositionInBossStage;
		// CreateBossPortal's return value is used as a height; the player spawns 2 above it.
		spawnPosition.y = portalController.CreateBossPortal () + 2;
		player.Transport (spawnPosition);
		GenerateLighting (allChunksInBossStage);
		loadedProgress = 0.5f;
		yield return new WaitForEndOfFrame ();
		
		// Nearest chunks first. All chunks are flagged off, then only the visible set is flagged
		// on, before GenerateMeshes.
		allChunksInBossStage.Sort (ChunksComparedByDistanceFromMapCenter);
		for (int i = 0; i < allChunksInBossStage.Count; i++)
		{
			allChunksInBossStage[i].needGenMesh = false;
		}
		for (int i = 0; i < allVisibleChunks.Count; i++)
		{
			allVisibleChunks[i].needGenMesh = true;
		}
		meshGenerator.GenerateMeshes (allChunksInBossStage);
		loadedProgress = 0.75f;
		
		yield return new WaitForEndOfFrame ();
		
		Chunk genChunk = null;
		while (map.chunksNeedToMesh.Count > 0)
		{
			genChunk = map.chunksNeedToMesh.Dequeue ();
			genChunk.chunkGameObject.newPos = new Vector3 ((genChunk.chunkX << 4) - centerAxis.x, 0, (genChunk.chunkZ << 4) - centerAxis.z);
			genChunk.chunkGameObject.CreateFromChunk (genChunk);
			genChunk.chunkGameObject.transform.position = genChunk.chunkGameObject.newPos;
		}
		// 0.9 is overwritten by 1.0 with no yield in between.
		loadedProgress = 0.9f;
		
		loadedProgress = 1.0f;
		yield return new WaitForSeconds (0.5f);

		isLoaded = true;
		MonoInstance<GameSceneController>.instance.HideProgress ();
		MonoInstance<AudioManager>.instance.PlayDungeonMusic ();
		
		oldCenterAxis = centerAxis;
	}
	
	private void GenerateLighting (List<Chunk> chunks)
	{
		lightProcessor.LightChunks (chunks);
		lightProcessor.SpreadExtBoundarySkyLight (chunks);
	}
	
	private void GenerateTerrain (List<Chunk> chunks)
	{
		terrainGenerator.GenerateChunkTerrain (chunks);
	}
	
	/// <summary>
	/// Full build of every chunk in the window: terrain, decorations for the visible chunks, a
	/// one-time base camp outside the tutorial, lighting, meshes nearest-first, then conversion to
	/// Unity meshes. Afterwards it saves and marks the world loaded.
	/// </summary>
	private IEnumerator GenerateWorld ()
	{
		var allVisibleChunks = map.GetAllVisibleChunks ();
		var allChunks = map.GetAllChunks ();
		
		MyProfiler.Start ();
		GenerateTerrain (allChunks);
		MyProfiler.EndAndLog ("Generate Terrain");
		
		loadedProgress = 0.4f;
		yield return new WaitForEndOfFrame ();
		
		MyProfiler.Start ();
		GenerateWorldDecorations (allVisibleChunks);
		MyProfiler.EndAndLog ("Generate World Decorations");
		
		// isBaseCampGenerated stops a rebuild, such as leaving the boss stage, from placing the
		// camp again; it is set only after GenerateBuildings returns.
		if(!isBaseCampGenerated && !isTutorial)
		{
			MyProfiler.Start ();
			baseCampGenerator.GenerateBuildings (playerSpawnPosition);
			isBaseCampGenerated = true;
			MyProfiler.EndAndLog ("Generate Base Camp");
		}
		
		MyProfiler.Start ();
		GenerateLighting (allChunks);
		MyProfiler.EndAndLog ("Generate Lighting");
		loadedProgress = 0.6f;
		
		yield return new WaitForEndOfFrame ();

		allChunks.Sort (ChunksComparedByDistanceFromMapCenter);
		
		MyProfiler.Start ();

		for (int i = 0; i < allChunks.Count; i++)
		{
			allChunks[i].needGenMesh = false;
		}
		
		for (int i = 0; i < allVisibleChunks.Count; i++)
		{
			allVisibleChunks[i].needGenMesh = true;
		}
		meshGenerator.GenerateMeshes (allChunks);
		
		MyProfiler.EndAndLog ("Generate Meshes");
		
		loadedProgress = 0.8f;
		
		yield return new WaitForEndOfFrame ();
		
		Chunk genChunk = null;
		while (map.chunksNeedToMesh.Count > 0)
		{
			genChunk = map.chunksNeedToMesh.Dequeue ();
			genChunk.chunkGameObject.newPos = new Vector3 ((genChunk.chunkX << 4) - centerAxis.x, 0, (genChunk.chunkZ << 4) - centerAxis.z);
			genChunk.chunkGameObject.CreateFromChunk (genChunk);
			genChunk.chunkGameObject.transform.position = genChunk.chunkGameObject.newPos;
		}
		
		// Writes the chunks the base camp changed.
		MonoInstance<ChunkProvider>.instance.SaveChunks(baseCampGenerator.populatedChunks, false);
		
		if (!isInBossStage && !isTutorial)
		{
			SaveHelper.SaveWorldData (this);
		}
		
		loadedProgress = 1.0f;
		yield return new WaitForSeconds (0.5f);
		
		isLoaded = true;
		
		MonoInstance<TimeManager>.instance.SetSceneTime ();

		MonoInstance<GameSceneController>.instance.HideProgress ();
		// A player loaded as dead gets the revive screen and the death handling once loading ends.
		if (player.IsDead)
		{
			MonoInstance<GameSceneController>.instance.ShowRevive ();
			player.OnStartDie ();
		}
		
		oldCenterAxis = centerAxis;
		
		// In the tutorial the skip button is shown only after the world finishes building.
		if (isTutorial){
			
			NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip,true);
		}
	}
	
	private void GenerateWorldDecorations (List<Chunk> chunks)
	{
		terrainGenerator.Populate (chunks);
	}
	
	/// <summary>
	/// Integer division drops the partial day; with 2500 ticks and 1000 ticks per day it returns 2.
	/// </summary>
	public int GetSurvivedDays ()
	{
		return timeTicks / MonoInstance<DayNightCycleController>.instance.totalTicksPerDay;
	}
	
	/// <summary>
	/// Runs from Start. It loads saved data, creates the block tools and the terrain, light and
	/// mesh processors, picks the spawn point, and restores player and package data. It then fixes
	/// centerAxis and the player position, lays out the chunk grid and objects, and starts
	/// GenerateWorld. Each step reads state set by the one before it.
	/// </summary>
	private void Init ()
	{	
		MonoInstance<TimeManager>.instance.UpdateTime();
		portalController = new PortalController (this, map);
		
		if (! DataReader.ReadInitialData ())
		{
			Debug.LogError ("Error Occurs when read game data");
		}
		
		MonoInstance<GameSceneController>.instance.SetRenderLevel (GlobalData.mapSizeLevel);
		
		// Default start time; SaveHelper.LoadWorldData on the next line can replace it.
		timeTicks = 300;
		
		SaveHelper.LoadWorldData (this);
		LCG.SetSeed (GlobalData.seed);
		
		MonoInstance<DayNightCycleController>.instance.Initialize (timeTicks);
		NeedUpdateSkyLight = false;
		
		MonoInstance<GameSceneController>.instance.uiPortal.Initialize (portalController);
		MonoInstance<ParticleController>.instance.ResetRecycleDistance (map.chunkRectWidthX);
		
		blockRemover = new BlockRemover (this, map);
		blockAdder = new BlockAdder (this, map);
		tamedEntityManager.uiMount = MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount;
		
		// Each processor gets its own BatchProcessor; all share the same map.
		terrainGenerator = new TerrainGenerator (map, new BatchProcessor <Chunk> (), new MyTerrainGenMethod (GlobalData.seed));
		baseCampGenerator = new BaseCampGenerator (map, GlobalData.seed);
		lightProcessor = new LightProcessor (new BatchProcessor <Chunk> (), map);
		meshGenerator = new MeshGenerator (new BatchProcessor <Chunk> (), map);
		asyncMeshGenerator = new MeshGenerator (new BatchProcessor <Chunk> (), map);
		// With no thread, IsBackgroundThreadWorking is false until the first dynamic shift.
		thread = null;
		
		
		
		// The tutorial uses its own spawn point and hides most of the HUD and the pickaxe.
		if (isTutorial){
			
			playerSpawnPosition = worldTutorialPlayerSpawnPosition;
			MonoInstance<GameSceneController>.instance.uiPlaying.objPlayerStatus.SetActive(false);
			MonoInstance<GameSceneController>.instance.uiPlaying.shortPackage.SetActive(false);
			MonoInstance<GameSceneController>.instance.uiPlaying.testView.SetActive(false);
			MonoInstance<GameSceneController>.instance.uiPlaying.money.SetActive(false);
			MonoInstance<GameSceneController>.instance.uiPlaying.buttons.SetActive(false);
			MonoInstance<GameSceneController>.instance.uiPlaying.btPause.SetActive(false);
			HandHolder._instance.ojTools[(int)ToolType.Pickaxe].SetActive(false);
			
		}else{
			playerSpawnPosition = worldPlayerSpawnPosition;
		}
		SaveHelper.LoadPlayerData (player, itemPackage);
		SaveHelper.LoadPlayerData (player, furnaturePackage);
		SaveHelper.LoadPlayerData (player, flowerPackage);
		SaveHelper.LoadPlayerData (player, toolPackage);
		SaveHelper.LoadPlayerData (player, foodPackage);
		
		InitShortPack();
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage ();
		
		// Must run before InitPlayerPos, which reads both centerAxis and diffAxis.
		ResetCenterAxisOnStart (playerSpawnPosition);
		oldCenterAxis = centerAxis;
		InitPlayerPos (playerSpawnPosition);
		
		// Lays out the grid around the spawn chunk; CreateChunkPrefabs then reads each chunk's
		// position from it.
		map.InitializeGridChunks (playerInChunkX, playerInChunkZ);
		CreateChunkPrefabs ();

		needRespawn = false;
		
		tamedEntityManager.ResetUnlock ();
		
		player.hungerMgr.Init();
		player.handHolder.ResetStates();

		SaveHelper.LoadTileEntities (itemConverterCtrl, portalController);
		
		worldRandom = new System.Random (GlobalData.seed ^ DateTime.Now.Millisecond);
		
		MonoInstance<AnimalCreator>.instance.IncreaseMaxCountByMapSize (GlobalData.mapSizeLevel);
		
		// Initialize A Map
		StartCoroutine (GenerateWorld ());
		
		if(isTutorial)
		{
			MonoInstance<DayNightCycleController>.instance.moon.renderer.enabled = false;
			HandHolder._instance.ojTools[(int)ToolType.Pickaxe].SetActive(false);
		}
		
		// Hides the progress bar after 3 seconds whether or not GenerateWorld has finished;
		// GenerateWorld also hides it at its end.
		Invoke("DelayedHideProgress",3.0f);
		
		
	}
	
	/// <summary>
	/// Places the player in scene space by removing diffAxis, and computes the spawn chunk. + and -
	/// bind tighter than &gt;&gt;, so the whole sum is shifted. If centerAxis started at zero, x =
	/// 1300 gives diffAxis 1024, scene x 276 and chunk 81.
	/// </summary>
	private void InitPlayerPos (Vector3 position)
	{
		playerInChunkX = MathHelper.FastFloor (position.x) + centerAxis.x - diffAxis.x >> 4;
		playerInChunkZ = MathHelper.FastFloor (position.z) + centerAxis.z - diffAxis.z >> 4;
		player.transform.position = new Vector3 (position.x - diffAxis.x, position.y, position.z - diffAxis.z);
		player.lastPosition = player.transform.position;
		player.ResetAABB ();
		
		// A saved mount is restored by clearing isRiding and mounting again, and it is registered
		// as the summoned entity.
		if (player.isRiding && player.ridingEntity != null)
		{
			player.isRiding = false;
			player.Mount (player.ridingEntity, false);
			tamedEntityManager.SetSummonedEntity (player.ridingEntity);
			if (player.ridingEntity.saddle != null)
			{
				player.ridingEntity.saddle.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the first 6 package slots. Each slot is emptied, AddItemIndex finds an index for
	/// its item id, the slot takes the entry at that index, and the count list is synced. Empty
	/// slots (id -1) skip the count update.
	/// </summary>
	public void InitShortPack()
	{
		for(int i=0;i<6;i++)
		{
			ItemPackageEntry entry = itemPackage.itemEntrys[i];
			itemPackage.itemEntrys[i] = ItemPackageEntry.emptyPackageEntry;
			itemPackage.itemEntrys[i] = itemPackage.itemEntrys[itemPackage.AddItemIndex(entry.id)];
			if(entry.id != -1)
				itemPackage.itemCountList[entry.id] = itemPackage.itemEntrys[i].count;
		}
	}
	
	/// <summary>
	/// True only for the listed flower ItemType values; AddItemAt uses it to pick the FlowerPack
	/// counters.
	/// </summary>
	public bool isFlowerPack(int itemID)
	{
		if(itemID==(int)ItemType.HongSeBaiHe ||  //42
			itemID==(int)ItemType.JinSeHuaHe || //8
			itemID==(int)ItemType.FengXianHuaHe || //41
			itemID==(int)ItemType.XiaoHuShaLan || //26
			itemID==(int)ItemType.DaHuaQiShaLan || //25
			itemID== (int)ItemType.ShanYangDan ||
		    itemID== (int)ItemType.ShanYangShi ||
		    itemID== (int)ItemType.ShanYangSi ||
		    itemID==(int)ItemType.BaiHuaQiShaLan || //23
		    itemID==(int)ItemType.ChaoHu || //38
		    itemID== (int)ItemType.ChaoHu1 ||
		    itemID== (int)ItemType.ChaoHu2 ||
		    itemID==(int)ItemType.HongHuaQiShaLan || //24
		    itemID==(int)ItemType.FengHuang || //39
		    itemID== (int)ItemType.FengHuang1 ||
		    itemID== (int)ItemType.FengHuang2 ||
		    itemID== (int)ItemType.BingXinBai ||
		    itemID== (int)ItemType.BingXinHuang ||
		    itemID== (int)ItemType.WuSeLianHuaBei ||
		    itemID== (int)ItemType.XiangSeLianHuaBei ||
		    itemID== (int)ItemType.HongHongGuo || //49
		    itemID== (int)ItemType.HuoYan || //34
		    itemID== (int)ItemType.TaoZi || //40
		    itemID==(int)ItemType.NvErYun || //43
		    itemID== (int)ItemType.ShuLei_3 ||
		    itemID== (int)ItemType.ShuLei_3_2 ||
		    itemID== (int)ItemType.ShuLei_3_3
			)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True only for the listed food ItemType values.
	/// </summary>
	public bool isFoodPack(int itemID)
	{
		if(itemID==(int)ItemType.YangRou ||
		   itemID==(int)ItemType.KaoYangRou ||
		   itemID==(int)ItemType.KaoYangRou_2 ||
		   
		   itemID==(int)ItemType.MianBao ||
		   itemID==(int)ItemType.MianBao1 ||
		   
		   itemID==(int)ItemType.TaoZi1 ||
		   
		   itemID==(int)ItemType.HongHua ||
		    itemID== (int)ItemType.BaiHua ||
		    itemID== (int)ItemType.HuangHua ||
		    
		    itemID==(int)ItemType.ShuLeiYu ||
		    
		    itemID==(int)ItemType.YangNai ||
		    
		    itemID==(int)ItemType.SaiMa)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True only for the listed furniture ItemType values.
	/// </summary>
	public bool isFurnaturePack(int itemID)
	{
		if(itemID==(int)ItemType.Furnace ||
		   itemID==(int)ItemType.ChildFloor ||
		   itemID==(int)ItemType.Grid ||
		   itemID==(int)ItemType.TuNiao ||
		   itemID==(int)ItemType.BingXiang ||
		   itemID==(int)ItemType.YangrouBanjia ||
		   itemID==(int)ItemType.DuJuanZhuang ||
		   itemID==(int)ItemType.HongDengLong ||
		   itemID==(int)ItemType.Chuizi ||
		   itemID==(int)ItemType.DuanTou ||
		   itemID==(int)ItemType.DaoLai ||
		   itemID==(int)ItemType.DaoTengmiao ||
		   itemID==(int)ItemType.JiaoDiZhuo ||
		   itemID==(int)ItemType.YanZhang ||
		   itemID==(int)ItemType.LiuRenJuShengTa ||
		   itemID==(int)ItemType.ChunShengZhu ||
		   itemID==(int)ItemType.JiarenXiaozhangfu ||
		   itemID==(int)ItemType.JiarenXiaozhaoyun ||
		   itemID==(int)ItemType.HzLight ||
		   itemID==(int)ItemType.JiuPingZhuang ||
		   itemID==(int)ItemType.LuHe 
		   )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// False for any id outside the listed set, which includes every id from 58 to 157 inclusive; a
	/// listed id that is also a flower or furniture is false too.
	/// </summary>
	public bool isItemPack(int itemID)
	{
		if(!(itemID==(int)ItemType.Dirt || //1
		   itemID==(int)ItemType.FarmLand || //5
		   (itemID>=58 && itemID<=157) ||
			itemID==(int)ItemType.Stone || //4
		    itemID==6 ||
		    itemID==(int)ItemType.Log ||  //16
		    itemID==(int)ItemType.House ||  //33
		    itemID==(int)ItemType.Chest ||  //44
		    itemID==(int)ItemType.Workbench ||  //45
		    itemID==(int)ItemType.HomeKey_1 ||  //33
		    itemID==(int)ItemType.Glass 
		   ))
		{
			return false;
		}
		
		if(isFlowerPack(itemID))return false;
		if(isFurnaturePack(itemID))return false;
		return true;
		
	}
	
	public bool isToolPack(int itemID)
	{
		if(itemID==Item.woodSword.id || itemID==Item.darkIronPickaxe.id)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Runs after every Update so the map can do its mesh work each frame.
	/// </summary>
	private void LateUpdate ()
	{
		map.GenMesh (this);
	}
	
	/// <summary>
	/// On pause, saves everything only when the world is loaded, the player is alive, and not in
	/// the tutorial or boss stage. Dirty chunks are skipped while the background thread is running.
	/// </summary>
	private void OnApplicationPause (bool pausing)
	{
		if (isLoaded && !player.IsDead)			// Inactivated Application would do nothing.
		{
			if (pausing && !isTutorial && !isInBossStage)
			{
				GlobalDataFile.SaveData ();
				SaveHelper.SaveWorldData (this);
				SaveHelper.SaveTileEntities (itemConverterCtrl, portalController);
				SaveHelper.SavePlayerData (player, itemPackage);
				SaveHelper.SavePlayerData (player, furnaturePackage);
				SaveHelper.SavePlayerData (player, flowerPackage);
				SaveHelper.SavePlayerData (player, toolPackage);
				SaveHelper.SavePlayerData (player, foodPackage);
				if (! IsBackgroundThreadWorking)
				{
					map.SaveDirtChunks();
				}
			}
		}
	}
	
	/// <summary>
	/// A negative slot or a missing entry clears the held item. An empty stack remembers the slot
	/// and shows either a toast or a purchase prompt, then returns without touching the hand.
	/// Otherwise the entry's id becomes the held item.
	/// </summary>
	public void OnSetItemSelect (int selectIndex)
	{
		ItemPackageEntry entry = null;
		if (selectIndex < 0)
		{
			currentHoldItemId = -1;
		}
		else
		{
			entry = itemPackage.GetItemPackageEntry (selectIndex);
			if (entry == null)
			{
				currentHoldItemId = -1;
			}
			else
			{
				if(entry.count==0)
				{
					UIPlayingItemButtonEvent.currentIndex = selectIndex;
					
					currentHoldItemId = -1;
					
					ItemPackageEntry item = entry;
					
					int price = MonoInstance<UIItemIconFactory>.instance.forPriceByid(item.id);
					int itemID = item.id;
					
					if(item.id==4 || item.id==1 || item.id==5)
					{
						HomeKey.showToast("Your base block is used up!");
					}
					else if(item.id==Item.woodSword.id || item.id==Item.darkIronPickaxe.id)
					{
				    	MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show (GlobalStringManager.dict["purchase_additem"],price,itemID,new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemDurability),JumpType.AddItem);
						
					}
					else
					{	
					MonoInstance<GameSceneController>.instance.uiPurchaseComfirmation.Show (GlobalStringManager.dict["purchase_additem"],price,itemID,new PurchaseCallBack(MonoInstance<World>.instance.itemPackage.AddItemNumber),JumpType.AddItem);
					}
					
					return;
				}
				else
				{
					currentHoldItemId = entry.id;
				}
			}
		}
		
		if (currentHoldItemId == -1)
		{
			handHolder.SetHoldItem(entry, false);
		}
		else
		{
			handHolder.SetHoldItem(entry, false);
			// Only ids below 256 are cast through byte to a BlockType for blockAdder; for example
			// id 45 becomes BlockType 45.
			if (currentHoldItemId < 256)
			{
				blockAdder.ChangeCurrentBlockType ((BlockType) ((byte) currentHoldItemId));
			}
		}
	}
	
	/// <summary>
	/// Returns unused pooled particles, projectiles, falling objects and animals; called before
	/// transports into and out of the boss stage.
	/// </summary>
	public void RecycleAllUnusedInPool ()
	{
		MonoInstance<ParticleController>.instance.RecycleAllUnused ();
		MonoInstance<ProjectileFactory>.instance.RecycleAllUnused ();
		MonoInstance<FallObjectController>.instance.RecycleAllUnused ();
		MonoInstance<AnimalCreator>.instance.RecycleAllUnused ();
	}
	
	/// <summary>
	/// Compares the target with the player's current absolute position (scene pos + centerAxis) and
	/// re-snaps only when the larger of the x and z gaps is at least 512. C# integer division
	/// truncates toward zero, so x = -700 snaps to -512 and x = -100 to 0.
	/// </summary>
	private void ResetCenterAxis (Vector3 position)
	{
		Vector3 oldPosition = player.pos + centerAxis;
		float largeDeltaXZ = Mathf.Max (Mathf.Abs (oldPosition.x - position.x), Mathf.Abs (oldPosition.z - position.z));
		
		if (largeDeltaXZ >= AXIS_INTERVAL)
		{
			centerAxis = new Vector3i (MathHelper.FastFloor (position.x) / AXIS_INTERVAL * AXIS_INTERVAL, 0, MathHelper.FastFloor (position.z) / AXIS_INTERVAL * AXIS_INTERVAL);
			MonoInstance<IndicatorManager>.instance.ResetPositionByCenterAxis ();
		}
	}
	
	/// <summary>
	/// Adds the snapped spawn offset to centerAxis instead of replacing it, and keeps it in
	/// diffAxis for InitPlayerPos.
	/// </summary>
	private void ResetCenterAxisOnStart (Vector3 position)
	{
		diffAxis = new Vector3i (MathHelper.FastFloor (position.x) / AXIS_INTERVAL * AXIS_INTERVAL, 0, MathHelper.FastFloor (position.z) / AXIS_INTERVAL * AXIS_INTERVAL);
		centerAxis.x += diffAxis.x;
		centerAxis.z += diffAxis.z;
		MonoInstance<IndicatorManager>.instance.ResetPositionByCenterAxis ();
	}
	
	/// <summary>
	/// Moves the player back to the world spawn before respawning; Revive below respawns in place.
	/// </summary>
	public void RespawnPlayer ()
	{
		TransportPlayer (worldPlayerSpawnPosition);
		player.OnRespawn ();
	}
	
	public void Revive ()
	{
		player.OnRespawn ();
	}
	
	/// <summary>
	/// Collects every chunk in the window, row by row, and saves them in one call.
	/// </summary>
	private void SaveCurrentChunks (bool needRecycle)
	{
		List<Chunk> chunks = new List<Chunk> ();
		for (int i = 0; i < map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < map.chunkRectWidthZ; j++)
			{
				chunks.Add (map.GetRectLocalChunk(i, j));
			}
		}
		
		MonoInstance<ChunkProvider>.instance.SaveChunks (chunks, needRecycle);
	}
	
	/// <summary>
	/// Does nothing in the tutorial or the boss stage. Otherwise it saves world data, chunks, tile
	/// entities, every package and global data, logging how long each group takes.
	/// </summary>
	public void SaveWorldData (bool needRecycle)
	{
		if (!isTutorial && !isInBossStage)
		{
			MyProfiler.Start ();
			SaveHelper.SaveWorldData (this);
			MyProfiler.EndAndLog ("Save world data: ");
			MyProfiler.Start ();
			SaveCurrentChunks (needRecycle);
			MyProfiler.EndAndLog ("Save chunks: ");
			MyProfiler.Start ();
			SaveHelper.SaveTileEntities (itemConverterCtrl, portalController);
			SaveHelper.SavePlayerData (player, itemPackage);
			SaveHelper.SavePlayerData (player, furnaturePackage);
			SaveHelper.SavePlayerData (player, flowerPackage);
			SaveHelper.SavePlayerData (player, toolPackage);
			SaveHelper.SavePlayerData (player, foodPackage);
			GlobalDataFile.SaveData ();
			MyProfiler.EndAndLog ("Save other data: ");
		}
	}
	
	/// <summary>
	/// Takes a scene-space block position and makes it absolute with centerAxis. Dirt or grass
	/// becomes farmland only if the block exists and the block above is air.
	/// </summary>
	public void SetDirtToFarmland (Vector3i position)
	{
		position += centerAxis;
		
		if (! map.IsBlockExist (position.x, position.y, position.z))
		{
			return;
		}
		
		BlockType frontType = map.GetBlockType (position.x, position.y, position.z);
		
		if (frontType == BlockType.Dirt || frontType == BlockType.GrassLand)
		{
			// y < 127 keeps the y + 1 lookup at 127 or below.
			if (position.y < 127 && map.GetBlockType (position.x, position.y + 1, position.z) == BlockType.None)
			{
				// Arithmetic shift and mask split the absolute x: 37 gives chunk 2, local 5; -1
				// gives chunk -1, local 15.
				int chunkX = position.x >> 4;
				int chunkZ = position.z >> 4;
				int x = position.x & 0xf;
				int y = position.y;
				int z = position.z & 0xf;
				Chunk chunk = map.GetChunk (chunkX, chunkZ);
				chunk.SetBlockType (x, y, z, BlockType.FarmLand);
				chunk.SetBlockMetaData (x, y, z, 0);
				// Marks the chunk so the map rebuilds its mesh.
				chunk.markedUpdate = true;
			}
		}
	}
	
	/// <summary>
	/// Refuses during daylight, in the boss stage or while the player is hurt, showing the matching
	/// message. Otherwise it waits for the worker, drops pending meshes, jumps to day time and
	/// flags a sky-light update, which the next window update applies by remeshing.
	/// </summary>
	public void SkipNight ()
	{
		if (! MonoInstance<DayNightCycleController>.instance.IsSkyDark ())
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage (GlobalStringManager.dict["error_sleep_day"]);
			return;
		}
		
		if (isInBossStage)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage (GlobalStringManager.dict["error_sleep_dungeon"]);
			return;
		}
		
		if (player.IsInHurtState)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage (GlobalStringManager.dict["error_sleep_hurt"]);
			return;
		}
		
		if (IsBackgroundThreadWorking)
		{
			thread.Join ();
		}
		
		map.chunksNeedToMesh.Clear ();
		timeTicks = MonoInstance<DayNightCycleController>.instance.SetToDayTime (timeTicks);
		MonoInstance<DayNightCycleController>.instance.ForceSetTime (timeTicks);
		NeedUpdateSkyLight = true;
		MonoInstance<GameSceneController>.instance.TweenBlackMask ();
	}
	
	/// <summary>
	/// Awake has already built the map and packages by the time Init runs.
	/// </summary>
	private void Start ()
	{
		Init ();
		player.skillMgr.RefreshExperience ();
	}
	
	/// <summary>
	/// True while the worker exists and is neither Stopped nor Unstarted; ThreadState is a flag
	/// set, so each state is tested with a mask.
	/// </summary>
	public bool IsBackgroundThreadWorking
	{
		get
		{
			return thread != null && ((thread.ThreadState & ThreadState.Stopped) == 0) && ((thread.ThreadState & ThreadState.Unstarted) == 0);
		}
	}
	
	/// <summary>
	/// Window shift in chunks plus whether sky light changed. It is passed as object to the thread
	/// or coroutine and unboxed there.
	/// </summary>
	public struct DeltaData
	{
		public int deltaX;
		public int deltaZ;
		public bool needUpdateLight;
		
		public DeltaData (int x, int z, bool needUpdateLight)
		{
			deltaX = x;
			deltaZ = z;
			this.needUpdateLight = needUpdateLight;
		}
	}
	
	/// <summary>
	/// Set on the first dynamic shift; turns on the mesh throttling in Update.
	/// </summary>
	public bool isDynamicBuild = false;
	/// <summary>
	/// Alternates so Update converts a queued chunk on at most every other pass.
	/// </summary>
	private bool isLastFrameToMesh = false;
	/// <summary>
	/// Adds up frame time; past 1 second it and genTimeFlag reset to 0.
	/// </summary>
	private float timeFlag = 0f;
	/// <summary>
	/// Update skips mesh conversion while this is above 0.2.
	/// </summary>
	private float genTimeFlag = 0f;
	/// <summary>
	/// Auto-reset event the worker sets once it has moved the window bounds and slots; the main
	/// thread blocks on it after starting the worker.
	/// </summary>
	private AutoResetEvent chunkRectMoved = new AutoResetEvent (false);	// the thread has moved the chunk rect and slots
	/// <summary>
	/// Ignores updates with no shift and no light change. Under a lock on this, a still-running
	/// worker makes moves of at most one chunk per axis return (later frames retry with fresh
	/// deltas), while larger moves wait for it. A new worker is then started, and the main thread
	/// blocks until the window has moved. A return inside try still runs the finally that releases
	/// the lock.
	/// </summary>
	public void AsyncDynamicCreateTerrain (DeltaData deltaData)
	{
		if (deltaData.needUpdateLight || deltaData.deltaX != 0 || deltaData.deltaZ != 0)
		{
			isDynamicBuild = true;
			Monitor.Enter (this);
			try
			{
				if (thread != null && ((thread.ThreadState & ThreadState.Stopped) == 0) && ((thread.ThreadState & ThreadState.Unstarted) == 0))
				{
					if (Mathf.Abs (deltaData.deltaX) <= 1 && Mathf.Abs (deltaData.deltaZ) <= 1)
					{
						return;
					}
					
					if (((thread.ThreadState & ThreadState.Stopped) == 0) && ((thread.ThreadState & ThreadState.Unstarted) == 0))
					{
						thread.Join ();
					}
				}
				
				thread = new Thread (DynamicCreateTerrain);
				thread.IsBackground = true;
				thread.Start (deltaData);
				// Terrain, lighting and meshing keep running on the worker after this returns;
				// only the remap is waited for.
				chunkRectMoved.WaitOne ();
				// Clears the sky-light flag only when this shift carried it.
				if (deltaData.needUpdateLight)
				{
					NeedUpdateSkyLight = false;
				}
			}
			catch (Exception e)
			{
				// Failures are logged as warnings and the frame continues.
				Debug.LogWarning (e.Message);
			}
			finally
			{
				Monitor.Exit (this);
			}
		}
	}
	
	/// <summary>
	/// Worker version of AsyncGenereteTerrain's remap: no yields, no progress, and no SetActive
	/// calls, since Unity object APIs belong to the main thread. Chunks already marked markedUpdate
	/// are left out of a light-only remesh, and meshes come from asyncMeshGenerator.
	/// </summary>
	private void DynamicCreateTerrain (object o)
	{
		DeltaData deltaData = (DeltaData) o;
		int newChunkRectMinX = map.chunkRectMinX + deltaData.deltaX;
		int newChunkRectMinZ = map.chunkRectMinZ + deltaData.deltaZ;
		
		for (int i = 0; i < map.chunkRectWidthX; i++)
		{
			for (int j = 0; j < map.chunkRectWidthZ; j++)
			{
				oldGridIntersectionFlags[i, j] = false;
				newGridIntersectionFlags[i, j] = false;
			}
		}
		
		int xStart = newChunkRectMinX;
		int xEnd = map.chunkRectMaxX;
		if (newChunkRectMinX < map.chunkRectMinX)
		{
			xStart = map.chunkRectMinX;
			xEnd = newChunkRectMinX + map.chunkRectWidthX;
		}
		
		int zStart = newChunkRectMinZ;
		int zEnd = map.chunkRectMaxZ;
		if (newChunkRectMinZ < map.chunkRectMinZ)
		{
			zStart = map.chunkRectMinZ;
			zEnd = newChunkRectMinZ + map.chunkRectWidthZ;
		}
		
		for (int x = xStart; x < xEnd; x++)
		{
			for (int z = zStart; z < zEnd; z++)
			{
				oldGridIntersectionFlags[x - map.chunkRectMinX, z - map.chunkRectMinZ] = true;
				newGridIntersectionFlags[x - newChunkRectMinX, z - newChunkRectMinZ] = true;
			}
		}
		
		Queue<Chunk> chunksNeedRemove = new Queue<Chunk> ();
		List<Chunk> chunksDontRemove = new List<Chunk> ();
		for (int x = 0; x < map.chunkRectWidthX; x++)
		{
			for (int z = 0; z < map.chunkRectWidthZ; z++)
			{
				if (oldGridIntersectionFlags[x, z] == false)
				{
					chunksNeedRemove.Enqueue (map.GetRectLocalChunk (x, z));
				}
				else
				{
					chunksDontRemove.Add (map.GetRectLocalChunk (x, z));
				}
			}
		}
		
		for (int i = 0; i < chunksDontRemove.Count; i++)
		{
			Chunk chunk = chunksDontRemove [i];
			map.SetRectLocalChunk (chunk, chunk.chunkX - newChunkRectMinX, chunk.chunkZ - newChunkRectMinZ);
		}
		
		map.chunkRectMinX = newChunkRectMinX;
		map.chunkRectMinZ = newChunkRectMinZ;
		map.chunkRectMaxX = map.chunkRectMinX + map.chunkRectWidthX;
		map.chunkRectMaxZ = map.chunkRectMinZ + map.chunkRectWidthZ;
		
		map.chunkRectMinBlockX = map.chunkRectMinX << 4;
		map.chunkRectMaxBlockX = map.chunkRectMaxX << 4;
		map.chunkRectMinBlockZ = map.chunkRectMinZ << 4;
		map.chunkRectMaxBlockZ = map.chunkRectMaxZ << 4;
		
		List<Chunk> newChunks = new List<Chunk> ();
		List<Chunk> needGenMeshChunks = new List<Chunk> ();
		List<Chunk> needSpreadLightChunks = new List<Chunk> ();
		for (int z = map.chunkRectWidthZ - 1; z >= 0; z--)
		{
			for (int x = 0; x < map.chunkRectWidthX; x++)
			{
				if (newGridIntersectionFlags[x, z] == false)
				{
					Chunk chunk = chunksNeedRemove.Dequeue ();
					newChunks.Add (chunk);
					chunk.Unload ();
					chunk.Reset ();
					chunk.SetPos (x + map.chunkRectMinX, z + map.chunkRectMinZ);
					map.SetRectLocalChunk (chunk, x, z);
					
					chunk.chunkGameObject.newPos = new Vector3 ((chunk.chunkX << 4) - centerAxis.x, 0, (chunk.chunkZ << 4) - centerAxis.z);
					// Only clears needGenMesh; the coroutine version also deactivates the ring
					// chunk's object.
					if (x == 0 || z == 0 || x == map.chunkRectWidthX - 1 || z == map.chunkRectWidthZ - 1)
					{
						chunk.needGenMesh = false;
					}
				}
				else
				{
					if (x == 0 || z == 0 || x == map.chunkRectWidthX - 1 || z == map.chunkRectWidthZ - 1)
					{
						Chunk chunk = map.GetRectLocalChunk (x, z);
						if (chunk.isBlockDirty && ! isTutorial && ! isInBossStage)
						{
							MonoInstance<ChunkProvider>.instance.SaveChunk (chunk, false);
						}
					}
					else
					{
						Chunk chunk = map.GetRectLocalChunk (x, z);
						if (chunk.isBlockDirty && ! isTutorial && ! isInBossStage)
						{
							MonoInstance<ChunkProvider>.instance.SaveChunk (chunk, false);
						}

						if (deltaData.deltaX > 0 && x == map.chunkRectWidthX - 1 - deltaData.deltaX || deltaData.deltaX < 0 && x == - deltaData.deltaX || deltaData.deltaZ > 0 && z == map.chunkRectWidthZ - 1 - deltaData.deltaZ || deltaData.deltaZ < 0 && z == - deltaData.deltaZ)
						{
							chunk.chunkGameObject.Reset ();
							needGenMeshChunks.Add (chunk);
							chunk.needGenMesh = true;
						}
						else if (deltaData.needUpdateLight && !chunk.markedUpdate)
						{
								chunk.chunkGameObject.Reset ();
								needGenMeshChunks.Add (chunk);
								chunk.needGenMesh = true;
						}
						
						if (deltaData.deltaX > 0 && x == map.chunkRectWidthX - 1 - deltaData.deltaX - 1 || deltaData.deltaX < 0 && x == - deltaData.deltaX + 1 || deltaData.deltaZ > 0 && z == map.chunkRectWidthZ - 1 - deltaData.deltaZ - 1 || deltaData.deltaZ < 0 && z == - deltaData.deltaZ + 1 && ! deltaData.needUpdateLight)
						{
							needSpreadLightChunks.Add (chunk);
						}
					}
				}
			}
		}
		
		// Signals the waiting main thread once bounds and slots are final, before the slow
		// generation steps.
		chunkRectMoved.Set ();
		terrainGenerator.GenerateChunkTerrain (newChunks);
		terrainGenerator.Populate (newChunks);

		lightProcessor.LightChunks (newChunks);
		lightProcessor.LightChunks (needGenMeshChunks);

		lightProcessor.SpreadExtBoundarySkyLight (newChunks);
		lightProcessor.SpreadExtBoundarySkyLight (needGenMeshChunks);
		lightProcessor.SpreadExtBoundarySkyLight (needSpreadLightChunks);

		asyncMeshGenerator.GenerateMeshes (newChunks);
		asyncMeshGenerator.GenerateMeshes (needGenMeshChunks);
	}
	
	/// <summary>
	/// Clears the respawn flag, then rebuilds around the target.
	/// </summary>
	public void TransportPlayer (Vector3 position)
	{
		needRespawn = false;
		CreateTerrainAfterTransport (position);
	}
	
	/// <summary>
	/// While loading it only pushes loadedProgress to the UI. Once loaded, it updates time, shifts
	/// the window in the overworld and converts at most one queued chunk per pass. It then spawns
	/// monsters at night or runs random ticks by day, and runs per-tick updates when timeTicker
	/// fires.
	/// </summary>
	private void Update ()
	{
		if (!isLoaded)
		{
			MonoInstance<GameSceneController>.instance.SetLoadedProgress (loadedProgress);
		}
		else
		{
			MonoInstance<TimeManager>.instance.UpdateTime ();
						
			if (!isInBossStage && !isTutorial)
			{
				UpdateChunkRectByPlayer (player.pos);
				bool shouldCreateMesh = true;
				
				if (isDynamicBuild)
				{
					isLastFrameToMesh = false;
					timeFlag += Time.deltaTime;

					// With dynamic builds active, conversion pauses while genTimeFlag is above 0.2
					// s within the current 1-second window.
					if (genTimeFlag > 0.200f) {
						shouldCreateMesh = false;
					}
					
					if (timeFlag > 1.000f)
					{
						timeFlag = 0.000f;
						genTimeFlag = 0.000f;
					}
				}
				
				if (shouldCreateMesh && !isLastFrameToMesh && map.chunksNeedToMesh.Count > 0)
				{
					isLastFrameToMesh = true;
					
					Chunk genChunk = null;
					// Dequeues until it finds a chunk not yet converted and not flagged
					// needGenMesh; chunks passed over are dropped from the queue. If the queue
					// runs out first, genChunk is the last one dequeued, and the check below still
					// converts it if it has no Unity mesh.
					while (map.chunksNeedToMesh.Count > 0)
					{
						genChunk = map.chunksNeedToMesh.Dequeue ();
						if(genChunk !=null && !genChunk.chunkGameObject.hasConvertToUnityMesh && !genChunk.needGenMesh)
						{	
							break;
						}
					}
					if (genChunk != null && ! genChunk.chunkGameObject.hasConvertToUnityMesh)
					{
						genChunk.chunkGameObject.newPos = new Vector3 ((genChunk.chunkX << 4) - centerAxis.x, 0, (genChunk.chunkZ << 4) - centerAxis.z);
						genChunk.chunkGameObject.CreateFromChunk (genChunk);
						genChunk.chunkGameObject.transform.position = genChunk.chunkGameObject.newPos;
					}
				}
				else
				{
					isLastFrameToMesh = false;
				}
			}
			
			if (MonoInstance<DayNightCycleController>.instance.IsAtNight ())
			{
				// && groups first: monsters spawn every night in the overworld, but in the boss
				// stage only while a live boss exists.
				if (! isInBossStage || boss != null && ! boss.IsDead)
				{
					map.SpawnMonster (this);
				}
			}
			else if(!isInBossStage && !isTutorial)
			{
				// Random block ticks run only by day in the overworld outside the tutorial.
				map.RandomUpdateTick (this);
			}
			
			if (timeTicker.IsReady (Time.deltaTime))
			{
				// Game time stops in the boss stage and the tutorial; map ticks also stop in the
				// boss stage and run in the tutorial only when the tutorial manager enables them.
				if (! isInBossStage && !isTutorial)
				{
					timeTicks ++;
					MonoInstance<DayNightCycleController>.instance.SetTime (timeTicks);
				}
				
				if(!isInBossStage)
				{
					if(!isTutorial || MonoInstance<TutorialManager>.instance.EnableUpdate)
					{ 
						map.UpdateTick (this);
					}
				}
				tamedEntityManager.UpdateTick ();
			}
		}
	}
	
	/// <summary>
	/// Turns the player's scene position into an absolute chunk by adding centerAxis and shifting
	/// by 4, then requests a shift by its offset from the window middle. Example: min 10 and width
	/// 8 give middle 14; scene x 60 with centerAxis 512 is block 572, chunk 35, so deltaX = 21.
	/// </summary>
	private void UpdateChunkRectByPlayer (Vector3 playerPos)
	{
		int playerMidX = map.chunkRectMinX + (map.chunkRectWidthX >> 1);
		int playerMidZ = map.chunkRectMinZ + (map.chunkRectWidthZ >> 1);
		playerInChunkX = MathHelper.FastFloor (playerPos.x) + centerAxis.x >> 4;
		playerInChunkZ = MathHelper.FastFloor (playerPos.z) + centerAxis.z >> 4;
		int deltaX = playerInChunkX - playerMidX;
		int deltaZ = playerInChunkZ - playerMidZ;
		
		AsyncDynamicCreateTerrain (new DeltaData (deltaX, deltaZ, NeedUpdateSkyLight));
	}
}
