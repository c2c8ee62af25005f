/*
 * Plays whole rounds of the jump game through Jump.Instance and the GameTest command runner. It
 * checks scoring, sounds, the placement of the next block, camera follow, game over and resume,
 * and the bonus blocks. Tests either start a default round or use StartWithBlocks to restrict the
 * block prefabs. Landings are made with JumpToNextBox or JumpDistance, and Clip reports which
 * sound the camera's AudioSource holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// Returns the name of the clip currently assigned to the main camera's AudioSource, so it
    /// shows the most recently set sound.
    /// </summary>
    static string Clip() { return Jump.Instance.MainCamera.GetComponent<AudioSource>().clip.name; }

    // Every block of the round is a copy of the named prefab.
    void StartWithBlocks(string prefab)
    {
        Start();
        // AllBox is narrowed before the resume call, so the restarted round draws its blocks only
        // from the filtered array.
        Jump.Instance.AllBox = Jump.Instance.AllBox.Where(b => b.name == prefab).ToArray();
        Run("call Jump.ResumeGameClick");
        StartRound();
    }

    [Fact]
    public void JumpOnTheNextBlockScoresAndMovesTheNextBlockOn()
    {
        Start();
        StartRound();
        GameObject next = Jump.Instance.NextBox;
        Run("press");
        // A press loads the "press" clip and sets the animator's "press" bool.
        Assert.Equal("press", Clip());
        Assert.True(Jump.Instance.moveAnimator.GetBool("press"));
        Run("release", "wait 0.5");
        JumpToNextBox();
        int score = int.Parse(Text("Canvas/Score"));
        // Depending on where the character lands, a landing scores 1 or 2, and AddText shows that
        // score with a plus sign.
        Assert.InRange(score, 1, 2);
        Assert.Equal("+" + score, Text("Canvas/AddText"));
        Assert.Same(next, Jump.Instance.CurrentBox);
        // The new next block lies at the same height, along exactly one horizontal axis and in the
        // positive direction. Its offset is between 3.5 and 9.
        Vector3 step = Jump.Instance.NextBox.transform.position - next.transform.position;
        Assert.True(step.y == 0 && (step.x == 0 || step.z == 0));
        Assert.InRange(step.x + step.z, 3.5f, 9f);
        Run("wait 3");
        // After 3 s the camera must sit 5 units above the midpoint of the current and the next
        // block, within 0.05.
        Vector3 middle = (next.transform.position + Jump.Instance.NextBox.transform.position) * 0.5f;
        Assert.True(Vector3.Distance(middle + new Vector3(0, 5, 0), Jump.Instance.MainCamera.transform.position) < 0.05f);
    }

    [Fact]
    public void LandingOffBothBlocksEndsTheRoundAndResumeStartsAgain()
    {
        Start();
        StartRound();
        Vector3 next = Jump.Instance.NextBox.transform.position;
        // Jumping 1.5 past the next block's x + z offset misses both blocks. The round shows Game
        // Over, plays "died", and a further half-second hold leaves the character where it landed.
        JumpDistance(next.x + next.z + 1.5f);
        Assert.Equal("Game Over", Text("Canvas/GameOverUI/GameOverText"));
        Assert.Equal("died", Clip());
        Assert.Equal("0", Text("Canvas/Score"));
        Vector3 landed = Jump.Instance.Character.transform.position;
        Run("hold 0.5");
        Assert.Equal(landed, Jump.Instance.Character.transform.position);

        // Resume clears the game-over text and shows the start UI. It puts the character back at
        // (0, 2, 0) and the current block at the origin, with the score at 0.
        Run("click ResumeButton");
        Assert.Null(Text("Canvas/GameOverUI/GameOverText"));
        Assert.True(Find("GameStartUI").activeSelf);
        Assert.Equal("0", Text("Canvas/Score"));
        Assert.Equal(new Vector3(0, 2, 0), Jump.Instance.Character.transform.position);
        Assert.Equal(Vector3.zero, Jump.Instance.CurrentBox.transform.position);
    }

    [Fact]
    public void ATapWhileFlyingDoesNotStartASecondJump()
    {
        Start();
        StartRound();
        Vector3 next = Jump.Instance.NextBox.transform.position;
        // Rounds the press time to whole 1/60 s steps. For example, an offset sum of 6 gives 6 / 8
        // * 60 = 45 steps, or 0.75 s, and the press is held one step less (0.7333 s).
        // InvariantCulture keeps a dot as the decimal separator in the command text.
        float seconds = (float)System.Math.Round((next.x + next.z) / 8 * 60) / 60;
        Run("press", "wait " + (seconds - 1f / 60).ToString(System.Globalization.CultureInfo.InvariantCulture), "release", "press", "release", "wait 0.5");
        Assert.Equal("+2", Text("Canvas/AddText"));
        Assert.Null(Text("Canvas/GameOverUI/GameOverText"));
    }

    [Fact]
    public void CentreLandingsScoreTheStreakTwoThenFour()
    {
        Start();
        StartRound();
        // Two centre landings in a row score +2 and then +4, for a total of 6, play
        // "arrivecenter", and light the next block's NextCenterLight.
        JumpToNextBox();
        Assert.Equal("+2", Text("Canvas/AddText"));
        Assert.Equal("arrivecenter", Clip());
        JumpToNextBox();
        Assert.Equal("+4", Text("Canvas/AddText"));
        Assert.Equal("6", Text("Canvas/Score"));
        Assert.True(Jump.Instance.NextBox.GetComponent<BoxTriggle>().NextCenterLight.activeSelf);
    }

    [Fact]
    public void StayingOnABonusBlockWithoutPressingPaysOnce()
    {
        // With only Box1 blocks, the score stays at 2 for 2 s after landing. Within one more
        // second it rises to 7 and plays "jinggai", then stays at 7 for the next 3 s.
        StartWithBlocks("Box1");
        JumpToNextBox();
        Run("wait 2");
        Assert.Equal("2", Text("Canvas/Score"));
        Run("wait 1");
        Assert.Equal("7", Text("Canvas/Score"));
        Assert.Equal("jinggai", Clip());
        Run("wait 3");
        Assert.Equal("7", Text("Canvas/Score"));
    }

    [Fact]
    public void BoxStayTriggerPaysThroughGameControllerOnlyWhileNotCharging()
    {
        // With only BoxStay blocks, after 3 s the score is 7 and the trigger's own AudioSource is
        // playing. A second landing brings the score to 11, and holding a press for 3.5 s adds
        // nothing.
        StartWithBlocks("BoxStay");
        JumpToNextBox();
        Run("wait 3");
        Assert.Equal("7", Text("Canvas/Score"));
        Assert.True(Jump.Instance.CurrentBox.GetComponentInChildren<BoxStayTriggle>().GetComponent<AudioSource>().isPlaying);
        Assert.Equal("arrivecenter", Clip());
        JumpToNextBox();
        Assert.Equal("11", Text("Canvas/Score"));
        Run("press", "wait 3.5");
        Assert.Equal("11", Text("Canvas/Score"));
    }
}
