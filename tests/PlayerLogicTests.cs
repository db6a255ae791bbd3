/*
 * Each test gets a freshly loaded scene from the constructor, drives frames with text lines, and
 * checks either the returned state line or the player's fields directly. Every frame lasts 0.1 s,
 * so frame counts map to seconds: for example, 40 frames make 4 s. Console output is captured
 * where a test counts logged messages.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene and the engine's clock are static, so the tests stay in this one class and never run
// in parallel. Each goes through the example's own Load and Frame.
public class PlayerLogicTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor reloads the scene every time.
    /// </summary>
    private readonly PlayerLogic player;

    public PlayerLogicTests()
    {
        Program.Load();
        player = Program.player;
    }

    private Vector2 Velocity => player.GetComponent<Rigidbody2D>().velocity;

    /// <summary>
    /// The default empty line presses nothing and sets the axis to 0.
    /// </summary>
    private static void Run(int frames, string line = "")
    {
        for (int i = 0; i < frames; i++)
        {
            Program.Frame(line);
        }
    }

    [Fact]
    public void StartMovesThePlayerToTheSpawnPointAndHidesTheScreens()
    {
        Assert.Equal(2f, player.transform.position.x);
        Assert.Equal(0f, player.transform.position.y);
        Assert.False(player.endscreenpupup.activeSelf);
        Assert.False(player.Winscreen.activeSelf);
    }

    [Fact]
    public void WalkingFollowsTheAxisAtTheGroundedSpeedAndFlipsTheCharacter()
    {
        Run(2, "right");
        Assert.Contains("vel=2.00,0.00 grounded=True speed=2.00", Program.Frame("right"));
        Assert.Equal(1.5f, player.transform.localScale.x);
        Assert.Contains("vel=-2.00,0.00", Program.Frame("left"));
        Assert.Equal(-1.5f, player.transform.localScale.x);
        Assert.True(Program.animator.bools["Running"]);
        Program.Frame("");
        Assert.Equal(0f, Velocity.x);
        Assert.False(Program.animator.bools["Running"]);
    }

    [Fact]
    public void AirSteeringDecaysAndStopsWhenEditingGrapplingOrTooLongAirborne()
    {
        Run(2);
        Program.Frame("grapple right");
        Assert.Equal(0f, Velocity.x);
        Program.Frame("at=2,5");
        Program.Frame("right");
        // The player is placed at y=5, far above the ground, and the test expects an airborne
        // speed of 1.9, compared with 2 on the ground.
        Assert.Equal(1.9f, player.maxMoveSpeed, 4);
        Assert.Equal(1.9f, Velocity.x, 4);
        // During edit and grapple frames, velocity is expected to keep its last value of 1.9; a
        // frame with no input then expects it to be zero.
        Program.Frame("edit left");
        Program.Frame("grapple left");
        Assert.Equal(1.9f, Velocity.x, 4);
        Program.Frame("");
        Assert.Equal(0f, Velocity.x);
        // After 2 more seconds in the air, steering left is expected to leave the velocity
        // unchanged.
        Run(20, "right");
        float steered = Velocity.x;
        Program.Frame("left");
        Assert.Equal(steered, Velocity.x);
    }

    [Fact]
    public void JumpRampsWhileHeldAndDoesNotRepeatInTheAir()
    {
        Program.Frame("");
        string state = Program.Frame("space");
        Assert.Contains("vel=0.00,10.00", state);
        Assert.Contains("anim=Jump", state);
        // At y=1 the feet are 1.05 above the ground top, so the held jump is in the air and is
        // expected to ramp from 10 to 14.
        Program.Frame("space at=2,1");
        Program.Frame("space");
        Assert.Equal(14f, Velocity.y, 3);
        Run(3);
        Assert.DoesNotContain("Jump", Program.Frame("space"));
        Assert.Equal(14f, Velocity.y, 3);
    }

    [Fact]
    public void AttackStopsThePlayerOnTheGroundOnly()
    {
        Program.Frame("right");
        string state = Program.Frame("right x");
        Assert.Contains("vel=0.00,0.00", state);
        // Running comes before Attack1 because Frame lists bools ahead of triggers.
        Assert.Contains("anim=Running,Attack1", state);
        Program.Frame("at=2,3");
        Assert.DoesNotContain("Attack1", Program.Frame("right x"));
        Assert.Equal(1.9f, Velocity.x, 4);
    }

    [Fact]
    public void StarPowerFiresBulletsTheWayThePlayerFacesUntilItEnds()
    {
        Assert.Contains("bullets=0", Program.Frame("c"));
        Program.Frame("star");
        // No walking input has been given yet, and the first bullet is expected to travel toward
        // negative x at bulletSpeed 8.
        Assert.Contains("bullets=1 newest=-8.00,0.00", Program.Frame("c"));
        Program.Frame("right");
        Assert.Contains("bullets=2 newest=8.00,0.00", Program.Frame("c"));
        // This brings the clock to t=3.2, three seconds after the star frame at t=0.2, by which
        // time the power is expected to have ended.
        Run(27);
        Assert.False(player.starpowerupactive);
        Assert.Contains("bullets=2", Program.Frame("c"));
    }

    [Fact]
    public void SpeedBoostIsCappedAndEachBoostLastsFourSeconds()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Frame("");
        Program.Frame("speed=3");
        // A base speed of 2 plus 3 gives 5. Adding 10 more would make 15, and the next check
        // expects a cap of 10.
        Assert.Equal(5f, player.maxMoveSpeed);
        Program.Frame("speed=10");
        Assert.Contains("vel=10.00,0.00", Program.Frame("right"));
        for (int boost = 0; boost < 2; boost++)
        {
            // The first boost starts at t=0.2 and is checked as active at 4.0 and off at 4.2. The
            // second starts at 4.3 and is checked as active at 8.1 and off at 8.3.
            Run(boost == 0 ? 36 : 38);
            Assert.True(player.SpeedPowerUpActive);
            Run(2);
            Assert.False(player.SpeedPowerUpActive);
            Assert.Equal(0f, player.movementspeedAdd);
            Program.Frame("speed=3");
        }
        // Splitting on the message and subtracting one counts how often it appears.
        Assert.Equal(2, output.ToString().Split("Speed boost deactivated!").Length - 1);
    }

    [Fact]
    public void SpikeFlagClearsAfterOneAndAHalfSeconds()
    {
        Program.Frame("spikes");
        // The spikes word is at t=0.1; the flag is expected to hold at 1.4 and be clear at 1.6.
        Run(13);
        Assert.True(player.damgedbyspikes);
        Run(2);
        Assert.False(player.damgedbyspikes);
    }

    [Fact]
    public void TakeDamageLowersHealthAndTheBarAndFiresHit()
    {
        string state = Program.Frame("damage=30");
        Assert.Contains("health=70 bar=70", state);
        Assert.Contains("anim=Hit", state);
    }

    [Fact]
    public void DeathAtZeroHealthShowsTheEndScreenAndStopsWalking()
    {
        Run(2, "right");
        Assert.Contains("health=0 bar=0 dead=True end=True", Program.Frame("damage=100"));
        Assert.True(Program.animator.bools["Death"]);
        Program.Frame("left");
        Assert.Equal(0f, Velocity.x);
    }

    [Fact]
    public void RespawnRestoresHealthAtTheSpawnPointAndHidesTheScreens()
    {
        // Damage beyond full health is expected to leave the player dead, ready for the respawn
        // check.
        Program.Frame("damage=120 at=7,0");
        player.Winscreen.SetActive(true);
        string state = Program.Frame("respawn");
        Assert.Contains("pos=2.00,0.00", state);
        Assert.Contains("health=100 bar=100 dead=False end=False win=False", state);
        Assert.False(Program.animator.bools["Death"]);
    }

    [Fact]
    public void EitherFootOnTheGroundCountsAsGrounded()
    {
        Assert.Contains("grounded=True", Program.Frame("at=20.2,0"));
        Assert.Contains("grounded=True", Program.Frame("at=-20.2,0"));
        // At x=20.5 both feet, at 20.2 and 20.8, are past the ground's edge at 20.
        Assert.Contains("grounded=False", Program.Frame("at=20.5,0"));
        Assert.True(Program.animator.bools["falling"]);
        // Both feet are 0.25 above the ground top here, which is expected not to count as
        // grounded.
        Assert.Contains("grounded=False", Program.Frame("at=2,0.2"));
    }
}
