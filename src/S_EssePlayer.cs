using UnityEngine;

/// <summary>
/// the player entity (obfuscated name). Not an EntityLiving: the code tells the two apart.
/// </summary>
public class S_EssePlayer : Entity
{
    public HandHolder handHolder_hh;

    [HideInInspector]
    public SkillManager skillMgr_SM;
    [HideInInspector]
    public HungerManager hungerMgr;
    [HideInInspector]
    public EntityPlayerBuffController buffMgr;

    [HideInInspector]
    public bool isRiding;
    [HideInInspector]
    public EntityLiving ridingEntity;   // the mount, while riding

    public bool IsDead { get; private set; }

    /// <summary>
    /// recently hurt (sleeping is refused then)
    /// </summary>
    public bool IsInHurtState { get; private set; }

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        skillMgr_SM = new SkillManager();
        hungerMgr = new HungerManager();
        buffMgr = new EntityPlayerBuffController(this);
    }

    protected override void UpdateInternal()
    {
        // the player is saved with the player data, never into a chunk, so no UpdateSavedChunk here
        pushVelocity = Vector3.zero;
        buffMgr.Update();
    }

    /// <summary>
    /// rebuilds the box around the current position, after the player was moved directly
    /// </summary>
    public void ResetAABB()
    {
        aabb.MinY = pos.y;
        aabb.MaxY = pos.y + Height;
        RefreshAABB();
    }

    public void SetRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    /// <summary>
    /// stops walking (the HUD is being hidden)
    /// </summary>
    public void StopMove()
    {
        velocity.x = 0.0f;
        velocity.z = 0.0f;
    }

    /// <summary>
    /// the damage of the player's blow with what is held
    /// </summary>
    public float GetDamage()
    {
        throw new System.NotImplementedException("player damage (S_EssePlayer.GetDamage)");
    }

    /// <summary>
    /// bookkeeping after an action: tool wear, hunger, experience
    /// </summary>
    public void OnActionComplete(PlayerAction action, float amount)
    {
        throw new System.NotImplementedException("player actions: tool wear, hunger, experience (S_EssePlayer.OnActionComplete)");
    }

    public override void OnDamage(DamageType damageType, float amount)
    {
        throw new System.NotImplementedException("player damage (S_EssePlayer.OnDamage)");
    }

    public void OnRecovery(float amount)
    {
        throw new System.NotImplementedException("player health (S_EssePlayer.OnRecovery)");
    }

    public void OnStartDie()
    {
        throw new System.NotImplementedException("player death (S_EssePlayer.OnStartDie)");
    }

    public void OnRespawn()
    {
        throw new System.NotImplementedException("player death and respawn (S_EssePlayer.OnRespawn)");
    }

    /// <summary>
    /// rides a tamed animal
    /// </summary>
    public void Mount(EntityLiving entity, bool userAction = true)
    {
        throw new System.NotImplementedException("riding (S_EssePlayer.Mount)");
    }

    public void Dismount()
    {
        throw new System.NotImplementedException("riding (S_EssePlayer.Dismount)");
    }
}
