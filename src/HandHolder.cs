/*
 * Tracks what the player holds, shows the matching hand model and switches the player's HandState
 * to suit it; it also runs a hold-to-drop timer and the magic and gain-spell cooldowns.
 * SetHoldItem is the entry point. It asks the current state which HandState fits the entry and
 * interrupts the old action. It then shows one of the tool models, the flat item plane, the block
 * mesh or the bare hand, and keeps ojCurrentHold on whichever one is active. Awake must run before
 * any state is used, because it builds the shared HandState instances; OnDestroy releases them.
 */
using UnityEngine;

//玩家手持物状态管理
public class HandHolder : MonoBehaviour {
	/// <summary>
	/// Seconds after dropTimeFlag before drop progress appears. Update drops the stack once more
	/// than 0.3 + 2 = 2.3 seconds have passed.
	/// </summary>
	private const float DROPPING_PREPARE_TIME=0.3f;
	private const float DROPPING_DURTION=2f;
	
	public PlayerAnimationController animationController;
	public Transform arrowSpawnPos;
	public Transform magicSpawnPos;
	public EntityPlayer player;

    public GameObject ojHand;               //手持物体对象

    public MeshFilter blockMeshFilter;      //手持的方块对象
    public GameObject itemPlane;            //手持情妹mesh对象

    public GameObject[] ojTools;            //8类工具表
	
	/// <summary>
	/// Holds the one display object that is active. SetHoldItem deactivates it before swapping, so
	/// two models are never shown together.
	/// </summary>
	private GameObject ojCurrentHold;		//当前手持物. 避免双重显示
	
	[HideInInspector]
	public HandState state;					//当前状态			
	[HideInInspector]
	public int currentHoldItemId=-1;
	
	/// <summary>
	/// Compared by reference in HandleRemoveItem and SetHoldItem. It is set to null when the hand
	/// is empty.
	/// </summary>
	private ItemPackageEntry holdPackageEntry;
	
	private bool isInDropping=false;
	/// <summary>
	/// Time of the most recent SetHoldItem call, and the base of the drop timer.
	/// </summary>
	private float dropTimeFlag;
	
	/// <summary>
	/// Starting far in the past means the first cast is never blocked by a cooldown.
	/// </summary>
	private float lastShootTime=-1000f;
	private float lastGainTime=-1000f;
	
	public static HandHolder _instance;

    void Awake()
    {
        ojCurrentHold = ojHand;                                         //为当前手持物体：设置为空。实际为手
        // Must come before the next line, because HandState.free is only assigned by this call.
        HandState.InitializeAllHandStates(this);
        state = HandState.free;
        _instance=this;
    }

    void LateUpdate()
    {
        // Uses the largest horizontal axis component, not the vector length. For example, velocity
        // (3, y, 4) gives 4, not 5.
        MoveSpeedUpdate(Mathf.Max(Mathf.Abs(player.velocity.x), Mathf.Abs(player.velocity.z)));
    }
	
	public void CancelDropItem(){
		isInDropping=false;
	}
	
	//换手持物接口
	public void ChangeCurrentHoldItem(int itemID){
		// 向道具包中移除和添加物品
		if(holdPackageEntry.id>=0)
			MonoInstance<World>.instance.itemPackage.RemoveItemCount(holdPackageEntry.id,1);
		if(itemID>=0)
			MonoInstance<World>.instance.itemPackage.AddItemCount(itemID,1);
		
		holdPackageEntry.id=itemID;
		// forceRefresh is required because the entry reference is unchanged; without it
		// SetHoldItem would take its same-entry shortcut and never rebuild the model.
		SetHoldItem(holdPackageEntry,true);
		// SetHoldItem has just armed the drop timer, so it is disarmed here to stop the swapped
		// item being dropped.
		CancelDropItem();
		
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
	}
	
