/// <summary>
/// the pause screen
/// </summary>
public class NewUIPause : NewUIBase
{
}
