using UnityEngine;
using Xunit;

/// <summary>
/// the screens over the world: loading progress, revive, the aim wireframe and digging crack, the arm timings, the fade
/// </summary>
public class HudTests : IClassFixture<TestGame>
{
    private readonly TestGame game;
    private readonly GameSceneController scene;

    public HudTests(TestGame game)
    {
        this.game = game;
        scene = MonoInstance<GameSceneController>.instance;
    }

    [Fact]
    public void StartEndsWithTheProgressHiddenAndTheHudShown()
    {
        Assert.True(game.world.isLoaded);
        Assert.False(scene.progressBar.gameObject.activeSelf);
        Assert.Equal(1f, scene.progressBar.fillAmount);
        Assert.True(scene.uiPlaying.gameObject.activeSelf);
        Assert.Same(game.world.itemPackage, scene.uiPlaying.itemPackage);
    }

    [Fact]
    public void ReviveButtonRevivesWhereThePlayerFell()
    {
        Vector3 fell = game.Player.pos;
        game.Player.health = 0f;
        scene.ShowRevive();
        Assert.True(scene.uiRevive.gameObject.activeSelf);
        Assert.False(scene.uiPlaying.gameObject.activeSelf);

        EventDelegate.Execute(scene.uiRevive.btRevive.onClick);
        Assert.False(game.Player.IsDead);
        Assert.Equal(fell, game.Player.pos);
        Assert.False(scene.uiRevive.gameObject.activeSelf);
        Assert.True(scene.uiPlaying.gameObject.activeSelf);
    }

    [Fact]
    public void RespawnButtonReloadsTheWorldBehindTheProgress()
    {
        Vector3 stood = game.Player.pos;
        game.Player.health = 0f;
        scene.ShowRevive();
        EventDelegate.Execute(scene.uiRevive.btRespawn.onClick);
        Assert.False(scene.uiRevive.gameObject.activeSelf);
        Assert.False(game.Player.IsDead);
        Assert.False(game.world.isLoaded);
        Assert.True(scene.progressBar.gameObject.activeSelf);
        Assert.False(scene.uiPlaying.gameObject.activeSelf);
        EngineLoop.Step(Program.FrameTime);
        Assert.True(scene.progressBar.fillAmount < 1f);

        Program.RunUntilLoaded(game.world);
        Assert.True(game.world.isLoaded);
        Assert.False(scene.progressBar.gameObject.activeSelf);
        Assert.True(scene.uiPlaying.gameObject.activeSelf);
        // the spawn point is high in the air: back to the ground for the other tests
        game.Player.Transport(stood);
    }

    [Fact]
    public void HoldingOnTheGroundFramesTheBlockAndCracksItUntilRelease()
    {
        var hand = game.Player.handHolder_hh;
        var frame = MonoInstance<AABBWireFrame>.instance;
        var crack = scene.diggingProgress;
        var center = new Vector2(Screen.width / 2, Screen.height / 2);
        // a respawn drops the player from high up: let him land first
        for (int i = 0; i < 300 && !game.Player.isGrounded; i++)
        {
            EngineLoop.Step(Program.FrameTime);
        }
        Camera.main.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        try
        {
            Assert.False(frame.gameObject.activeSelf);
            hand.state.OnInputTouchStayPre(center);
            Assert.True(frame.gameObject.activeSelf);

            hand.state.OnInputTouchStay(center);
            Assert.True(crack.IsPlaying());
            Assert.Equal(MathHelper.FastFloor(game.Player.pos.x), crack.blockCoords.x);
            Assert.Equal(MathHelper.FastFloor(game.Player.pos.z), crack.blockCoords.z);
            Assert.Equal(crack.blockCoords.x + 0.5f, frame.aabb.center.x, 3);
            game.Run(0.1f);
            hand.state.OnInputTouchStay(center);
            Assert.True(crack.progressTime > 0f);

            hand.state.OnInputTouchStayEnd(center);
            Assert.False(crack.IsPlaying());
            Assert.False(frame.gameObject.activeSelf);
        }
        finally
        {
            Camera.main.transform.localRotation = Quaternion.identity;
        }
    }

    [Fact]
    public void DrawAndEatTimesRunFromPlayToStop()
    {
        var arms = game.Player.handHolder_hh.animationController;
        arms.PlayDrawAnimation();
        arms.PlayEatAnimation();
        game.Run(0.5f);
        // the bow reaches the middle band, the food is not eaten yet
        Assert.InRange(arms.DrawAnimationTime, 0.45f, 0.6f);
        Assert.InRange(arms.EatAnimationTime, 0.3f, 0.9f);
        game.Run(1.2f);
        Assert.True(arms.DrawAnimationTime > 0.9f);
        Assert.True(arms.EatAnimationTime > 0.9f);
        arms.StopDrawAnimation();
        arms.StopEatAnimation();
        Assert.Equal(0f, arms.DrawAnimationTime);
        Assert.Equal(0f, arms.EatAnimationTime);
    }

    [Fact]
    public void SleepingAtNightFadesToBlackAndBack()
    {
        game.world.timeTicks = 900;
        MonoInstance<DayNightCycleController>.instance.ForceSetTime(900);
        game.world.SkipNight();
        Assert.True(scene.blackMask.enabled);
        game.Run(0.5f);
        Assert.True(scene.blackMask.alpha > 0.9f);
        game.Run(0.6f);
        Assert.False(scene.blackMask.enabled);
        Assert.Equal(0f, scene.blackMask.alpha);
    }
}
