/*
 * Spider boss with its own behaviour tree and movement. AddExtraBevTreeNode adds rage, panic,
 * melee attack, a spider magic attack built from the magic* fields, cooldown, move-to-target and
 * wander-or-idle nodes under bevRoot. MoveEntity adds push velocity and clips the move twice. The
 * first pass runs against colliders other than air walls and only notes whether x or z was
 * blocked. The second pass runs against all layers and actually moves the box. A failed or untried
 * step-up combined with a first-pass horizontal block sets crawlSpeed as upward velocity.
 */
using UnityEngine;
using BehaviorTree;

public class EntitySpider : EntityBoss
{
    /// <summary>
    /// Upward velocity set when a horizontal block is found and no step-up happened.
    /// </summary>
    public float crawlSpeed;
    public Transform magicSpawnPosition;
    public float magicAttackRadius;
    public float magicHitTime;
    public float magicAttackDuration;
    public float magicCooltime;

    protected override void AddExtraBevTreeNode()
    {
        //怒不可揭
        BevNode node = new AnimalBehavior_RageAttack(bevRoot, MonoInstance<World>.instance.player, new Vector3(2, 6, 2), hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(node);

        //恐惧
        BevNode fearNode = new AnimalBehavior_Panic(bevRoot);
        bevRoot.AddChildNode(fearNode);

        //攻击玩家
        BevNode attackTarget = new AnimalBehavior_AttackTarget(bevRoot, MonoInstance<World>.instance.player, new Vector3(1f, 2f, 1f), hitTime, attackDuration, cooltime);
        bevRoot.AddChildNode(attackTarget);
        //蛛丝魔法攻击
        var magic = new AnimalBehavior_SpiderMagicAttack(bevRoot, magicSpawnPosition, magicAttackRadius, magicHitTime, magicAttackDuration, magicCooltime);
        bevRoot.AddChildNode(magic);
        //攻击CD
        BevNode cooldown = new AnimalBehavior_CoolDown(bevRoot);
        bevRoot.AddChildNode(cooldown);
        //移动到目标
        BevNode moveTo = new AnimalBehavior_MoveToTarget(bevRoot, null);
        bevRoot.AddChildNode(moveTo);

        //基本行走和待机
        BevNodeWeightedRandomSelector wanderOrIdle = new BevNodeWeightedRandomSelector(bevRoot);
        bevRoot.AddChildNode(wanderOrIdle);
        BevNode wander = new AnimalBehavior_Wander(wanderOrIdle, new Vector2(3f, 6f));
        wanderOrIdle.AddChildNode(wander, 2f);
        BevNode idle = new AnimalBehavior_Idle(wanderOrIdle, new Vector2(2f, 4f), AnimalBehavior_Idle.IdleAnimationType.Idle);
        wanderOrIdle.AddChildNode(idle, 1f);
    }

    public override void MoveEntity(float x, float y, float z)
    {
        // Push velocity is per second, so it is scaled by the frame time and added to the
        // requested move.
        float dt = Time.deltaTime;

        x += pushVelocity.x * dt;
        y += pushVelocity.y * dt;
        z += pushVelocity.z * dt;

        float offsetX = x;
        float offsetY = y;
        float offsetZ = z;

        // The box before moving, kept as the starting point for the step-up probe.
        AABB oldAabb = aabb.copy();

        // The first pass never offsets aabb, so each axis is clipped against the unmoved box; only
        // the clipped offsets carry forward.
        var aabbs = PhysicsHelper.GetCollidingAABBIgnoreAirWall(this, aabb.AddCoord(x, y, z));
        bool colide = false;

        // Each loop stops once its offset is exactly zero, since nothing can clip it further.
        for(int i = 0; i < aabbs.Count && y != 0.0F; i++) {
            var info = aabbs[i];
                y = info.aabb.CalculateYOffset(this.aabb, y);
        }

        for(int i = 0; i < aabbs.Count && x != 0.0F; i++) {
            var info = aabbs[i];
            x = info.aabb.CalculateXOffset(this.aabb, x);
        }

        for(int i = 0; i < aabbs.Count && z != 0.0F; i++) {
            var info = aabbs[i];
            z = info.aabb.CalculateZOffset(this.aabb, z);
        }

        // colide is true when the first pass blocked x or z; the x, y and z it produced become the
        // starting offsets of the second pass.
        colide = !Mathf.Approximately(offsetX,x) || !Mathf.Approximately(offsetZ , z);

        // The second pass applies each axis to aabb in Y, X, Z order, so each later axis is tested
        // against the already moved box.
        aabbs = PhysicsHelper.GetCollidingAABBs(this, aabb.AddCoord(x, y, z), false, true, Entity.CollideLayer.All);

        for(int i = 0; i < aabbs.Count && y != 0.0F; i++)
        {
            var info = aabbs[i];
            y = info.aabb.CalculateYOffset(this.aabb, y);
        }
        aabb.Offset(0, y, 0);

        for(int i = 0; i < aabbs.Count && x != 0.0F; i++)
        {
            var info = aabbs[i];
            x = info.aabb.CalculateXOffset(this.aabb, x);
        }
        aabb.Offset(x, 0, 0);

        for(int i = 0; i < aabbs.Count && z != 0.0F; i++)
        {
            var info = aabbs[i];
            z = info.aabb.CalculateZOffset(this.aabb, z);
        }
        aabb.Offset(0, 0, z);

        if(canAutoSwing &&  isInWater)
        {
            velocity.y = swimSpeed;
        }

        // A step-up is tried only with auto-swing enabled, when grounded or in water, StepHeight
        // above 0.1, and x or z clipped.
        bool onGroundOrInWater = canAutoSwing  && (isGrounded || isInWater);
        bool stepUpSucceed = false;

        //尝试步进
        if(StepHeight > 0.1f)
        {
            if(onGroundOrInWater)
            {
                if(!Mathf.Approximately(x,offsetX) || !Mathf.Approximately(z , offsetZ))
                {
                    AABB stepUpAABB = oldAabb.copy();
                    // The probe moves the old box by the requested offset on each blocked axis and
                    // up by StepHeight plus 0.01. For example, with x blocked, offsetX 0.2 and
                    // StepHeight 0.5, it moves 0.2, 0.51, 0; an empty result means a jump at
                    // jumpSpeed.
                    var boxes = PhysicsHelper.GetCollidingAABBs(this, 
                                                                stepUpAABB.Offset(!Mathf.Approximately(x, offsetX)? offsetX : 0,
                                                                                    StepHeight + 0.01f ,
                                                                                    !Mathf.Approximately(z, offsetZ)? offsetZ : 0) , 
                                                                false,
                                                                true,
                                                                Entity.CollideLayer.All);

                    if(boxes.Count == 0)
                    {
                        velocity.y = jumpSpeed;
                        stepUpSucceed = true;
                    }
                }
            }
        }

        nextPosition = aabb.getPos();

        // These flags compare final offsets with the requested ones; grounded requires a downward
        // move that was clipped.
        isCollidedHorizontally = !Mathf.Approximately(offsetX, x) || !Mathf.Approximately(offsetZ,z);
        isCollidedVertically = !Mathf.Approximately(offsetY, y);
        isGrounded = !Mathf.Approximately(offsetY , y) && offsetY < 0.0F;


        // With no step-up and a horizontal block that the first pass also saw, the spider climbs
        // at crawlSpeed instead.
        if(!stepUpSucceed && isCollidedHorizontally)
        {
            if(colide)
            {
                stepUpSucceed = true;
                velocity.y = crawlSpeed;
            }
        }

        // A vertical clip zeroes y velocity unless a step or climb just set it this frame.
        if(!Mathf.Approximately(y, offsetY) && !stepUpSucceed)
        {
            velocity.y = 0.0F;
        }

        PushEntity(x, y, z);
    }
}
