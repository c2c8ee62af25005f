/*
 * Drives the running game through the GameTest helpers and checks per-frame scene pieces, a timed
 * coin removal, and the mouse and touch gesture state. Each test calls Start first. It then
 * alternates input commands, waits or single frames with assertions, so each assertion reads state
 * after a known amount of play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests : GameTest
{
    [Fact]
    public void PerFramePiecesRun()
    {
        Start();
        // Right after Start, before any wait, the FPS label already reads "frame:60".
        Assert.Equal("frame:60", Text("Canvas/FpsText"));
        Run("wait 3");
        Transform billboard = Find("Billboard").transform;
        // The billboard is placed 10 units along negative x from the camera. One frame later its
        // yaw must be 90 degrees and its pitch 0, each to one decimal place.
        billboard.position = Camera.main.transform.position + new Vector3(-10, 0, 0);
        game.Frames(1);
        Assert.Equal(90, billboard.localEulerAngles.y, 1);
        Assert.Equal(0, billboard.localEulerAngles.x, 1);
        PictureAnimation picture = Component<PictureAnimation>();
        // The skinned mesh's current texture must be one of the frames held in anitexture.
        Assert.Contains(picture.GetComponent<SkinnedMeshRenderer>().material.mainTexture, picture.anitexture);
        Run("wait 5");
        Animation idle = Find("IdleModel").GetComponent<Animation>();
        Assert.True(idle.isPlaying);
        // The idle model is already playing, with its "Idle" state at speed 1.5.
        Assert.Equal(1.5f, idle["Idle"].speed);
        Text label = Find("ColorLabel").GetComponent<Text>();
        // The label is set to red, and one frame later it must still be red.
        label.color = new Color(1, 0, 0);
        game.Frames(1);
        Assert.Equal(new Color(1, 0, 0), label.color);
        // Nothing logged during the whole sequence may start with "Error".
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void CoinGoesAFifthOfASecondAfterThePlayerTouchesIt()
    {
        Start();
        StartRound();
        // The coin is still found 0.05 s after the press and is gone after 0.1 s more, 0.15 s in
        // all.
        Run("press", "wait 0.05");
        Assert.NotEmpty(Commands.Find("Coin", false));
        Run("wait 0.1");
        Assert.Empty(Commands.Find("Coin", false));
    }

    [Fact]
    public void MouseClickSetsIsHitForOneFrameAndADragMoves()
    {
        Start();
        GestureRecognition gesture = Component<GestureRecognition>();
        // A press and release at mouse (10, 20) counts as a click. It sets isHit and records that
        // point as hitPos, and isHit is cleared by the next frame.
        Run("mouse 10 20", "press", "release");
        Assert.True(gesture.isHit);
        Assert.Equal(new Vector2(10, 20), gesture.hitPos);
        game.Frames(1);
        Assert.False(gesture.isHit);
        // Pressing at (10, 20) and moving to (40, 20) gives deltaMove (30, 0). Releasing clears
        // both isHit and isMove.
        Run("press", "mouse 40 20");
        Assert.True(gesture.isMove);
        Assert.Equal(new Vector2(30, 0), gesture.deltaMove);
        Run("release");
        Assert.False(gesture.isHit || gesture.isMove);
    }

    [Fact]
    public void AndroidTwoFingerPinchScales()
    {
        Start();
        // From here on, input comes only as touches set through Host.SetTouches, with the platform
        // reported as Android.
        Host.Platform = RuntimePlatform.Android;
        GestureRecognition gesture = Component<GestureRecognition>();
        // Two touches beginning 100 px apart set isEnter. Moving the second one to 110 gives
        // isScale with deltaDistance 110 - 100 = 10, to three decimal places.
        Host.SetTouches(new Touch { position = new Vector2(0, 0), phase = TouchPhase.Began }, new Touch { position = new Vector2(100, 0), phase = TouchPhase.Began });
        game.Frames(1);
        Assert.True(gesture.isEnter);
        Host.SetTouches(new Touch { position = new Vector2(0, 0), phase = TouchPhase.Moved }, new Touch { position = new Vector2(110, 0), phase = TouchPhase.Moved });
        game.Frames(1);
        Assert.True(gesture.isScale);
        Assert.Equal(10, gesture.deltaDistance, 3);
        // Both fingers pause: still pinching, no movement.
        Host.SetTouches(new Touch { position = new Vector2(0, 0), phase = TouchPhase.Stationary }, new Touch { position = new Vector2(110, 0), phase = TouchPhase.Stationary });
        game.Frames(1);
        Assert.True(gesture.isScale && gesture.isEnter);
        // The first finger lifts; the second, now index 0, drags 3 px and holds still.
        Host.SetTouches(new Touch { position = new Vector2(0, 0), phase = TouchPhase.Ended }, new Touch { position = new Vector2(110, 0), phase = TouchPhase.Stationary });
        game.Frames(1);
        Assert.False(gesture.isScale);
        // The remaining touch moves from 110 to 113, so deltaMove is (3, 0). A Stationary phase
        // then resets it to zero.
        Host.SetTouches(new Touch { position = new Vector2(113, 0), phase = TouchPhase.Moved });
        game.Frames(1);
        Assert.Equal(new Vector2(3, 0), gesture.deltaMove);
        Host.SetTouches(new Touch { position = new Vector2(113, 0), phase = TouchPhase.Stationary });
        game.Frames(1);
        Assert.Equal(Vector2.zero, gesture.deltaMove);
        // A single touch that begins and ends at the same point on consecutive frames counts as a
        // hit.
        Host.SetTouches(new Touch { position = new Vector2(5, 5), phase = TouchPhase.Began });
        game.Frames(1);
        Host.SetTouches(new Touch { position = new Vector2(5, 5), phase = TouchPhase.Ended });
        game.Frames(1);
        Assert.True(gesture.isHit);
    }
}
