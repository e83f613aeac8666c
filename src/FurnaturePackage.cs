/// <summary>
/// the furniture's own package; saved apart from the main package
/// </summary>
public class FurnaturePackage : ItemPackage
{
}
