/*
 * Drives the example game end to end. Each test rebuilds it from a small text map with
 * Program.Build, advances Engine.Frame through Play with keys held, and checks the player's
 * velocity, sounds and animator, both cameras, the volume, the fade material's Cutoff and
 * SceneManager.Loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests {
    /// <summary>
    /// Holds the same keys on every frame, so GetKeyDown fires only on the first of them. Returns
    /// the first active Player's PlayerMovement, or null when none is active.
    /// </summary>
    private static PlayerMovement Play(int frames, params object[] keys) {
        for (; frames > 0; frames--) {
            Engine.Frame(0.02f, keys);
        }
        return GameObject.FindGameObjectWithTag("Player")?.GetComponent<PlayerMovement>();
    }

    [Fact]
    public void LevelIsDrawnFromItsMap() {
        Program.Build(" E", "# ");
        Play(1);
        // Instantiate gives each copy a parent, so this picks out the level's tiles.
        var tiles = Engine.Objects.FindAll(o => o.transform.parent != null).ConvertAll(o => o.name + o.transform.position);
        Assert.Equal(new[] { "#(0.00, 0.00, 0.00)", "E(1.00, 1.00, 0.00)" }, tiles);
    }

    [Fact]
    public void PlayerRunsAndJumpsOnceFromTheGround() {
        Program.Build("P  ", "#  ");
        var player = Play(4, KeyCode.D);
        Assert.True(player.rb.velocity.x == 7 && player.WalkSound.isPlaying);
        Assert.Equal(-7, Play(1, KeyCode.LeftArrow).rb.velocity.x);
        Assert.Equal(new Vector2(0, 13), Play(1, KeyCode.Space).rb.velocity);
        Assert.True(player.JumpSound.isPlaying);
        Assert.False(Play(1, KeyCode.A).WalkSound.isPlaying);
        // Gravity takes 9.81 × 0.02 ≈ 0.196 off the speed each frame, so a y speed below 13 shows
        // W started no second jump in the air.
        Assert.True(Play(1, KeyCode.W).rb.velocity.y < 13);
        Play(50);
        Play(20, KeyCode.D);
        // After walking off the single floor tile the player is falling, and UpArrow does not
        // start a jump.
        Assert.True(Play(1, KeyCode.UpArrow).rb.velocity.y < 0);
    }

    [Fact]
    public void MirroredPlayerMovesTheOtherWay() {
        Program.Build("O", "#");
        Assert.Equal(-7, Play(2, KeyCode.D).rb.velocity.x);
    }

    [Fact]
    public void AnimatorShowsTheMovement() {
        Program.Build("P", "#");
        var animator = Play(2, KeyCode.A).GetComponent<Animator>();
        Assert.True(animator.GetBool("IsLeft") && !animator.GetBool("IsRight"));
        Play(1, KeyCode.Space);
        Play(1);
        Assert.True(animator.GetBool("IsRising"));
        Play(30);
        Assert.True(animator.GetBool("IsFalling"));
    }

    [Fact]
    public void BothCamerasFollowThePlayerAndFindTheNewOne() {
        Program.Build("P    ", "#####");
        var player = Play(30, KeyCode.D);
        var x = Program.Camera.position.x;
        Assert.InRange(x, 2, player.transform.position.x);
        Assert.True(Program.Camera.position.z == -10 && Program.VirtualCamera.Follow == player.transform);
        Play(1, KeyCode.R);
        player = Play(4);
        Assert.True(Program.Camera.position.x < x && Program.VirtualCamera.Follow == player.transform);
    }

    [Fact]
    public void ReleasingPTogglesTheVolume() {
        Program.Build("#");
        Play(1, KeyCode.P);
        Assert.True(Program.Volume.enabled);
        // Releasing P, not pressing it, switches the volume off.
        Play(1);
        Assert.False(Program.Volume.enabled);
    }

    [Fact]
    public void ReachingTheExitLoadsTheNextLevel() {
        Program.Build("P E", "###");
        Play(9, KeyCode.D);
        Assert.Equal(new[] { "Level2" }, SceneManager.Loaded);
        Assert.True(SoundController.Instance.AudioNextLevel.isPlaying);
        Assert.Equal(0.99f, Program.Fade.GetFloat("Cutoff"));
        // From Level2, four loads step through Level3, Level4 and Level5, then wrap back to
        // Level1.
        for (var i = 0; i < 4; i++) {
            LevelManager.Instance.LoadNextLevel();
        }
        Assert.Equal(new[] { "Level1" }, SceneManager.Loaded);
    }

    [Fact]
    public void LevelManagerFadesRestartsAndStaysAlone() {
        Program.Build("P ", "##");
        var manager = new GameObject("Second").AddComponent<LevelManager>();
        var sound = new GameObject("Second").AddComponent<SoundController>();
        Play(11, KeyCode.D);
        // The expected 0.89 equals 1 − 11 × 0.5 × 0.02, from the MaxCutoff 1 and Speed 0.5 that
        // Build sets.
        Assert.Equal(0.89f, Program.Fade.GetFloat("Cutoff"), 0.001f);
        // The extra manager and sound controller were destroyed, and the stub's == treats
        // destroyed objects as null.
        Assert.True(manager == null && sound == null);
        Play(1, KeyCode.R);
        Assert.Equal(0, Play(2).transform.position.x);
        Assert.Equal(new[] { "Level1" }, SceneManager.Loaded);
    }
}
