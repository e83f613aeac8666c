/// <summary>
/// the tools' own package; saved apart from the main package
/// </summary>
public class ToolPackage : ItemPackage
{
}
