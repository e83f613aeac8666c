/// <summary>
/// The chests' packages.
/// </summary>
public class ChestPackageController
{
    public ChestPackageController()
    {
    }
}
