/*
 * Defines how touch input behaves for each kind of held thing. There is one shared instance per
 * kind, kept in static fields that InitializeAllHandStates creates and ReleaseAllStates clears;
 * all of them share the static handHolder and player. SetHoldItem maps an entry to one of these
 * instances by id and item property, passing the property through SetProperty, so fields such as
 * bowProperty or foodProperty hold the last item mapped to that instance. The base class
 * implements hold-to-dig: Pre highlights the target, Stay digs each frame and End stops progress
 * and audio. Subclasses override these handlers along with CanBeInterrupt and
 * InterruptCurrentAction.
 */
using UnityEngine;

/***************************
 * 持物行为管理
 * 管理场景手持工具集 切换手持主体
 * 绑定玩家操作 提供属性载换接口
 * *************************/

public abstract class HandState
{
	public static HandState free;						//空
	public static HandState holdBlock;					//手持方块
	public static HandState holdFoodBlock;				//手持食物方块
	public static HandState holdTool;					//手持工具
	public static HandState holdBow;					//手持弓
	public static HandState holdItem;					//手持物品
	public static HandState holdFood;					//手持食物
	public static HandState holdEmptyBucket;			//用空桶
	public static HandState holdWaterLily;				//莲叶
	public static HandState holdWand;					//法杖
	public static HandState holdCompass;				//指南针
	
	protected static HandHolder handHolder;				//持物管理
	protected static EntityPlayer player;						//玩家协助
	/// <summary>
	/// Reach for blocks; entities use the shorter rayCastEntityDistance.
	/// </summary>
	protected float rayCastDistance=8f;					//射线光线方法/开采
	protected float rayCastEntityDistance=4f;			//光线方法/攻击
	
	/// <summary>
	/// Remembered so dig audio restarts only when the block being dug changes.
	/// </summary>
	private Block lastDiggingBlock;
	
	protected HandState(){}								//基类
	
	/// <summary>
	/// HandHolder reads this to freeze walk speed and cancel a pending drop.
	/// </summary>
	public virtual bool CanBeInterrupt(){
		return true;
	}
	
	public virtual float GetAdditionDamage(){
		return 0;
	}
	
	public virtual ItemToolProperty GetToolProperty(){
		return null;
	}

	// 初始化各持物状态 只在HandHolder.Awake做一次
	public static void InitializeAllHandStates(HandHolder holder){
		// handHolder is set before the instances are built. player is copied from holder.player at
		// this moment, so a later change to that field is not seen here.
		handHolder=holder;
		free=new FreeHandState();
		holdBlock=new HoldBlockState();
		holdFoodBlock=new HoldFoodBlockState();
		holdTool=new HoldToolWeaponState();
		holdBow=new HoldBowState();
		holdItem=new HoldItemState();
		holdFood=new HoldFoodState();
		holdEmptyBucket=new HoldEmptyBucketState();
		holdWaterLily=new HoldWaterLilyState();
		holdWand=new HoldWandState();
		holdCompass=new HoldCompassState();
		player=holder.player;
	}
	

	// 操作中断则重置一些状态 防止遗留 浏览开采 弓射击 食物按键 等
	public virtual void InterruptCurrentAction(){
		MonoInstance<GameSceneController>.instance.diggingProgress.Stop();
		MonoInstance<AABBWireFrame>.instance.Hide();
		MonoInstance<AudioManager>.instance.StopDigAudio();
	}

    //需要减少移动速度
    public virtual bool NeedReduceSpeed()
    {
        return false;
    }
	
