using BehaviorTree;

/// <summary>
/// AI behaviour: walks towards the target while it is near enough to be tracked
/// </summary>
public class AnimalBehavior_MoveToTarget : AnimalBehavior_Base
{
    private const float TRACK_DISTANCE = 16.0f;

    private readonly Entity target;   // null: the player

    public AnimalBehavior_MoveToTarget(BevNode parent, Entity target)
        : base(parent)
    {
        this.target = target;
    }

    private Entity Target
    {
        get { return target ?? Player; }
    }

    protected override bool DoEvaluate(object input)
    {
        Entity owner = (Entity)input;
        return IsAlive(Target) && (Target.pos - owner.pos).sqrMagnitude < TRACK_DISTANCE * TRACK_DISTANCE;
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        Walk(owner, Target.pos - owner.pos, 1.0f);
        return BevRunningStatus.k_BRS_Executing;
    }
}
