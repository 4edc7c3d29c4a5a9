// The device's side of a run: frames, taps, the back key, and what is on the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DalnoRa.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Carries out the typed commands, one a line: wait &lt;seconds&gt;, click &lt;path&gt;, tap &lt;x&gt; &lt;y&gt;,
    /// key escape, screen, quit.
    /// </summary>
    public class Host
    {
        private readonly TextWriter output;

        public Host(TextWriter output)
        {
            this.output = output;
        }

        public void Open(string scene)
        {
            Engine.LoadScene(scene);
            Engine.Step();
        }

        /// <summary>Returns false once the program should end (quit, or the game quit itself).</summary>
        public bool Execute(string line)
        {
            // Splits on single spaces with empty entries dropped, so "  tap 10  20 " gives ["tap",
            // "10", "20"]; a blank line or one starting with # returns true and is neither echoed
            // nor run.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            // The command is echoed before it runs, so every report line that follows can be
            // traced to the command that produced it.
            output.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse the same on any machine locale; a
                    // missing or non-numeric argument throws out of Execute.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // The remaining words are joined back so a path containing spaces survives the
                    // split, though runs of spaces collapse to one.
                    Click(string.Join(" ", words.Skip(1)));
                    break;
                case "tap":
                    Engine.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    Engine.Step();
                    break;
                case "key":
                    // Parsing ignores case, so "key escape" matches KeyCode.Escape.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Engine.Step();
                    break;
                case "screen":
                    Screen();
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            // Every command except quit ends here, returning false once the game has asked to
            // quit.
            return !Engine.QuitRequested;
        }

        /// <summary>Presses the newest active button or toggle whose path ends so, as a touch on it would.</summary>
        private void Click(string path)
        {
            // A path matches whole or as a trailing segment: "Btn" matches "Canvas/Panel/Btn" but
            // not "Canvas/MyBtn"; among the enabled, reachable buttons and toggles, the last one
            // in AllObjects order is chosen.
            Selectable target = Engine.AllObjects()
                .Where(go => go.activeInHierarchy && (Engine.PathOf(go.transform) == path || Engine.PathOf(go.transform).EndsWith("/" + path)))
                .SelectMany(go => go.GetComponents<Selectable>())
                .LastOrDefault(s => (s is Button || s is Toggle) && s.enabled && Reachable(s));
            if (target == null)
            {
                output.WriteLine("no active button " + path);
                return;
            }
            output.WriteLine("click " + Engine.PathOf(target.transform));
            Button button = target as Button;
            if (button != null)
            {
                button.onClick.Invoke();
                return;
            }
            Toggle toggle = (Toggle)target;
            // Since && binds tighter than ||, a toggle in a group that disallows switch-off is
            // always set on; any other toggle is flipped, so an on toggle without a group becomes
            // off.
            toggle.isOn = toggle.group != null && !toggle.group.allowSwitchOff || !toggle.isOn;
        }

        /// <summary>A touch reaches a control that is interactable and not under a hidden or blocking CanvasGroup.</summary>
        private static bool Reachable(Selectable s)
        {
            // The walk goes from the control up to the root, and any CanvasGroup on the way with
            // interactable or blocksRaycasts off stops the touch.
            for (Transform t = s.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && (!group.interactable || !group.blocksRaycasts))
                {
                    return false;
                }
            }
            return s.interactable;
        }

        private void Screen()
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            // One popups line is written for each BaseScene found, listing its open popups oldest
            // first and skipping destroyed ones.
            foreach (BaseScene scene in Engine.AllObjects().Select(go => go.GetComponent<BaseScene>()).Where(s => s != null))
            {
                output.WriteLine("popups: " + string.Join(", ", scene.currentPopups.Where(p => p != null).Select(p => p.name)));
            }
            foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled)
                {
                    // Newlines are escaped so each text occupies exactly one output line.
                    output.WriteLine("text " + Engine.PathOf(go.transform) + ": " + text.text.Replace("\n", "\\n"));
                }
                SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
                // Sprites are reported only while a main camera exists; the position is the
                // object's screen point, rounded to whole pixels.
                if (sprite != null && sprite.enabled && sprite.sprite != null && Camera.main != null)
                {
                    Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                    output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1} at {2:0} {3:0}",
                        Engine.PathOf(go.transform), sprite.sprite.name, p.x, p.y));
                }
            }
        }
    }
}