	public virtual void OnInputClick(Vector2 touchPos){}
	
	
	// 浏览开采工具相关
	public virtual void OnInputTouchStay(Vector2 touchPos)
    {
		PhysicsHelper.RayHitInfo hitInfo;
		Ray r=Camera.mainCamera.ScreenPointToRay(touchPos);
		if(PhysicsHelper.RayCast(r,out hitInfo,rayCastDistance,true))
		{
			MonoInstance<AABBWireFrame>.instance.Show();
			MonoInstance<AABBWireFrame>.instance.SetByAABB(hitInfo.hitAABB);
			
			if(hitInfo.blockEntityUnion.IsBlock())
			{
				handHolder.OnHit();
				// Nudges 0.01 along the ray so flooring lands inside the struck block. For
				// example, a top face hit from above at y = 5.0 becomes 4.99, which floors to 4.
				Vector3 pos=hitInfo.point+ r.direction.normalized*0.01f;
				Vector3i blockCoords=new Vector3i(MathHelper.FastFloor(pos.x),MathHelper.FastFloor(pos.y),MathHelper.FastFloor(pos.z));
				Block diggingBlock=MonoInstance<World>.instance.blockRemover.Digging(blockCoords);
				MonoInstance<GameSceneController>.instance.diggingProgress.ResetPosition(blockCoords,hitInfo.point);				
				// Dig audio starts with the progress, or restarts when the ray moves to a
				// different block while progress is already playing.
				if(!MonoInstance<GameSceneController>.instance.diggingProgress.IsPlaying())
				{
					MonoInstance<GameSceneController>.instance.diggingProgress.Play();
					if(diggingBlock!=null)
					{
						MonoInstance<AudioManager>.instance.PlayDigAudio(diggingBlock.material);
					}
				}
				else if(diggingBlock!=lastDiggingBlock && diggingBlock!=null)
				{
					MonoInstance<AudioManager>.instance.PlayDigAudio(diggingBlock.material);
				}
				lastDiggingBlock=diggingBlock;
			}
		}
		else
		{
			MonoInstance<GameSceneController>.instance.diggingProgress.Stop();
			MonoInstance<AABBWireFrame>.instance.Hide();
			MonoInstance<AudioManager>.instance.StopDigAudio();
		}
	}
	
	public virtual void OnInputTouchStayEnd(Vector2 touchPos){
		MonoInstance<GameSceneController>.instance.diggingProgress.Stop();
		MonoInstance<AABBWireFrame>.instance.Hide();
		MonoInstance<AudioManager>.instance.StopDigAudio();
	}
	
	/// <summary>
	/// Highlights the target only; no digging happens before the hold starts.
	/// </summary>
	public virtual void OnInputTouchStayPre(Vector2 touchPos)
    {
		PhysicsHelper.RayHitInfo hitInfo;
		if(PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos),out hitInfo,rayCastDistance,true))
		{
			MonoInstance<AABBWireFrame>.instance.Show();
			MonoInstance<AABBWireFrame>.instance.SetByAABB(hitInfo.hitAABB);
		}
		else
		{
			MonoInstance<AABBWireFrame>.instance.Hide();
		}
	}
		
	public virtual void OnInputTouchStayStart(Vector2 touchPos){
		
	}
	
	public static void ReleaseAllStates(){
		free=null;
		holdBlock=null;
		holdFoodBlock=null;
		holdTool=null;
		holdBow=null;
		holdItem=null;
		holdFood=null;
		holdEmptyBucket=null;
		holdWaterLily=null;
		holdWand=null;
		holdCompass=null;
		handHolder=null;
		player=null;
	}

    //切换手持物对象，以类型进行判断
    public HandState SetHoldItem(ItemPackageEntry itemPackageEntry)                         //由HandHolder.SetHoldItem调用
    {
        int id = itemPackageEntry != null ? itemPackageEntry.id : -1;                       //如果为空，id=-1
        if (id < 0)         //为空
        {
            return free;
        }

        ItemCommonProperty itemProperty = Item.GetItemProperty(id);              //获得当前物品的类型
        // With no property, ids below 256 are terrain blocks.
        if (itemProperty == null && id < 256)   //手持地形类型的方块
        {
            return holdBlock;
        }
		
		// An id of 256 or above with no property returns null, and HandHolder then keeps its
		// current state.
		if(itemProperty==null)
			return null;

        //需要根据物体的某个类型，设置不同的子类型
        if (itemProperty.itemType == ItemType.Tool)			//手持工具为类型
        {
            HandState handState = null;

            ItemToolProperty toolProperty = itemProperty as ItemToolProperty;	//物品类型转化为工具
			
			if(toolProperty==null)
				return null;
			
			//子类型
            if (toolProperty.toolType == ToolType.Bow)
            {
                handState = holdBow;
            }
            else if (toolProperty.toolType == ToolType.Wand)
            {
                handState = holdWand;
            }
            else
            {
                handState = holdTool;
            }

            // The instance is shared, so this overwrites the property left by the previous item of
            // the same kind.
            handState.SetProperty(itemProperty);            //子类型的属性赋值。
            return handState;                               //返回该作用的状态
        }
        else if (itemProperty.itemType == ItemType.Food)
        {
			HandState handState=null;
            ItemFoodProperty foodProperty = itemProperty as ItemFoodProperty;				//食物类型

			if(foodProperty==null)
				return null;
				
			// Food ids below 256 are placeable blocks, so they use the block-placing food state.
			if(id<256){		//某种食物或者方块
				handState=holdFoodBlock;
			}else{
				handState=holdFood;
			}

			handState.SetProperty(itemProperty);
			return handState;
        }
        else if (id == Item.emptyBucket.id)		//特殊物品
        {
            return holdEmptyBucket;
        }
        else if (id == Item.compass.id)
        {
            return holdCompass;
        }
        else if (id == Block.waterLily.blockID || id == Block.waterLilyPad.blockID)
        {
            return holdWaterLily;
        }
		// Any other id below 256 is placed as a block; everything else is a plain item.
		if(id<256)
			return holdBlock;
        return holdItem;
    }

    protected virtual void SetProperty(ItemCommonProperty property)
    {

    }

    public virtual void Update()
    {

    }

}

