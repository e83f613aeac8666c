/// <summary>
/// the tamed mounts in the tutorial
/// </summary>
public class TamedEntityManagerInTutorial : TamedEntityManager
{
    public TamedEntityManagerInTutorial()
    {
    }
}
