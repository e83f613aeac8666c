/// <summary>
/// the buffs (burning, frozen, asleep) on an animal or monster
/// </summary>
public class EntityBuffController
{
    public void SetBuff(BuffType buffType, int level)
    {
        throw new System.NotImplementedException("living entity buffs (EntityBuffController.SetBuff)");
    }
}