//手持方块
public class HoldBlockState : HandState
{
	/// <summary>
	/// The hit animation plays whether or not the ray hits. A block first gets OnHit, and only when
	/// that returns false is the point, nudged into the struck block, passed to AddBlockAt. A tamed
	/// living entity is mounted; any other entity, including a non-living one, is damaged.
	/// </summary>
	public override void OnInputClick(Vector2 touchPos)
	{
		handHolder.OnHit();
		PhysicsHelper.RayHitInfo hitInfo;
		Ray r=Camera.mainCamera.ScreenPointToRay(touchPos);
		if(PhysicsHelper.RayCast(r,out hitInfo,rayCastDistance,rayCastEntityDistance,false,true))	//最远距离
		{
			if(hitInfo.blockEntityUnion.IsBlock())
			{
				if(!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))	//火炬点击消除，或者床点击睡觉
				{
					MonoInstance<World>.instance.AddBlockAt(hitInfo.point+ r.direction.normalized*0.01f);	//放置方块
				}
			}
			else
			{	//攻击
				EntityLiving entity= hitInfo.blockEntityUnion.entity as EntityLiving;
				if(entity!=null && entity.isTamed){
					player.Mount(entity, true);
				}
				else{
					hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity,player.GetDamage());
					player.OnActionComplete(PlayerAction.Attack, 1f);
				}
			}	
		}
	}
}

//手持弓
public class HoldBowState : HandState
{
	/// <summary>
	/// Indexed by draw stage 0 to 3, so InitializeArrow must supply at least four values each
	/// before a shot.
	/// </summary>
	private static float[] arrowDamageLevel;
	private static float[] arrowSpeedLevel;
	
	private ItemToolProperty bowProperty;
	private bool isInDrawing=false;
	
	/// <summary>
	/// While the bow is drawn, HandHolder cancels any drop and keeps the walk speed.
	/// </summary>
	public override bool CanBeInterrupt(){
		return !isInDrawing;
	}
	
	public static void InitializeArrow(float[] arrowSpeed,float[] arrowDamage){
		arrowSpeedLevel=arrowSpeed;
		arrowDamageLevel=arrowDamage;
	}
	
