using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The host's part: starts at scene logo, reads one command a line from stdin and prints the
    /// screen after each (tap NAME, key escape, wait S, net off|on, quit).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Trimmed so the appended "/Data" never yields a doubled separator.
            Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
            Directory.CreateDirectory(Application.dataPath + "/Data");
            Scenes.RegisterAll();
            SceneManager.LoadScene("logo");
            Host.Frame();
            Console.Write(Screen());
            string line;
            // Ends on end of input as well as when the game asks to quit.
            while (!Application.IsQuitting && (line = Console.ReadLine()) != null)
            {
                // Split into at most two words, so a name holding spaces stays whole: "tap button
                // tutorial" gives "tap" and "button tutorial".
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string arg = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "tap":
                        if (!Tap(arg)) Console.WriteLine("no object " + arg);
                        Host.Frame();
                        break;
                    case "key":
                        // An unknown key and any unknown command use continue, so they print no
                        // screen and advance no frame.
                        if (arg != "escape") { Console.WriteLine("unknown key " + arg); continue; }
                        Host.PressKey(KeyCode.Escape);
                        Host.Frame();
                        break;
                    case "wait":
                        // Parsed with the invariant culture, so "0.5" reads the same under any
                        // locale.
                        Host.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "net":
                        // Any word other than "off" turns the network back on.
                        Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("commands: tap NAME, key escape, wait S, net off|on, quit");
                        continue;
                }
                Console.Write(Screen());
            }
        }

        /// <summary>A click on the object's Button, or OnMouseDown where it has none.</summary>
        public static bool Tap(string name)
        {
            GameObject target = GameObject.Find(name);
            if (!target) return false;
            Button button = target.GetComponent<Button>();
            // A Button that is not interactable, or that sits under a blocking group, ignores the
            // tap, yet the object was found, so this still returns true.
            if (button) { if (button.interactable && Clickable(target.transform)) button.onClick.Invoke(); }
            else target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// <summary>The scene, each shown panel with its texts and buttons and, in a level, the character and the counters.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            text.AppendLine("== scene " + SceneManager.GetActiveScene().name + " (t=" + Time.unscaledTime.ToString("0.00") + ")");
            foreach (CanvasGroup group in UnityEngine.Object.FindObjectsOfType<CanvasGroup>())
            {
                if (!Shown(group.transform)) continue;
                // A text or button is listed only under its nearest CanvasGroup, so an inner
                // panel's lines are not repeated under the panels around it.
                var texts = group.GetComponentsInChildren<Text>().Where(t => t.text != "" && Owner(t.transform) == group.transform && Shown(t.transform)).Select(t => t.text.Replace("\n", " "));
                var buttons = group.GetComponentsInChildren<Button>().Where(b => b.interactable && Owner(b.transform) == group.transform && Shown(b.transform) && Clickable(b.transform)).Select(b => b.name);
                text.AppendLine("[" + group.name + "] " + string.Join(" | ", texts) + (buttons.Any() ? "  (tap: " + string.Join(", ", buttons) + ")" : ""));
            }
            CharacterFSMManager character = UnityEngine.Object.FindObjectOfType<CharacterFSMManager>();
            // The character line is printed only in scenes with a character that already has a
            // state.
            if (character && character.GetCurrentState() != null)
            {
                Vector3 p = character.transform.position;
                text.AppendLine("granny " + character.GetCurrentState().GetStateType() + " at (" + p.x.ToString("0.00") + ", " + p.y.ToString("0.00") + ")"
                    + " laid " + GameManager.GetTiles() + " cats " + GameManager.GetCats() + " tablets " + GameManager.GetTablets() + (Time.timeScale == 0f ? " paused" : ""));
            }
            return text.ToString();
        }

        /// <summary>
        /// Walks up from t itself; returns null when no CanvasGroup lies above.
        /// </summary>
        static Transform Owner(Transform t)
        {
            while (t && !t.GetComponent<CanvasGroup>()) t = t.parent;
            return t;
        }

        static bool Shown(Transform t) => EveryGroupAbove(t, group => group.alpha > 0f);

        /// <summary>As in Unity, a Button takes no click under a CanvasGroup that is not interactable or does not block raycasts.</summary>
        static bool Clickable(Transform t) => EveryGroupAbove(t, group => group.interactable && group.blocksRaycasts);

        static bool EveryGroupAbove(Transform t, Func<CanvasGroup, bool> holds)
        {
            // Checks t and every ancestor up to the root; with no group on the way, or a null t,
            // the answer is true.
            for (; t; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group && !holds(group)) return false;
            }
            return true;
        }
    }
}