	public void ChangeCurrentHoldItemMaterial()
	{
		// Reapplies the material only when the held item is a sword, passing the player's current
		// enchant type. It acts on ojCurrentHold, so it assumes the sword model is the active one.
		ItemCommonProperty itemProperty = Item.GetItemProperty(currentHoldItemId);
        if (itemProperty != null && itemProperty.itemType == ItemType.Tool)
        {
            ItemToolProperty toolProperty = itemProperty as ItemToolProperty;
            if (toolProperty.toolType == ToolType.Sword)
            {
                ChangeItemMaterial changeItemMaterial = ojCurrentHold.GetComponent<ChangeItemMaterial>();
                if (changeItemMaterial != null && toolProperty.toolType == ToolType.Sword)
                {
                    changeItemMaterial.SetMaterial(toolProperty.itemMaterial, player.skillMgr.enchantType);
                }
            }
        }
	}
	
	// 辅助方法 用于显示当前物品数量
	public int GetCurrentHoldItemCount(){
		if(holdPackageEntry!=null && holdPackageEntry.id>=0)
			return holdPackageEntry.count;
		return 0;
	}
	
	/// <summary>
	/// Reference comparison. The display is cleared only when the removed entry is the very one
	/// held, and a non-empty shown entry then takes the same-entry shortcut in SetHoldItem.
	/// </summary>
	public void HandleRemoveItem(ItemPackageEntry itemEntry){
		if(holdPackageEntry==itemEntry){
			SetHoldItem(ItemPackageEntry.emptyPackageEntry,false);
		}
	}

	/// <summary>
	/// Returns true for an empty hand as well; it returns false only when an entry exists and its
	/// durability has reached 0 or below.
	/// </summary>
	public bool IsDurability()
	{
		if (holdPackageEntry != null && holdPackageEntry.durability <= 0)
		{
			return false;
		}
		return true;
	}
	
    public void MoveSpeedUpdate(float speed)
    {
		// While the state can't be interrupted, such as while drawing the bow or eating, the walk
		// speed last set is kept.
		if(state.CanBeInterrupt()){
			animationController.SetWalkSpeed(speed);
		}
    }
	
	void OnDestroy(){
		HandState.ReleaseAllStates();
	}

    public void OnHit()
    {
        animationController.PlayHitAnimation();                                // 动画
    }