	/// <summary>
	/// Switching items while drawing fires the arrow. The base cleanup is not called here.
	/// </summary>
	public override void InterruptCurrentAction(){
		if(isInDrawing){
			OnShootArrow();
		}
	}

    //拉弓时减少移动速度
    public override bool NeedReduceSpeed()
    {
        return isInDrawing;
    }
	
	/// <summary>
	/// Clicks never damage anything with a bow: blocks get OnHit, and tamed living entities are
	/// mounted.
	/// </summary>
	public override void OnInputClick(Vector2 touchPos){
		PhysicsHelper.RayHitInfo hitInfo;
		if(PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos),out hitInfo,rayCastDistance,rayCastEntityDistance,false,true))
		{
			if(hitInfo.blockEntityUnion.IsBlock())
			{
				if(Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB)) //火炬点击消除，或者床点击睡觉
				{
					handHolder.OnHit();
				}
			}
			else
			{
				EntityLiving entity= hitInfo.blockEntityUnion.entity as EntityLiving;
				if(entity!=null && entity.isTamed){
					player.Mount(entity, true);
				}
			}	
		}
	}
	
	/// <summary>
	/// Left empty so holding with a bow never digs.
	/// </summary>
	public override void OnInputTouchStay(Vector2 touchPos){
	}
	
	public override void OnInputTouchStayEnd(Vector2 touchPos){
		if(isInDrawing){
			OnShootArrow();
		}
		base.OnInputTouchStayEnd(touchPos);
	}
	
	public override void OnInputTouchStayPre(Vector2 touchPos){
		
	}
	
	// 充注
	public override void OnInputTouchStayStart(Vector2 touchPos){
		// Drawing starts only when the package holds at least one arrow.
		if(MonoInstance<World>.instance.itemPackage.IsItemEnough(Item.arrow.id,1))
		{
			handHolder.animationController.PlayDrawAnimation();
			isInDrawing=true;
		}
	}
	
	private void OnShootArrow(){
		// Draw stage from draw time: up to 0.3 gives 0, up to 0.6 gives 1, below 0.9 gives 2, and
		// otherwise 3. For example, 0.75 gives stage 2.
		int ani=0;
		float drawTime=handHolder.animationController.DrawAnimationTime;
		if(drawTime<=0.3f){
			ani=0;
		}else if(drawTime> 0.3f && drawTime <=0.6f){
			ani=1;
		}else if(drawTime>0.6f && drawTime <0.9f){
			ani=2;
		}else{
			ani=3;
		}
		handHolder.animationController.StopDrawAnimation();
		if(isInDrawing)
		{
			MonoInstance<AudioManager>.instance.PlayArrowShootAudio();
			
			MonoInstance<ProjectileFactory>.instance.Create(ProjectileType.Arrow,
				handHolder.arrowSpawnPos.position + player.velocity * Time.deltaTime, 	//位置
				handHolder.arrowSpawnPos.rotation, 										//自身方位
				Camera.main.transform.rotation, 										//目标方位
				arrowSpeedLevel[ani], 													//速度
				arrowDamageLevel[ani] + bowProperty.damage,								//伤害	
				Entity.CollideLayer.Animal,												//碰撞层											
				player.pos,																//玩家位置
				0																		//强度
			);
			
			// The arrow is taken straight from the package, because the held bow itself must stay.
			MonoInstance<World>.instance.itemPackage.RemoveItem(Item.arrow.id,1);
			MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
			isInDrawing=false;
			player.OnActionComplete(PlayerAction.Attack, 1f);
		}
	}
	
	protected override void SetProperty(ItemCommonProperty itemProperty){
		// Null when the property is not a tool property.
		bowProperty=itemProperty as ItemToolProperty;		//保存当前工具类型值。与载入的属性进行操作
	}
}

//手持指南针
public class HoldCompassState:HandState
{
    /// <summary>
    /// Hides the compass indicator that HandHolder.SetHoldItem showed, after the base cleanup.
    /// </summary>
    public override void InterruptCurrentAction()
    {
        base.InterruptCurrentAction();
        MonoInstance<IndicatorManager>.instance.HideCompass();
    }
	
