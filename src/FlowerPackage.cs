/// <summary>
/// the flowers' own package; saved apart from the main package
/// </summary>
public class FlowerPackage : ItemPackage
{
}