    /// <summary>
    /// Checks run in order: a known projectile type, then the cooldown (which fails silently), then
    /// mana through UseMagic. Only when all pass is a projectile spawned.
    /// </summary>
    public void OnShootMagic()
    {
		if(player.skillMgr.magicType != ProjectileType.Fireball &&
			player.skillMgr.magicType != ProjectileType.IceLance &&
			player.skillMgr.magicType != ProjectileType.Arcana)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_not_learn"]);
		}
		else if(MonoInstance<TimeManager>.instance.time - lastShootTime < player.skillMgr.MagicCoolTime)
		{
		}
		else if(player.skillMgr.UseMagic(player.skillMgr.MagicCost))
		{
			animationController.PlayFireAnimation();                    //放技能
					
			// Adds one frame of player movement to the spawn point, so the projectile starts where
			// the hand will be after this frame.
			MonoInstance<ProjectileFactory>.instance.Create(player.skillMgr.magicType,
				magicSpawnPos.position + player.velocity * Time.deltaTime, 	//位置
				magicSpawnPos.rotation, 									//自身方位
				Camera.main.transform.rotation, 							//目标方位
				player.skillMgr.MagicSpeed, 								//技能速度
				player.skillMgr.MagicDamage,								//技能伤害
				Entity.CollideLayer.Animal,									//碰撞层
				player.pos,													//玩家位置
				player.skillMgr.MagicLevel								//技能光线强度
			);
			
			MonoInstance<AudioManager>.instance.PlayMagicAudio(player.skillMgr.magicType);
			// Stamped only on a successful cast, so refused attempts don't restart the cooldown.
			lastShootTime=MonoInstance<TimeManager>.instance.time;
			player.OnActionComplete(PlayerAction.MagicAttack, 1f);
		}
    }
	
	/// <summary>
	/// Same order of checks as OnShootMagic. GainAddition is the buff amount for Heal and Defence,
	/// but the radius for Hypnosis.
	/// </summary>
	public void OnStartGainMagic()
	{
		if(player.skillMgr.gainType == GainType.None)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_not_learn"]);
		}
		else if(MonoInstance<TimeManager>.instance.time - lastGainTime < player.skillMgr.GainCoolTime)
		{
		}
		else if(player.skillMgr.UseMagic(player.skillMgr.GainCost))
		{
			MonoInstance<GameSceneController>.instance.uiGainMagic.PlayAnimScreenEffect(player.skillMgr.gainType);
			
			if(player.skillMgr.gainType == GainType.Heal)
			{
				player.buffMgr.SetBuff(GainType.Heal, player.skillMgr.GainAddition, player.skillMgr.GainDuration);
			}
			else if(player.skillMgr.gainType == GainType.Defence)
			{
				player.buffMgr.SetBuff(GainType.Defence, player.skillMgr.GainAddition, player.skillMgr.GainDuration);
			}
			else if(player.skillMgr.gainType == GainType.Hypnosis)
			{
				float hypnosisSqrRadis = player.skillMgr.GainAddition;
				// Squared to compare against sqrMagnitude without a square root. For example, an
				// addition of 5 gives 25, so an animal 4 away (16) is put to sleep.
				hypnosisSqrRadis *= hypnosisSqrRadis;
				
				// Scans every list in usingEntityTable and tests each entity in turn.
				for(int i = 0; i < MonoInstance<AnimalCreator>.instance.usingEntityTable.Length; i++)
				{
					for(int j = 0; j < MonoInstance<AnimalCreator>.instance.usingEntityTable[i].Count; j++)
					{
						EntityLiving entity = MonoInstance<AnimalCreator>.instance.usingEntityTable[i][j];
						if((player.pos - entity.pos).sqrMagnitude < hypnosisSqrRadis)
						{
							entity.buffController.SetBuff(BuffType.Sleep, player.skillMgr.GainLevel);
						}
					}
				}				
			}
			
			MonoInstance<AudioManager>.instance.PlayMagicAudio(player.skillMgr.gainType);
			lastGainTime=MonoInstance<TimeManager>.instance.time;
		}
	}
	
	// 工具使用时 减少对应的耐久度
	public void ReduceToolDurability(){
		// In creative mode durability isn't reduced, but the UI still refreshes and the zero check
		// below still runs.
		if(holdPackageEntry!=null && holdPackageEntry.id >= 0)
		{
			ItemCommonProperty itemProperty = Item.GetItemProperty(holdPackageEntry.id);
			
			if(itemProperty!=null && itemProperty.itemType == ItemType.Tool)
			{
				if(GlobalData.GameModel != GameModel.Creative)
				{
					holdPackageEntry.ReduceDurability();
				}
				MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
				if(holdPackageEntry.durability <= 0)
				{
					// Removes one unit once durability reaches zero or less.
					RemoveCurrentHoldItem(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Removes one unit, or the whole count when removeAll is true. In creative mode the package is
	/// left untouched, but the short package UI still refreshes.
	/// </summary>
	public void RemoveCurrentHoldItem(bool removeAll=false){
		if(GlobalData.GameModel != GameModel.Creative)
		{
			MonoInstance<World>.instance.itemPackage.RemoveItem(holdPackageEntry,removeAll?holdPackageEntry.count:1);
		}
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
	}
	
	public void ResetStates(){
		isInDropping=false;
	}

    public void SetHoldItem(ItemPackageEntry itemPackageEntry, bool forceRefresh = false)
    {
        // A null entry is treated as id -1, meaning an empty hand.
        int id = itemPackageEntry != null ? itemPackageEntry.id : -1;
		// Every call restarts the drop timer, including the shortcut below.
		dropTimeFlag=MonoInstance<TimeManager>.instance.time;
        // Re-selecting the entry already held, without force, only arms the drop timer for a
        // non-empty item and leaves model and state as they are.
        if (!forceRefresh&&holdPackageEntry == itemPackageEntry)
        {
			if(holdPackageEntry!=null && holdPackageEntry.id>=0)
				isInDropping=true;
            return;
        }
        // A null result, for an id that has no property and is 256 or above, leaves the current
        // state in place.
        HandState handState = state.SetHoldItem(itemPackageEntry);                                  //赋值
        if (handState != null)
        {
			// The old state is interrupted before being replaced; for example, a drawn bow fires
			// its arrow. This happens even when the same state instance is returned again.
			state.InterruptCurrentAction();
            state = handState;                                                  //为当前的手持物的类型进行状态切换
        }

        // Ids with a UV index of 0 or more get a tool or plane model. The id >= 0 test also guards
        // the array index.
        if (id >= 0 && MonoInstance<ItemMaterialHolder>.instance.itemUVIndex[id] >= 0)
        {
            ojCurrentHold.SetActiveRecursively(false);
			
            // The compass shows the on-screen indicator and no hand model, so ojCurrentHold stays
            // deactivated. currentHoldItemId is not updated on this path.
            if (id == Item.compass.id)
            {
				MonoInstance<IndicatorManager>.instance.ShowCompass();
				holdPackageEntry = itemPackageEntry;
				isInDropping=true;
                return;
            }
			
            ItemCommonProperty itemProperty = Item.GetItemProperty(id);
			
			currentHoldItemId=id;
		
            //同一个模型的不同材质
            if (itemProperty != null && itemProperty.itemType == ItemType.Tool)		//持工具方式
            {
                ItemToolProperty toolProperty = itemProperty as ItemToolProperty;
				
                //剪刀使用和平面一样的持物方式
				if (toolProperty.toolType != ToolType.Shears)
				{
					// The tool type's numeric value indexes ojTools. Shears skip this block and
					// fall through to the plane model.
					ojCurrentHold = ojTools[(int)(toolProperty.toolType)];					//持物动画更改
                    
					ChangeItemMaterial changeItemMaterial = ojCurrentHold.GetComponent<ChangeItemMaterial>();
					if (changeItemMaterial != null)
					{
						if (toolProperty.toolType == ToolType.Sword)
						{
							changeItemMaterial.SetMaterial(toolProperty.itemMaterial, player.skillMgr.enchantType);
						}
						else
						{
							changeItemMaterial.SetMaterial(toolProperty.itemMaterial);
						}
					}
					
					holdPackageEntry = itemPackageEntry;
					ojCurrentHold.SetActiveRecursively(true);
					isInDropping=true;
					return;
				}
            }

            // Builds a small flat mesh for this id on the shared plane object.
            ojCurrentHold = itemPlane;                          //由某个mesh对象更改为一个已定义对象
            MonoInstance<World>.instance.itemMeshGenerator.GenPlaneMesh(id, ojCurrentHold.GetComponent<MeshFilter>(), ItemMeshGenerator.PlaneType.Small);
            ojCurrentHold.SetActiveRecursively(true);
            holdPackageEntry = itemPackageEntry;
			isInDropping=true;
        }
        else
        {
            // This branch covers the empty hand (id -1) and ids whose UV index is below 0, which
            // are shown as a block mesh.
            ojCurrentHold.SetActiveRecursively(false);          //不同mesh对象之间的切换

            currentHoldItemId = id;                              //玩家处理当前手持物的id
            
            if (currentHoldItemId == -1)                         //空物体
            {
                ojCurrentHold = ojHand;
                holdPackageEntry = null;
            }
            else
            {
                holdPackageEntry = itemPackageEntry;
                ojCurrentHold = blockMeshFilter.gameObject;
                // The id is narrowed to a byte and read as a BlockType to build the cube mesh.
                MonoInstance<World>.instance.itemMeshGenerator.GenBlockMesh((BlockType)(byte)currentHoldItemId, blockMeshFilter);
				isInDropping=true;
            }
            ojCurrentHold.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Order matters here. Dropping is cancelled first while the state is uninterruptible, then the
    /// state ticks, then the drop timer is checked. For example, at 1.3 s elapsed the bar shows 1.3
    /// / 2 = 0.65.
    /// </summary>
    void Update()
    {
		 //不可中断时取消丢弃
		if(!state.CanBeInterrupt()){
			isInDropping=false;
		}
		state.Update();
		if(isInDropping && MonoInstance<TimeManager>.instance.time-dropTimeFlag>DROPPING_PREPARE_TIME){
			MonoInstance<GameSceneController>.instance.uiPlaying.ShowDropPercentage( (MonoInstance<TimeManager>.instance.time-dropTimeFlag)/DROPPING_DURTION );
			// After 2.3 s the whole stack, with its count and durability, becomes a fall object at
			// the player and is removed from the package.
			if(MonoInstance<TimeManager>.instance.time-dropTimeFlag>DROPPING_DURTION+DROPPING_PREPARE_TIME){ 
				isInDropping=false;
				if(holdPackageEntry!=null && holdPackageEntry.id>=0){
					MonoInstance<FallObjectController>.instance.CreateFallObject(player.pos,holdPackageEntry.id,holdPackageEntry.count,holdPackageEntry.durability,true);
					RemoveCurrentHoldItem(true);
				}
				MonoInstance<GameSceneController>.instance.uiPlaying.HideDropPercentage();
			}
		}else{
			MonoInstance<GameSceneController>.instance.uiPlaying.HideDropPercentage();
		}
    }
	
	/// <summary>
	/// While cooling down, the getter returns the elapsed seconds; otherwise it returns the
	/// cooldown plus 2, a value above any cooling reading. The setter backdates lastGainTime so
	/// that the elapsed time equals the value, so setting 0 restarts the cooldown.
	/// </summary>
	public float GainCoolTime
	{
		get{
			float gainTime=player.skillMgr.GainCoolTime;
			if(gainTime>0f && MonoInstance<TimeManager>.instance.time-lastGainTime<gainTime){
				return MonoInstance<TimeManager>.instance.time-lastGainTime;
			}
			return gainTime+2f;
		}
		set
		{
			lastGainTime=MonoInstance<TimeManager>.instance.time-value;
		}
	}
	
	/// <summary>
	/// Returns 0 to 1 while cooling; for example, a 10 s cooldown with 4 s elapsed gives 0.4. It
	/// returns 2 when ready or when the cooldown is 0 or less.
	/// </summary>
	public float GainCoolTimeRatio
	{
		get{
			float gainTime=player.skillMgr.GainCoolTime;
			if(gainTime>0f && MonoInstance<TimeManager>.instance.time-lastGainTime<gainTime){
				return (MonoInstance<TimeManager>.instance.time-lastGainTime)/gainTime;
			}
			return 2f;
		}
	}
	
	public ItemToolProperty HoldToolProperty
	{
		get{
			// Restores the free state if the state was cleared, so the call below always has an
			// object.
			if(state==null)
				state=HandState.free;
			return state.GetToolProperty();
		}
	}
	
	/// <summary>
	/// Mirrors GainCoolTime, using lastShootTime and the magic cooldown.
	/// </summary>
	public float MagicCoolTime
	{
		get{
			float magicTime=player.skillMgr.MagicCoolTime;
			if(magicTime>0f && MonoInstance<TimeManager>.instance.time-lastShootTime<magicTime){
				return MonoInstance<TimeManager>.instance.time-lastShootTime;
			}
			return magicTime+2f;
		}
		set
		{
			lastShootTime=MonoInstance<TimeManager>.instance.time-value;
		}
	}
	
	/// <summary>
	/// Mirrors GainCoolTimeRatio for magic: 0 to 1 while cooling, 2 otherwise.
	/// </summary>
	public float MagicCoolTimeRatio
	{
		get{
			float magicTime=player.skillMgr.MagicCoolTime;
			if(magicTime>0f && MonoInstance<TimeManager>.instance.time-lastShootTime<magicTime){
				return (MonoInstance<TimeManager>.instance.time-lastShootTime)/magicTime;
			}
			return 2f;
		}
	}
}
