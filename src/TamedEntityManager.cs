using System.Collections.Generic;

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

    protected List<EntityLiving> tamedEntities = new List<EntityLiving>();
    protected EntityLiving summonedEntity;

    public TamedEntityManager()
    {
    }

    public virtual void Initialize()
    {
        tamedEntities.Clear();
        summonedEntity = null;
        selectedEntity = -1;
    }

    /// <summary>
    /// selects again the summoned mount among the unlocked ones (a world was loaded)
    /// </summary>
    public virtual void ResetUnlock()
    {
        selectedEntity = summonedEntity == null ? -1 : tamedEntities.IndexOf(summonedEntity);
    }

    public virtual void SetSummonedEntity(EntityLiving entity)
    {
        if (!tamedEntities.Contains(entity))
        {
            tamedEntities.Add(entity);
        }
        summonedEntity = entity;
        selectedEntity = tamedEntities.IndexOf(entity);
    }

    /// <summary>
    /// called once a second: mounts that died or were recycled leave the list
    /// </summary>
    public virtual void UpdateTick()
    {
        tamedEntities.RemoveAll(e => e == null || !e.isTamed);
        if (summonedEntity != null && !tamedEntities.Contains(summonedEntity))
        {
            summonedEntity = null;
        }
        ResetUnlock();
    }
}
