using UnityEngine;
using Xunit;

public class CoreRulesTests
{
    [Fact]
    public void FastFloorRoundsTowardNegativeInfinitySoNegativeBlocksFindTheirChunk()
    {
        Assert.Equal(-1, MathHelper.FastFloor(-0.5f));
        Assert.Equal(-1, MathHelper.FastFloor(-0.5f) >> 4);
        Assert.Equal(-17, MathHelper.FastFloor(-16.01f));
        Assert.Equal(3, MathHelper.FastFloor(3.99f));
        Assert.Equal(new Vector3i(-2, 0, 5), (Vector3i)new Vector3(-1.5f, 0.2f, 5f));
    }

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