	/// <summary>
	/// Empty handlers make the compass ignore clicks and never dig.
	/// </summary>
	public override void OnInputClick(Vector2 touchPos){
	}
	
	public override void OnInputTouchStay(Vector2 touchPos){
	}
	
	public override void OnInputTouchStayEnd(Vector2 touchPos){
	}
	
	public override void OnInputTouchStayPre(Vector2 touchPos){
	}
	
	public override void OnInputTouchStayStart(Vector2 touchPos){
	}
}

//手持空桶
public class HoldEmptyBucketState:HandState
{
	/// <summary>
	/// OnHit's result on a block is ignored, so nothing is placed. A tamed living entity is
	/// mounted; any other entity is damaged.
	/// </summary>
	public override void OnInputClick(Vector2 touchPos){
		handHolder.OnHit();
		PhysicsHelper.RayHitInfo hitInfo;
		if(PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos),out hitInfo,rayCastDistance,rayCastEntityDistance,false,false))
		{
			if(hitInfo.blockEntityUnion.IsBlock())
			{
				Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB);
			}
			else
			{	//攻击
				EntityLiving entity= hitInfo.blockEntityUnion.entity as EntityLiving;
				if(entity!=null && entity.isTamed){
					player.Mount(entity, true);
				}
				else{
					hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity,player.GetDamage());
					player.OnActionComplete(PlayerAction.Attack, 1f);
				}
			}	
		}

	}
}

//手持食物方块
public class HoldFoodBlockState:HoldFoodState
{
	/// <summary>
	/// Block placement works as in HoldBlockState. A ridable untamed animal that is offered its
	/// feed item gains favorability, and one unit is consumed only when AddFavorability returns
	/// true; the wrong food does nothing. A tamed animal is mounted, any other living entity is
	/// attacked, and non-living entities are ignored.
	/// </summary>
	public override void OnInputClick(Vector2 touchPos)
	{
		handHolder.OnHit();
		PhysicsHelper.RayHitInfo hitInfo;
		Ray r=Camera.mainCamera.ScreenPointToRay(touchPos);
		
		if(PhysicsHelper.RayCast(r,out hitInfo,rayCastDistance,rayCastEntityDistance,false,true))	//最远距离
		{
			if(hitInfo.blockEntityUnion.IsBlock())
			{
				if(!Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB))	//火炬点击消除，或者床点击睡觉
				{
					MonoInstance<World>.instance.AddBlockAt(hitInfo.point+ r.direction.normalized*0.01f);	//放置方块
				}
			}
			else
			{	//Animal		
				EntityLiving entity= hitInfo.blockEntityUnion.entity as EntityLiving;
				if(entity!=null){
					if(entity.isRidable && !entity.isTamed){
						//是否喜欢
						if(handHolder.currentHoldItemId==entity.feedItemID){
							if(entity.AddFavorability()){
								handHolder.RemoveCurrentHoldItem();
							}
						}
					}else if(entity.isTamed){
						player.Mount(entity, true);
					}
					else{
						hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity,player.GetDamage());
						player.OnActionComplete(PlayerAction.Attack, 1f);
					}
				}
			}	
		}
	}
}

//手持食物
public class HoldFoodState : HandState
{
	/// <summary>
	/// Set by SetProperty; null if the property was not food.
	/// </summary>
	private ItemFoodProperty foodProperty;
	private bool isInEating=false;
	
	/// <summary>
	/// While eating, HandHolder cancels any drop and keeps the walk speed.
	/// </summary>
	public override bool CanBeInterrupt(){
		return !isInEating;
	}
	
	public override void InterruptCurrentAction(){
		if(isInEating){
			OnStopEating();
		}
	}
	
