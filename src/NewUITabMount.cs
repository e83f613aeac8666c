/// <summary>
/// the mount tab of the package screen
/// </summary>
public class NewUITabMount : NewUITabBase
{
}
