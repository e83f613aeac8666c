/// <summary>
/// fires once per interval: IsReady accumulates the frame times and answers true each time a full interval has passed
/// </summary>
public class Regulator
{
    private float interval;
    private float elapsed;

    public Regulator(float intervalSeconds)
    {
        interval = intervalSeconds;
    }

    public bool IsReady(float deltaTime)
    {
        elapsed += deltaTime;
        if (elapsed >= interval)
        {
            // keep the remainder so the ticks stay in step with game time
            elapsed -= interval;
            return true;
        }
        return false;
    }
}
