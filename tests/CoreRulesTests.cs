/*
 * Checks that a one-second Regulator polled a hundred times at 0.1 seconds fires nine or ten
 * times.
 */
using Xunit;

public class CoreRulesTests
{
    [Fact]
    public void RegulatorFiresOncePerInterval()
    {
        var regulator = new Regulator(1.0f);
        int fired = 0;
        for (int frame = 0; frame < 100; frame++)
        {
            if (regulator.IsReady(0.1f))
            {
                fired++;
            }
        }
        Assert.InRange(fired, 9, 10);
    }
}
