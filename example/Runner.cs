// Runs one typed command and returns what the screen then shows; the program and the tests both use it.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public class Runner
    {
        /// <summary>
        /// Resets the engine and ad hosts, then seeds Random with --seed when given and otherwise
        /// with the tick count, so only a seeded run repeats. Next it registers the scene builders,
        /// loads the named scene and steps once, so the first Screen() already shows the scene
        /// after one frame.
        /// </summary>
        public Runner(string scene, int? seed, string dataPath)
        {
            EngineHost.Reset(dataPath);
            AdinCube.Host.Reset();
            UnityEngine.Random.InitState(seed ?? Environment.TickCount);
            Scenes.Register();
            EngineHost.LoadScene(scene);
            EngineHost.Step();
        }

        public bool HasQuit => EngineHost.QuitRequested;

        /// <summary>Runs a command (see README) and returns the screen after it; a comment returns nothing.</summary>
        public string Run(string command)
        {
            // With a count of 2, only the first space splits: "wait 1.5" gives ["wait", "1.5"],
            // and a longer argument such as a caption with spaces stays whole in the second part,
            // which is trimmed below.
            var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank line or a '#' line returns nothing, without an echo and without advancing a
            // frame.
            if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            var output = new StringBuilder("> " + command.Trim() + "\n");
            switch (parts[0])
            {
                case "wait":
                    // Converts the seconds to a frame count and advances that many frames.
                    EngineHost.Step(Frames(argument));
                    break;
                case "hold":
                    // The press, the held frames, the release and one extra step let the scripts
                    // see the release in a frame of its own.
                    EngineHost.MouseDown(0);
                    EngineHost.Step(Frames(argument));
                    EngineHost.MouseUp(0);
                    EngineHost.Step();
                    break;
                case "key":
                    // The key name is matched case-insensitively, so "space" works; an unknown
                    // name throws.
                    var key = Enum.Parse<KeyCode>(argument, true);
                    EngineHost.KeyDown(key);
                    EngineHost.Step();
                    EngineHost.KeyUp(key);
                    EngineHost.Step();
                    break;
                case "click":
                    // A failed click is still followed by one step, so the screen below reflects
                    // one more frame either way.
                    if (!Click(argument)) output.Append("no active button " + argument + "\n");
                    EngineHost.Step();
                    break;
                case "online":
                case "offline":
                    EngineHost.SetOnline(parts[0] == "online");
                    EngineHost.Step();
                    break;
                case "skip-ad":
                    // Only marks the next video to be skipped; no frame passes and the screen is
                    // still appended.
                    AdinCube.Host.SkipNextVideo();
                    break;
                case "find":
                    // An empty argument matches every active object, because StartsWith("") is
                    // true. This command returns at once, without stepping and without the screen.
                    foreach (var go in EngineHost.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(argument)))
                        output.Append(go.name + " " + go.transform.position + "\n");
                    return output.ToString();
                default:
                    // An unknown command returns with just the echo and the message, and advances
                    // no frame.
                    output.Append("unknown command " + parts[0] + "\n");
                    return output.ToString();
            }
            return output.Append(Screen()).ToString();
        }

        static int Frames(string seconds) =>
            (int)System.Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) * EngineHost.FramesPerSecond);

        static bool Click(string name)
        {
            // Only active objects with an exact name and a Button component count. The first such
            // button wins, and objects of that name without a Button are skipped.
            var button = EngineHost.Objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button != null) return EngineHost.Click(button);
            // Falls back to an IMGUI button with that exact caption; false when neither kind
            // exists.
            if (!EngineHost.GuiButtons.Any(b => b.caption == name)) return false;
            EngineHost.ClickGui(name);
            EngineHost.Step(); // answered in this frame's OnGUI; a scene it loads shows after one more frame
            return true;
        }

        /// <summary>Every active Text and TextMesh, the active buttons, the IMGUI captions and the log.</summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            var active = EngineHost.Objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var go in active)
            {
                // A Text is preferred over a TextMesh on the same object; objects with neither are
                // left out.
                var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
                if (text != null) screen.Append(go.name + ": " + text + "\n");
            }
            var buttons = active.Select(o => o.GetComponent<Button>()).Where(b => b != null)
                .Select(b => b.name + (b.interactable ? "" : " (off)")).ToList();
            if (buttons.Count > 0) screen.Append("buttons: " + string.Join(", ", buttons) + "\n");
            foreach (var label in EngineHost.GuiLabels) screen.Append("gui: " + label + "\n");
            foreach (var (caption, enabled, y) in EngineHost.GuiButtons)
                screen.Append("gui button: " + caption + (enabled ? "" : " (off)") + " at y " + y.ToString(CultureInfo.InvariantCulture) + "\n");
            foreach (var line in EngineHost.TakeLog()) screen.Append(line + "\n");
            // The trailing blank line separates consecutive screens in the output.
            return screen.Append('\n').ToString();
        }
    }
}
