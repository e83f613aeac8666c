/// <summary>
/// the furniture's own package (spelling kept); saved apart from the main package
/// </summary>
public class FurnaturePackage : ItemPackage
{
}
