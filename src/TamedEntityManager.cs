using System.Collections.Generic;
using UnityEngine;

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

    /// <summary>
    /// the mounts tamed, in the order they were tamed (the mount tab lists them)
    /// </summary>
    public List<EntityLiving> tamedEntities = new List<EntityLiving>();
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
        // IndexOf gives -1 when the summoned mount is no longer listed, so a mount that left the
        // list is never left selected.
        selectedEntity = summonedEntity == null ? -1 : tamedEntities.IndexOf(summonedEntity);
    }

    /// <summary>
    /// a mount tamed, loaded or ridden: listed, selected, and the HUD's mount button shown
    /// </summary>
    public virtual void SetSummonedEntity(EntityLiving entity)
    {
        // A mount already listed keeps its place, so the tab order stays the taming order and
        // holds no duplicates.
        if (!tamedEntities.Contains(entity))
        {
            tamedEntities.Add(entity);
        }
        summonedEntity = entity;
        selectedEntity = tamedEntities.IndexOf(entity);
        MonoInstance<GameSceneController>.instance.uiPlaying.ShowMountButton();
    }

    /// <summary>
    /// a mount picked in the mount tab
    /// </summary>
    public virtual void SelectEntity(int index)
    {
        // index must lie within tamedEntities, or the List indexer throws.
        SetSummonedEntity(tamedEntities[index]);
    }

    /// <summary>
    /// the HUD's mount button: gets off the mount, or calls the selected mount to the player and rides it
    /// </summary>
    public virtual void OnMountButton()
    {
        EntityPlayer player = MonoInstance<World>.instance.player;
        // While riding, the button only dismounts, even with no summoned mount.
        if (player.isRiding)
        {
            player.Dismount();
        }
        else if (summonedEntity != null)
        {
            summonedEntity.Transport(player.pos);
            player.Mount(summonedEntity, true);
        }
    }

    /// <summary>
    /// called once a second: mounts that died or were recycled leave the list
    /// </summary>
    public virtual void UpdateTick()
    {
        // Removing shifts the later indexes, which is why ResetUnlock runs last to find the
        // summoned mount again.
        tamedEntities.RemoveAll(e => e == null || !e.isTamed);
        if (summonedEntity != null && !tamedEntities.Contains(summonedEntity))
        {
            summonedEntity = null;
        }
        ResetUnlock();
    }
}
