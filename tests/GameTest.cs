using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts an empty scene with empty PlayerPrefs (plus any saved values it gives), builds
/// the start program's scene and drives it with the start program's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "jumpgame-test-" + Guid.NewGuid() + ".txt");
    protected readonly StringWriter output = new StringWriter();
    protected Commands game;

    protected void Start(params (string key, int value)[] saved)
    {
        Host.Reset(prefs);
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        GameScene.Build();
        game = new Commands(output);
        game.Frames(1);
    }

    // A first launch that owns Ember (ID 0), the character in use.
    protected void StartOwningEmber() { Start(("GameCharacterNum", 1), ("CharacterID0", 1)); }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) game.Run(line);
    }

    protected static string Text(string path) { return Commands.Screen().TryGetValue(path + " text", out string text) ? text : null; }

    protected static GameObject Find(string name) { return Commands.Find(name, false).First(); }

    protected static T Component<T>() where T : UnityEngine.Component { return Commands.Component<T>(); }

    // Starts the round and turns the next release into the ready one.
    protected void StartRound() { Run("click StartButton", "press", "release"); }

    // Holds just long enough to fly the given distance (8 units a second of charge) and lands.
    protected void JumpDistance(float distance)
    {
        float seconds = (float)Math.Round(distance / 8 * 60) / 60;
        Run("hold " + seconds.ToString("R", CultureInfo.InvariantCulture));
    }

    protected void JumpToNextBox()
    {
        // The jump runs along the axis from the current block to the next; the other axis is snapped.
        Vector3 from = Jump.Instance.Character.transform.position, to = Jump.Instance.NextBox.transform.position;
        JumpDistance(to.x != Jump.Instance.CurrentBox.transform.position.x ? to.x - from.x : to.z - from.z);
    }

    public void Dispose() { File.Delete(prefs); }
}
