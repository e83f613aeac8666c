/*
 * Tracks a single timed buff on the player: SetBuff records the type, amount, duration and start
 * time from TimeManager. Update clears the buff when the player is dead, heals per frame while a
 * Heal buff lasts, and clears a Heal or Defence buff once its duration has elapsed. IceDefense and
 * RestTime read the same fields.
 */
using UnityEngine;

public class EntityPlayerBuffController
{
    public GainType buffType;
    EntityPlayer player;
    /// <summary>
    /// TimeManager time at the last SetBuff or RestTime assignment; elapsed time is measured from
    /// here.
    /// </summary>
    float lastBuffChangeTime;

    public float buffAddition;
    public float buffDuration;

    public EntityPlayerBuffController(EntityPlayer player)
    {
        this.player = player;
        buffType = GainType.None;
    }

    public void SetBuff(GainType buffType, float addition, float duration)
    {
        this.buffType = buffType;
        lastBuffChangeTime = MonoInstance<TimeManager>.instance.time;
        buffAddition = addition;
        buffDuration = duration;
    }

    public void Update()
    {
        // Clearing on death means neither branch below matches in that frame.
        if (player.IsDead)
        {
            SetBuff(GainType.None, 0, 0);
        }

        //Buff表现
        if (buffType == GainType.Heal)
        {
            //治疗
            if (MonoInstance<TimeManager>.instance.time - lastBuffChangeTime >= buffDuration)
            {
                SetBuff(GainType.None, 0, 0);
            }
            else
            {
                // The addition is a per-second rate scaled by deltaTime; for example, addition 5
                // over a 0.02 s frame restores 0.1.
                player.OnRecovery(buffAddition * Time.deltaTime);
            }
        }
        else if (buffType == GainType.Defence)
        {
            //防御
            if (MonoInstance<TimeManager>.instance.time - lastBuffChangeTime >= buffDuration)
            {
                SetBuff(GainType.None, 0, 0);
            }
        }
    }

    /// <summary>
    /// 冰冻防御力,取值 0 ~ 1
    /// </summary>
    public float IceDefense
    {
        get
        {
            // Only a Defence buff contributes; any other type yields 0.
            if (buffType != GainType.Defence) return 0;
            return buffAddition;
        }
    }

    /// <summary>
    /// 剩余有效时间
    /// </summary>
    /// <value>The rest time.</value>
    public float RestTime
    {
        get
        {
            if (buffType == GainType.None) return 0;
            // For example, duration 10 set at time 100 and read at 104 gives 6. The result is not
            // clamped, so after expiry and before Update clears the buff it is negative.
            return buffDuration - (MonoInstance<TimeManager>.instance.time - lastBuffChangeTime);
        }
		set {
			// Assigning restarts the clock, with the new value as the full duration from now;
			// buffType is left unchanged.
			buffDuration = value;
			lastBuffChangeTime = MonoInstance<TimeManager>.instance.time;
        }
    }
}
