using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: free flight to a point around and above the player
/// </summary>
public class AnimalBehavior_Fly : BevNodeTerminal
{
    private const float CIRCLE_RADIUS = 8.0f;   // how far around the player it flies
    private const float FLY_HEIGHT = 4.0f;      // over the player's feet, before the random height
    private const float GLIDE_SPEED_RATE = 0.6f;

    private readonly FlyType flyType;   // flapping or gliding
    private readonly Vector2 durationRange;   // random range of the seconds of one flight
    private readonly Vector2 heightRange;     // random range of the height added to FLY_HEIGHT

    private Vector3 destination;
    private float timeLeft;

    public AnimalBehavior_Fly(BevNode parent, FlyType flyType, Vector2 durationRange, Vector2 heightRange)
        : base(parent)
    {
        this.flyType = flyType;
        this.durationRange = durationRange;
        this.heightRange = heightRange;
    }

    protected override void DoEnter(object input)
    {
        float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
        // Fixed on entering; the player's later moves are ignored until the next flight.
        destination = MonoInstance<World>.instance.player.pos
            + new Vector3(Mathf.Cos(angle) * CIRCLE_RADIUS, FLY_HEIGHT + Random.Range(heightRange.x, heightRange.y), Mathf.Sin(angle) * CIRCLE_RADIUS);
        timeLeft = Random.Range(durationRange.x, durationRange.y);
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        Vector3 direction = destination - owner.pos;
        float speed = owner.moveSpeed * owner.buffController.SpeedRate;
        // 0.25 is 0.5 squared: within half a block of the destination it hangs still.
        owner.velocity = direction.sqrMagnitude < 0.25f ? Vector3.zero : direction.normalized * speed;
        if (flyType == FlyType.Glide)
        {
            // no flapping: slower, and never up
            owner.velocity *= GLIDE_SPEED_RATE;
            // A destination above a glider is flown toward on the level.
            owner.velocity.y = Mathf.Min(owner.velocity.y, 0.0f);
        }
        owner.FaceTo(direction);
        owner.animationName = flyType == FlyType.Fly ? "fly" : "glide";
        timeLeft -= Time.deltaTime;
        return timeLeft > 0.0f ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }
}
