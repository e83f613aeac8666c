using UnityEngine;
using BehaviorTree;

/// <summary>
/// AI behaviour: flees from the threat for one leg; the loop selector above repeats it
/// </summary>
public class AnimalBehavior_Escape : AnimalBehavior_Base
{
    private const float FEAR_TIME = 20.0f;        // it fears whoever hurt it this long
    private const float ESCAPE_DISTANCE = 10.0f;  // while that one is this near
    private const float SPEED_RATE = 1.5f;

    private Vector3 direction;
    private float legTime;

    public AnimalBehavior_Escape(BevNode parent)
        : base(parent)
    {
    }

    protected override bool DoEvaluate(object input)
    {
        EntityLiving owner = (EntityLiving)input;
        return owner.attacker != null && owner.IsHurtWithin(FEAR_TIME)
            && (owner.pos - owner.attacker.pos).sqrMagnitude < ESCAPE_DISTANCE * ESCAPE_DISTANCE;
    }

    protected override void DoEnter(object input)
    {
        // away from the attacker, turned aside up to 45 degrees
        EntityLiving owner = (EntityLiving)input;
        direction = Quaternion.Euler(0.0f, Random.Range(-45.0f, 45.0f), 0.0f) * (owner.pos - owner.attacker.pos);
        legTime = Random.Range(1.0f, 2.0f);
    }

    protected override BevRunningStatus DoExecute(object input, object output)
    {
        Walk((EntityLiving)input, direction, SPEED_RATE);
        legTime -= Time.deltaTime;
        return legTime > 0.0f ? BevRunningStatus.k_BRS_Executing : BevRunningStatus.k_BRS_Finish;
    }
}
