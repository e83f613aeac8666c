using UnityEngine;
using Xunit;

/// <summary>
/// the screens over the world: the respawn behind the loading progress
/// </summary>
public class HudTests : IClassFixture<TestGame>
{
    private readonly TestGame game;
    private readonly GameSceneController scene;

    /// <summary>
    /// the fixture is shared with other test classes, so this test puts the player back where it
    /// found him
    /// </summary>
    public HudTests(TestGame game)
    {
        this.game = game;
        scene = MonoInstance<GameSceneController>.instance;
    }

    [Fact]
    public void RespawnButtonReloadsTheWorldBehindTheProgress()
    {
        Vector3 stood = game.Player.pos;
        // zero health makes this a real death for the revive screen
        game.Player.health = 0f;
        scene.ShowRevive();
        EventDelegate.Execute(scene.uiRevive.btRespawn.onClick);
        Assert.False(scene.uiRevive.gameObject.activeSelf);
        Assert.False(game.Player.IsDead);
        Assert.False(game.world.isLoaded);
        Assert.True(scene.progressBar.gameObject.activeSelf);
        Assert.False(scene.uiPlaying.gameObject.activeSelf);
        // one frame after the click the bar has not filled yet: loading happens over several
        // frames
        EngineLoop.Step(Program.FrameTime);
        Assert.True(scene.progressBar.fillAmount < 1f);

        Program.RunUntilLoaded(game.world);
        Assert.True(game.world.isLoaded);
        Assert.False(scene.progressBar.gameObject.activeSelf);
        Assert.True(scene.uiPlaying.gameObject.activeSelf);
        // the spawn point is high in the air: back to the ground for the other tests
        game.Player.Transport(stood);
    }
}
