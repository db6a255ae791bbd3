using UnityEngine;
using Xunit;

// The scene and the engine's clock are static, so the tests stay in this one class and never run
// in parallel. Each goes through the example's own Load and Frame.
public class PlayerLogicTests
{
    private readonly PlayerLogic player;

    public PlayerLogicTests()
    {
        Program.Load();
        player = Program.player;
    }

    [Fact]
    public void StartMovesThePlayerToTheSpawnPointAndHidesTheScreens()
    {
        Assert.Equal(2f, player.transform.position.x);
        Assert.Equal(0f, player.transform.position.y);
        Assert.False(player.endscreenpupup.activeSelf);
        Assert.False(player.Winscreen.activeSelf);
    }
}
