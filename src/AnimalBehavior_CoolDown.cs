/*
 * Keeps the owner standing idle and turned toward the player while its attack pause lasts.
 */
using BehaviorTree;

/// <summary>
/// AI behaviour: waits out the pause after an attack, facing the player
/// </summary>
public class AnimalBehavior_CoolDown : AnimalBehavior_Base
{
    public AnimalBehavior_CoolDown(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        return ((EntityLiving)input).IsCoolingDown;
    }

    protected override void DoEnter(object input)
    {
        ((EntityLiving)input).animationName = "idle";
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        EntityLiving owner = (EntityLiving)input;
        owner.StopMove();
        owner.FaceTo(Player.pos - owner.pos);
        // The check runs every tick, so the node finishes on the first tick after the pause ends.
        return owner.IsCoolingDown ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }
}
