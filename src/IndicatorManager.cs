/*
 * Owns four indicator slots, indexed by Type, and the compass. Register places a marker in its
 * slot, and a Green marker also moves the world spawn point. ShowIndicator, HideIndicator and
 * ResetPositionByCenterAxis act only on active slots. GetNbtList and SetNbtList save and restore
 * the slots in slot order.
 */
using UnityEngine;

public class IndicatorManager : MonoInstance<IndicatorManager> 
{
    public enum Type
    {
        /// <summary>
        /// Declaration order sets the slot index in indicatorList and in the saved list, and
        /// matches the order of the indicator item ids.
        /// </summary>
        Green, Red, Yellow, Blue
    }

    public Compass compass;
    /// <summary>
    /// Needs an entry for each Type, four in total, because Register indexes it by (int)type.
    /// </summary>
    public Indicator[] indicatorList;

    public LibNbt.Tags.NbtList GetNbtList()
    {
        // One compound is written per slot, inactive ones included, so a position in the saved
        // list equals a slot index.
        LibNbt.Tags.NbtList nbtIndicatorList = new LibNbt.Tags.NbtList("indicator",  new LibNbt.Tags.NbtCompound[0], LibNbt.Tags.NbtTagType.TAG_Compound) ;
        for (int i = 0; i < indicatorList.Length; i++)
        {
            LibNbt.Tags.NbtCompound item = new LibNbt.Tags.NbtCompound();
            item.Tags.Add(new LibNbt.Tags.NbtInt("active", indicatorList[i].isActived ? 1 : 0));
            item.Tags.Add(new LibNbt.Tags.NbtFloat("x", indicatorList[i].position.x));
            item.Tags.Add(new LibNbt.Tags.NbtFloat("y", indicatorList[i].position.y));
            item.Tags.Add(new LibNbt.Tags.NbtInt("cx", indicatorList[i].centerAxis.x));
            item.Tags.Add(new LibNbt.Tags.NbtInt("cz", indicatorList[i].centerAxis.z));
            nbtIndicatorList.Tags.Add(item);
        }
        return nbtIndicatorList;
    }

    public void HideCompass()
    {
        compass.Hide();
    }

    public void HideIndicator()
    {
        for (int i = 0; i < indicatorList.Length; i++)
        {
            if (indicatorList[i].isActived)
            {
                indicatorList[i].Hide();
            }
        }
    }

    public void Register(Type type, Vector2 position)
    {
        // This overload stamps the world's current centre axis.
        Register(type, position, new Vector2i(MonoInstance<World>.instance.centerAxis.x,
            MonoInstance<World>.instance.centerAxis.z));
    }

    public void Register(Type type, Vector2 position, Vector2i centerAxis)
    {
        if (type == Type.Green)
        {
            // The green marker sets the spawn point in world coordinates, as local position plus
            // axis. Position (3, 4) with axis (100, 200) gives spawn x 103 and z 204; local y maps
            // to world z.
            MonoInstance<World>.instance.worldPlayerSpawnPosition.x = position.x + centerAxis.x;
            MonoInstance<World>.instance.worldPlayerSpawnPosition.z = position.y + centerAxis.z;
        }
        int index = (int)type;
        indicatorList[index].isActived = true;
        indicatorList[index].SetPosition(position, centerAxis);
        // Auto-hide is requested only when the global indicator display is off.
        indicatorList[index].Show(!GlobalData.showIndicator);
    }

    public void ResetPositionByCenterAxis()
    {
        for (int i = 0; i < indicatorList.Length; i++)
        {
            if (indicatorList[i].isActived)
            {
                indicatorList[i].ResetPosition();
            }
        }
    }

    public void SetNbtList(LibNbt.Tags.NbtList nbtIndicatorList)
    {
        // Saved entries beyond the slot count, and slots beyond the saved list, are skipped.
        int length = Mathf.Min(nbtIndicatorList.Tags.Count, indicatorList.Length);
        for (int i = 0; i < length; i++)
        {
            LibNbt.Tags.NbtCompound item = nbtIndicatorList.Get<LibNbt.Tags.NbtCompound>(i);
            if (item.Get<LibNbt.Tags.NbtInt>("active").Value != 0)
            {
                Vector2 position = new Vector2(item.Get<LibNbt.Tags.NbtFloat>("x").Value,
                        item.Get<LibNbt.Tags.NbtFloat>("y").Value);
                Vector2i centerAxis = Vector2i.Zero;
                //兼容v1.0.3，没有该属性
                try
                {
                    centerAxis = new Vector2i(item.Get<LibNbt.Tags.NbtInt>("cx").Value,
                            item.Get<LibNbt.Tags.NbtInt>("cz").Value);
                }
                catch { }
                // Restoring goes through Register, so a saved green marker also resets the spawn
                // point.
                Register((Type)i, position, centerAxis);
            }
        }
    }

    public void ShowCompass()
    {
        compass.Show();
    }

    public void ShowIndicator()
    {
        for (int i = 0; i < indicatorList.Length; i++)
        {
            if (indicatorList[i].isActived)
            {
                // Markers shown here never auto-hide.
                indicatorList[i].Show(false);
            }
        }
    }
}
