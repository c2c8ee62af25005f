/*
 * Drives the built scene from text commands read on standard input, one command per line. Main
 * resets Host, builds the scene, runs one frame and prints a first report, then feeds each line to
 * Run until input ends, a line is quit, or the game asks to quit. Run turns a command into mouse
 * state, clicks, pointer events, reflected calls or frames, and prints any exception message.
 * Report then prints new log lines and the screen entries that changed against the snapshot kept
 * in shown. Call and Inspect use reflection to reach methods and fields by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs the scene in frames of 1/60 s and turns typed commands into input, clicks
/// and calls. After each command it prints what was logged and what changed on screen.
/// </summary>
public class Commands
{
    /// <summary>
    /// One frame of simulated time; every wait is counted in these steps.
    /// </summary>
    public const float Frame = 1f / 60;
    readonly TextWriter output;
    /// <summary>
    /// The last Screen snapshot Report compared against; Report replaces it each time.
    /// </summary>
    Dictionary<string, string> shown = new Dictionary<string, string>();
    /// <summary>
    /// How many Host.Log lines were already printed.
    /// </summary>
    int logged;

    public Commands(TextWriter output) { this.output = output; }

    public static void Main()
    {
        // Host is reset with a PlayerPrefs file path under persistentDataPath before any object
        // exists.
        Host.Reset(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        GameScene.Build();
        Commands commands = new Commands(Console.Out);
        // One frame runs before the first report, so the first printout shows the scene after that
        // frame.
        commands.Frames(1);
        commands.Report();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") commands.Run(line);
    }

    /// <summary>Runs frames until the count is done or the game asked to quit.</summary>
    public void Frames(int count)
    {
        // Stops early when the game requests quit, so fewer frames than asked may run.
        for (int i = 0; i < count && !Host.QuitRequested; i++) Host.Step(Frame);
    }

    /// <summary>
    /// Converts seconds to a whole frame count with invariant parsing; 0.5 gives 0.5 / (1/60) = 30
    /// frames, and 0.01 gives 0.6, which rounds to 1.
    /// </summary>
    static int Seconds(string s) { return (int)Math.Round(float.Parse(s, CultureInfo.InvariantCulture) / Frame); }

    public void Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line is neither echoed nor reported.
        if (w.Length == 0) return;
        output.WriteLine("> " + line.Trim());
        try
        {
            switch (w[0])
            {
                // A missing argument throws IndexOutOfRangeException, which the catch below prints
                // before the report.
                case "wait": Frames(Seconds(w[1])); break;
                // The hold command presses, waits the given seconds, releases, then lets 30 frames
                // pass so the jump can play out.
                case "hold":
                    Host.SetMouseButton(true);
                    Frames(Seconds(w[1]));
                    Host.SetMouseButton(false);
                    Frames(Seconds("0.5"));
                    break;
                case "press": Host.SetMouseButton(true); Frames(1); break;
                case "release": Host.SetMouseButton(false); Frames(1); break;
                case "mouse":
                    Host.SetMousePosition(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                    Frames(1);
                    break;
                case "click":
                    // Takes the first active match of NAME or NAME#n that has a Selectable; on
                    // failure it prints a line but still runs a frame.
                    Selectable control = Find(w[1], true).Select(g => g.GetComponent<Selectable>()).FirstOrDefault(s => s != null);
                    if (control == null || !Host.Click(control)) output.WriteLine("  no active, interactable control " + w[1]);
                    Frames(1);
                    break;
                case "pointer":
                    // Only the first active match is used; down sends PointerDown and any other
                    // word sends PointerEnter.
                    foreach (GameObject go in Find(w[1], true).Take(1))
                    {
                        if (w[2] == "down") Host.PointerDown(go); else Host.PointerEnter(go);
                    }
                    Frames(1);
                    break;
                // Everything after the method name is joined by spaces into one string argument.
                case "call": Call(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); Frames(1); break;
                case "fight":
                    // The opponent is a copy made by the game's own serializer, so the duel leaves
                    // the sheet's character as it was.
                    GameData data = GameData.Instance;
                    Character opponent = data.ParseCharacterSerializeData(data.CreateCharacterSerializeData(data.GameCharacterList[int.Parse(w[2])]));
                    // The first number indexes the bag list and the second indexes the sheet's
                    // characters.
                    Component<FightMiniGame>().Show(data.KnapsackList[int.Parse(w[1])], opponent);
                    Frames(1);
                    break;
                case "screen":
                    // The screen and inspect commands return without Report, so shown keeps the
                    // older snapshot for the next comparison.
                    foreach (KeyValuePair<string, string> entry in Screen()) output.WriteLine("  " + entry.Key + ": " + entry.Value);
                    return;
                case "inspect": Inspect(string.Join(" ", w.Skip(1))); return;
                default: output.WriteLine("  unknown command " + w[0]); return;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps the called method's exceptions in TargetInvocationException, so its
            // inner message is printed instead.
            output.WriteLine("  " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
        // Reached after an error too, so a failed command still prints what changed.
        Report();
    }

    /// <summary>Prints the new log lines and every screen entry that changed since the last report.</summary>
    public void Report()
    {
        foreach (string entry in Host.Log.Skip(logged)) output.WriteLine("  log: " + entry);
        logged = Host.Log.Count;
        Dictionary<string, string> now = Screen();
        foreach (KeyValuePair<string, string> entry in now)
        {
            string before;
            // An entry prints when its key is new or its value differs.
            if (!shown.TryGetValue(entry.Key, out before) || before != entry.Value) output.WriteLine("  " + entry.Key + ": " + entry.Value);
        }
        // Keys missing from the new snapshot print as gone.
        foreach (string key in shown.Keys.Where(k => !now.ContainsKey(k))) output.WriteLine("  " + key + ": (gone)");
        shown = now;
    }

    /// <summary>Active texts, toggles, locked buttons and playing sounds by path, and the coins and balls.</summary>
    public static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach (GameObject go in Host.SceneObjects.Where(g => g.activeInHierarchy))
        {
            string path = Path(go);
            // A path already used by an earlier object gets the first free suffix; the third
            // object at Canvas/X is tried as Canvas/X, then Canvas/X#2, and becomes Canvas/X#3.
            // Only paths that produced an entry count as used.
            for (int n = 2; screen.Keys.Any(k => k.StartsWith(path + " ")); n++) path = Path(go) + "#" + n;
            Text text = go.GetComponent<Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            Toggle toggle = go.GetComponent<Toggle>();
            Button button = go.GetComponent<Button>();
            AudioSource audio = go.GetComponent<AudioSource>();
            if (text != null && text.text != "") screen[path + " text"] = text.text;
            // A TextMesh text replaces a Text entry on the same object.
            if (mesh != null && mesh.text != "") screen[path + " text"] = mesh.text;
            if (toggle != null) screen[path + " toggle"] = toggle.isOn ? "on" : "off";
            // Only locked buttons are listed.
            if (button != null && !button.interactable) screen[path + " button"] = "locked";
            if (audio != null && audio.isPlaying) screen[path + " sound"] = audio.clip.name;
        }
        // The coin and ball counts are always present, even when no label shows them.
        screen["coins"] = GameData.CoinNum.ToString();
        screen["balls"] = GameData.BallNum.ToString();
        return screen;
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        // Walks up to the root, prefixing each parent's name and a slash.
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>Scene objects named NAME, or the n-th of them for NAME#n (from 1).</summary>
    public static IEnumerable<GameObject> Find(string name, bool activeOnly)
    {
        string[] parts = name.Split('#');
        IEnumerable<GameObject> found = Host.SceneObjects.Where(g => g.name == parts[0] && (!activeOnly || g.activeInHierarchy));
        // NAME#n skips n - 1 matches and keeps one, so Slot#2 is the second Slot in scene order; a
        // suffix that is not a number throws FormatException.
        return parts.Length > 1 ? found.Skip(int.Parse(parts[1]) - 1).Take(1) : found;
    }

    /// <summary>The scene's component of a type, active or not.</summary>
    public static T Component<T>() where T : Component
    {
        // First throws when no object has the component.
        return Host.SceneObjects.Select(g => g.GetComponent<T>()).First(c => c != null);
    }

    // A public method with no argument or one: static, on TYPE.Instance, or on the scene's component.
    void Call(string target, string argument)
    {
        // The target is split at its last dot, so a type may carry its namespace; a target with no
        // dot makes Substring throw.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = new[] { typeof(GameData).Assembly, typeof(Host).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == typeName || t.FullName == typeName);
        // The method is chosen by name and parameter count only, taking the first public match
        // with zero or one parameter.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .First(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
        object instance = null;
        if (!method.IsStatic)
        {
            PropertyInfo property = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            FieldInfo field = type.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            // The instance is the static Instance property or field when either is set; otherwise
            // the first scene component of the type, inactive ones included.
            instance = property != null ? property.GetValue(null) : field != null ? field.GetValue(null) : null;
            if (instance == null) instance = Host.SceneObjects.SelectMany(g => Host.Components(g)).First(c => type.IsInstanceOfType(c));
        }
        // The string is converted to the parameter type with invariant culture, for example 3 to
        // the int 3.
        object[] args = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        object result = method.Invoke(instance, args);
        if (method.ReturnType != typeof(void)) output.WriteLine("  returned: " + Show(result));
    }

    void Inspect(string name)
    {
        // Inactive objects are allowed, but an active match is preferred.
        GameObject go = Find(name, false).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (go == null) { output.WriteLine("  no object " + name); return; }
        Transform t = go.transform;
        output.WriteLine("  " + Path(go) + " active=" + go.activeSelf + " inHierarchy=" + go.activeInHierarchy + " tag=" + go.tag);
        output.WriteLine("  position=" + t.position + " local=" + t.localPosition + " scale=" + t.localScale + " euler=" + t.localEulerAngles
            + (t is RectTransform ? " sizeDelta=" + ((RectTransform)t).sizeDelta : ""));
        foreach (Component c in Host.Components(go).Where(c => !(c is Transform)))
        {
            output.WriteLine("  [" + c.GetType().Name + "]");
            // Walks from the component's own type up to Component, printing each level's public
            // fields and non-indexed properties once.
            for (Type type = c.GetType(); type != typeof(Component) && type != typeof(UnityEngine.Object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    output.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0))
                    output.WriteLine("    " + p.Name + " = " + Show(p.GetValue(c)));
            }
        }
    }

    /// <summary>
    /// Renders values for printing: a Material as its main texture, a Unity object by name, and
    /// other enumerables recursively in brackets; CharacterRotate prints as [Model0, Model1,
    /// Model2, Model3].
    /// </summary>
    static string Show(object value)
    {
        if (value == null) return "null";
        if (value is Material) return Show(((Material)value).mainTexture);
        if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
        if (value is string || !(value is IEnumerable)) return value.ToString();
        return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show)) + "]";
    }
}
