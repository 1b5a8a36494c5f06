/*
 * Drives a fresh Level through each game feature by holding keys and mouse for counted frames,
 * then checks velocities, positions, tools and scene names against expected numbers. At 0.02 s a
 * frame, frame counts set the timing windows under test. Each new Level resets the static loop and
 * input, so the assembly turns off parallel runs to keep two tests from sharing that state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the level as the example builds it, keys and mouse held as a player would.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts from a newly built level.
    /// </summary>
    private readonly Level level = new Level();
    private Transform P1 => level.player1.transform;
    private Transform P2 => level.player2.transform;
    private Vector3 V1 => level.player1.GetComponent<Rigidbody>().velocity;
    private Vector3 V2 => level.player2.GetComponent<Rigidbody>().velocity;
    private SpringJoint Joint => level.player1.GetComponent<SpringJoint>();
    private static PlayerMovement Movement(GameObject player) => player.GetComponent<PlayerMovement>();

    private void PickUp()
    {
        // Fifty frames let both players fall from y 4 and settle before the walk right into the
        // pickup at x -8 to -6.
        level.Play(50);
        level.Play(20, "d", "rightArrow");
    }

    [Fact]
    public void ControlsTakeHeldKeysAndFallBackOnRelease()
    {
        InputManager input = level.input;
        level.Play(1, "d", "w", "leftArrow", "downArrow", "rightCtrl");
        Assert.Equal((1f, true, -1f, -1f, true), (input.p1Horizontal, input.p1Jump, input.p2Horizontal, input.p2Vertical, input.p2Atk));
        // upArrow is bound to both Player 2's jump and the positive side of the look axis, so one
        // key gives p2Jump and p2Vertical 1.
        level.Play(1, "a", "upArrow");
        Assert.Equal((-1f, false, 0f, true, 1f, false), (input.p1Horizontal, input.p1Jump, input.p2Horizontal, input.p2Jump, input.p2Vertical, input.p2Atk));
        level.Play(1);
        Assert.Equal((0f, false, 0f), (input.p1Horizontal, input.p2Jump, input.p2Vertical));
    }

    [Fact]
    public void PlayersWalkTurnJumpAndHoldStill()
    {
        level.Play(50);
        level.Play(2, "d", "leftArrow", "w");
        Assert.Equal((12.5f, 5f, -10f, true, false), (V1.x, V1.y, V2.x, Movement(level.player1).lookingForward, Movement(level.player2).lookingForward));
        Movement(level.player2).staticMode = true;
        level.Play(5, "w");
        Assert.Equal((-10f, true), (V2.x, V1.y < 5));
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(15, false)]
    public void JumpsOnlyWithinCoyoteTime(int framesInAir, bool jumps)
    {
        level.Play(50);
        P1.position = new Vector3(-12, 20, 0);
        // Five frames is 0.1 s of falling and fifteen is 0.3 s; a jump sets vertical velocity to
        // 5, and only the shorter wait should give it.
        level.Play(framesInAir);
        level.Play(1, "w");
        Assert.Equal(jumps, V1.y == 5);
    }

    [Theory]
    [InlineData(25, true)]
    [InlineData(15, false)]
    public void BufferedPressJumpsOnLanding(int framesBeforePress, bool jumps)
    {
        level.Play(50);
        P1.position = new Vector3(-12, 3, 0);
        level.Play(framesBeforePress);
        level.Play(1, "w");
        // Both cases total 44 frames after the drop from y 3; a press 25 frames in should carry to
        // the landing, one at 15 should not.
        level.Play(43 - framesBeforePress);
        Assert.Equal(jumps, V1.y > 0);
    }

    [Fact]
    public void CameraHoldsThePlayersMidpoint()
    {
        level.Play(60, "d");
        Assert.Equal(new Vector3((P1.position.x + P2.position.x) / 2, (P1.position.y + P2.position.y) / 2 + 2, -10), level.camera.transform.position);
    }

    [Fact]
    public void HookCatchesPullsAndReturnsOrMissesAtFullRange()
    {
        PickUp();
        level.Play(1, "@1100,838", "mouse0");
        // A y of 6.5 is the ledge's underside.
        Assert.Equal((6.5f, true), (level.hook.position.y, level.rope.enabled));
        Assert.Equal(Vector3.Distance(P1.position, level.hook.position), Joint.maxDistance, 4);
        level.Play(30, "mouse0", "mouse1");
        // Holding both buttons for 30 frames should reel Player 1 within 2 units of the hook.
        Assert.InRange(Vector3.Distance(P1.position, level.hook.position), 0, 2);
        level.Play(10);
        Assert.Equal((null, null), (Joint, level.hook.parent));
        level.Play(4);
        Assert.Equal((Vector3.zero, false), (level.hook.localPosition, level.rope.enabled));
        level.Play(1, "@0,540", "mouse0");
        Assert.Null(Joint);
        Assert.InRange(Vector3.Distance(level.rope.GetPosition(0), level.hook.position), 9, 10);
    }

    [Fact]
    public void HammerBreaksTheWallThenBoostsPlayer1AfterItsCooldown()
    {
        PickUp();
        level.Play(40, "rightArrow");
        level.Play(1, "rightCtrl");
        Assert.Equal((false, true), (level.breakable.activeInHierarchy, level.atkFx.isPlaying));
        P1.position = P2.position + new Vector3(1.5f, 0, 0);
        // The second hit should land only between 30 and 38 frames, 0.6 to 0.76 s, after the one
        // that broke the wall.
        level.Play(30, "rightCtrl");
        Assert.Equal(0, V1.x);
        level.Play(8, "rightCtrl");
        Assert.True(V1.x > 0 && Movement(level.player1).staticMode);
        level.Play(25);
        Assert.False(Movement(level.player1).staticMode);
    }

    [Fact]
    public void SpecialJumpOnlyFromTheGround()
    {
        PickUp();
        level.Play(36);
        level.Play(1, "downArrow", "rightCtrl");
        Assert.True(V2.y > 5);
        level.Play(40, "downArrow", "rightCtrl");
        Assert.True(V2.y < 0);
    }

    [Fact]
    public void PickupGivesPlayer1TheGrapplerAndPlayer2TheHammer()
    {
        level.Play(50);
        level.Play(20, "d");
        Assert.Equal((true, false), (level.grappler.enabled, level.hammer.enabled));
        level.Play(20, "rightArrow");
        Assert.True(level.hammer.enabled);
    }

    [Fact]
    public void KillzoneSendsBothPlayersBack()
    {
        level.Play(50);
        // Player 1 should walk off the ground's left end at x -20 into the killzone, and both
        // players should come back at x -11.
        level.Play(40, "a");
        level.Play(80);
        Assert.Equal((-11f, -11f), (P1.position.x, P2.position.x));
    }

    [Fact]
    public void BlocksFallWhenAPlayerEnters()
    {
        level.Play(50);
        // Player 2 walks into the trap at x 9 to 11; the 1-high blocks should land with centres at
        // 0.5 on the ground top.
        P2.position = new Vector3(6, 1, 0);
        level.Play(100, "rightArrow");
        Assert.All(level.blocks, block => Assert.Equal(0.5f, block.position.y, 3));
    }

    [Fact]
    public void LevelEndsForPlayer1Only()
    {
        level.Play(50);
        P2.position = P1.position = new Vector3(36, 1, 0);
        // Only Player 2 reaches the end box at x 37 to 39 here, so the scene must not change.
        level.Play(30, "rightArrow");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        level.Play(30, "d");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PhrasePulsesBetweenNineAndElevenTenths()
    {
        level.Play(40);
        Assert.Equal(1.1f, level.phrase.transform.localScale.x, 3);
        level.Play(79);
        Assert.Equal(0.9f, level.phrase.transform.localScale.x, 3);
    }
}