	/// <summary>
	/// Nothing is placed, and tamed entities are left alone rather than mounted. Feeding the right
	/// item raises favorability without consuming it.
	/// </summary>
	public override void OnInputClick(Vector2 touchPos)
	{
		handHolder.OnHit();
		PhysicsHelper.RayHitInfo hitInfo;
		if(PhysicsHelper.RayCast(Camera.mainCamera.ScreenPointToRay(touchPos),out hitInfo,rayCastDistance,rayCastEntityDistance,false,true))
		{
			if(hitInfo.blockEntityUnion.IsBlock())
			{
				Block.blocks[hitInfo.blockEntityUnion.id].OnHit(hitInfo.hitAABB);	//火炬点击消除，或者床点击睡觉
			}
			else
			{	//Animal		
				EntityLiving entity= hitInfo.blockEntityUnion.entity as EntityLiving;
				if(entity!=null){
					if(entity.isRidable && !entity.isTamed){
						//是否喜欢
						if(handHolder.currentHoldItemId==entity.feedItemID){
							entity.AddFavorability();
						}
					}else if(!entity.isTamed){
						hitInfo.blockEntityUnion.entity.OnDamage(DamageType.Entity,player.GetDamage());
						player.OnActionComplete(PlayerAction.Attack, 1f);
					}
				}
			}	
		}
	}
	
	public override void OnInputTouchStay(Vector2 touchPos)
	{
		// Food that can't be eaten falls back to digging. Eatable food does nothing here; eating
		// begins only through OnStartEating.
		if(!foodProperty.isEatable){
			base.OnInputTouchStay(touchPos);
		}
	}
	
	public override void OnInputTouchStayEnd(Vector2 touchPos){
		// Releasing the touch ends eating, and food is consumed only if the eat threshold has
		// passed.
		if(foodProperty.isEatable){
			OnStopEating();
		}
		base.OnInputTouchStayEnd(touchPos);
	}
	
	public override void OnInputTouchStayPre(Vector2 touchPos)
	{
		
	}
	
	public override void OnInputTouchStayStart(Vector2 touchPos)
	{
		if(!foodProperty.isEatable){
			base.OnInputTouchStayStart(touchPos);
		}
	}
	
	/// <summary>
	/// Plays audio and animation and marks eating; the actual recovery happens in OnStopEating.
	/// </summary>
	public void OnStartEating()
    {
		if(foodProperty.isEatable){
			MonoInstance<AudioManager>.instance.PlayEatAudio();
			
        	handHolder.animationController.PlayEatAnimation();
			isInEating=true;
		}
    }
	
	public void OnStopEating()
	{
		
		if(isInEating){
			MonoInstance<AudioManager>.instance.StopEatAudio();
			
            // Read before the animation is stopped, because stopping may reset the time.
            float eatTime = handHolder.animationController.EatAnimationTime;
			handHolder.animationController.StopEatAnimation();
			isInEating=false;
			// Recovery needs more than 0.9 of eat time and at least one of the held id in the
			// package. An earlier release gives nothing and consumes nothing.
			if(foodProperty !=null && foodProperty.isEatable && eatTime>0.9f && MonoInstance<World>.instance.itemPackage.GetItemCount(handHolder.currentHoldItemId)>0){
				player.hungerMgr.OnRecovery(foodProperty.foodLevelValue, foodProperty.foodSaturationLevelValue);
				if(MonoInstance<World>.instance.isTutorial)
					MonoInstance<TutorialManager>.instance.IsEated=true;
				
				// A milk bottle is swapped for an empty bottle; any other food loses one unit.
				if(handHolder.currentHoldItemId == Item.milkBottle.id)
				{
					handHolder.ChangeCurrentHoldItem(Item.emptyBottle.id);
				}
				else
				{
					handHolder.RemoveCurrentHoldItem();
				}
			}
			
		}
	}
	
	protected override void SetProperty(ItemCommonProperty itemProperty){
		foodProperty=itemProperty as ItemFoodProperty;		
	}
	
	/// <summary>
	/// HandHolder calls this every frame, so eating finishes on its own once the animation passes
	/// 0.9, without waiting for the touch to be released.
	/// </summary>
	public override void Update(){
		if(isInEating && handHolder.animationController.EatAnimationTime>0.9f ){
			OnStopEating();
		}
	}
}
