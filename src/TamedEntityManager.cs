/// <summary>
/// the tamed mounts: which are unlocked, which is summoned, and the mount tab of the package UI
/// </summary>
public class TamedEntityManager
{
    public NewUITabMount uiMount;

    /// <summary>
    /// index of the selected mount, -1 for none
    /// </summary>
    public int selectedEntity = -1;

    public TamedEntityManager()
    {
    }

    public virtual void Initialize()
    {
        throw new System.NotImplementedException("taming and mounts (TamedEntityManager.Initialize)");
    }

    public virtual void ResetUnlock()
    {
        throw new System.NotImplementedException("taming and mounts (TamedEntityManager.ResetUnlock)");
    }

    public virtual void SetSummonedEntity(EntityLiving entity)
    {
        throw new System.NotImplementedException("taming and mounts (TamedEntityManager.SetSummonedEntity)");
    }

    /// <summary>
    /// called once a second
    /// </summary>
    public virtual void UpdateTick()
    {
        throw new System.NotImplementedException("taming and mounts (TamedEntityManager.UpdateTick)");
    }
}
