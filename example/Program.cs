// Does Unity's part for the scripts: builds the scene in code, with the values a scene would set in
// the inspector, runs the frames, and turns typed lines into touches, UI calls and keys.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each simulated frame advances Time.time by 0.02 s, and "wait" turns seconds into frames with
    /// it, e.g. wait 1 runs 50 frames.
    /// </summary>
    public const float FrameLength = 0.02f;
    /// <summary>
    /// Inspect writes these into every public Color field whose name begins with Up or Down.
    /// </summary>
    private static readonly Color Up = new Color(0.3f, 0.3f, 0.3f);
    private static readonly Color Down = new Color(1f, 0.6f, 0f);

    public static void Main()
    {
        BuildScene();
        // One frame runs before any input is read, so every Start has run before the first
        // command.
        Engine.Frame(FrameLength);
        string line;
        // Reading stops at the end of input or as soon as a script has called Application.Quit.
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void BuildScene()
    {
        Engine.NewScene();
        var master = new GameObject("PlaybackSource").AddComponent<AudioSource>();
        // The looping 4-second master clip; the tests expect Counter.period to be 4 once a loop
        // pad starts.
        master.clip = new AudioClip { length = 4f };
        master.loop = true;
        var pads = new GameObject("Pads").transform;
        // Kick is the one one-shot pad: it does not loop, is in group 0 and lasts half a second.
        var kick = AddPad("Kick", pads, false, 0, 0.5f);
        // Drums and Beat share group 1 and Synth has group 0, which the group tests rely on.
        AddPad("Drums", pads, true, 1, 4f);
        AddPad("Beat", pads, true, 1, 4f);
        AddPad("Synth", pads, true, 0, 4f);
        var title = AddChild("Title", pads).AddComponent<Text>();
        foreach (var name in new[] { "fx_delay", "fx_1_2_delay", "fx_1_4_delay", "fx_1_8_delay", "fx_1_16_delay", "fx_1_24_delay", "fx_1_32_delay" })
        {
            AddButton<Effect>(name);
        }
        // Echo and Flange share this one mixer.
        var mixer = new AudioMixer { name = "Mixer" };
        var echo = AddButton<Echo>("Echo");
        echo.masterMixer = mixer;
        AddButton<Flange>("Flange").masterMixer = mixer;
        new GameObject("AdsPanel").AddComponent<GoogleMobileAdsDemoScript>();
        var list = new GameObject("List");
        list.AddComponent<Animator>();
        list.AddComponent<SlidingList>();
        var counter = new GameObject("Counter");
        var counterText = counter.AddComponent<Text>();
        counter.AddComponent<Counter>();
        var labels = new GameObject("Labels").AddComponent<TextEnable>();
        labels.text = new[] { title, counterText };
        // These arrays reuse existing components, so toggling them hides or shows the Title, the
        // Counter, and the Kick and Echo images.
        labels.img = new[] { kick.GetComponent<Image>(), echo.GetComponent<Image>() };
    }

    private static GameObject AddChild(string name, Transform parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    private static Pad AddPad(string name, Transform parent, bool loop, int group, float length)
    {
        var pad = AddChild(name, parent);
        pad.AddComponent<AudioSource>().clip = new AudioClip { length = length };
        pad.AddComponent<Image>();
        // Inspect runs before Loop and GruoupNo are set; it fills only the Up and Down fields.
        var script = Inspect(pad.AddComponent<Pad>());
        script.Loop = loop;
        script.GruoupNo = group;
        return script;
    }

    private static T AddButton<T>(string name) where T : Component, new()
    {
        var button = new GameObject(name);
        button.AddComponent<Image>();
        return Inspect(button.AddComponent<T>());
    }

    /// <summary>Sets the Up and Down colours and sprites that the script has fields for.</summary>
    private static T Inspect<T>(T script) where T : Component
    {
        // GetFields without flags returns only public fields, so non-public Up or Down fields are
        // left unset.
        foreach (var field in typeof(T).GetFields())
        {
            var side = field.Name.StartsWith("Up") ? "up" : field.Name.StartsWith("Down") ? "down" : null;
            if (side == null) continue;
            // A Color field gets the fixed colour; any other such field gets a new Sprite named
            // after the object and the side, e.g. "Kick up".
            field.SetValue(script, field.FieldType == typeof(Color) ? (side == "up" ? Up : Down) : new Sprite { name = script.name + " " + side });
        }
        return script;
    }

    /// <summary>Runs one typed line: tap, press, release, call, wait or key.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless and a blank line does
        // nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // This lookup runs for every command, so for wait and key it searches for an object named
        // after the number or key.
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            case "wait":
                for (int frames = (int)Math.Round(Number(words[1]) / FrameLength); frames > 0; frames--) Engine.Frame(FrameLength);
                break;
            case "key":
                // The key is held for this one frame only, because Engine clears held keys at the
                // end of each frame.
                Engine.Frame(FrameLength, words[1]);
                break;
            // This guarded case comes before the plain tap, press, release and call cases, so a
            // missing object is reported instead of dereferenced.
            case "tap" or "press" or "release" or "call" when target == null:
                Console.WriteLine($"no object named {(words.Length > 1 ? words[1] : "")}");
                break;
            case "tap":
                // Every component on the object that handles the event is called, each with a new
                // empty PointerEventData.
                foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
                break;
            case "press":
                foreach (var handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
                break;
            case "release":
                foreach (var handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
                break;
            case "call":
                Call(target, words.Skip(2).ToArray());
                break;
            default:
                Console.WriteLine($"unknown command {words[0]}");
                break;
        }
    }

    // A UI button's or slider's event: a public method of one of the object's scripts.
    private static void Call(GameObject target, string[] words)
    {
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            // The method is found by name alone, and every argument is parsed as a float, e.g.
            // "call Kick setVolume 0.5" calls setVolume(0.5f).
            var method = words.Length == 0 ? null : script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
            if (method == null) continue;
            var result = method.Invoke(script, words.Skip(1).Select(word => (object)Number(word)).ToArray());
            // Void methods return null and print nothing; a value is printed to two decimals, e.g.
            // "playbackTime = 3.00".
            if (result != null) Engine.Say(target.name, FormattableString.Invariant($"{words[0]} = {result:0.00}"));
            // Only the first script with a matching method is called.
            return;
        }
        Console.WriteLine($"no method {words.FirstOrDefault()} on {target.name}");
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on every locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
