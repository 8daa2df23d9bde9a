// Stand-in for the Unity engine (no screen here): the host's console. It reads commands (click,
// point, press, key, drag, wait, show, quit) and prints what a screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Clicks the Button on the active object of that name ("NAME#k": the k-th of that name
        /// in hierarchy order, from 0) when interactable, then runs a frame.
        /// </summary>
        public static bool Click(string name) => TryClick(name) == null;

        /// <summary>Drags the drag handlers on FROM (or its children) onto TO, then runs a frame.</summary>
        public static bool Drag(string from, string to) => TryDrag(from, to) == null;

        /// <summary>
        /// One line each, hierarchy order: `[Name] text: "..."`, `[Name] button (interactable|disabled)`,
        /// `[Name] image: sprite`, `[Name] Tag at (x, z)` for colliders (not for hidden objects:
        /// renderers, but none enabled on an active object).
        /// </summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in Hierarchy())
                foreach (Component c in go.components)
                {
                    if (c is TMP_Text text && text.enabled)
                        sb.AppendLine($"[{go.name}] text: \"{text.text?.Replace("\n", "\\n")}\"");
                    else if (c is Button button && button.enabled)
                        sb.AppendLine($"[{go.name}] button ({(button.interactable ? "interactable" : "disabled")})");
                    else if (c is Image image && image.enabled && image.sprite != null)
                        sb.AppendLine($"[{go.name}] image: {image.sprite.name}");
                    else if (c is Collider collider && collider.enabled && !Hidden(go))
                    {
                        collider.GetBox(out Vector3 min, out Vector3 max);
                        Vector3 centre = (min + max) / 2;
                        sb.AppendLine($"[{go.name}] {go.tag} at ({Mathf.RoundToInt(centre.x)}, {Mathf.RoundToInt(centre.z)})");
                    }
                }
            return sb.ToString();
        }

        /// <summary>Has renderers (inactive ones too) and none of them shows.</summary>
        private static bool Hidden(GameObject go)
        {
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
            return renderers.Length > 0 && Array.TrueForAll(renderers, r => !r.enabled || !r.gameObject.activeInHierarchy);
        }

        /// <summary>Runs one console command; false when the run should end (quit).</summary>
        public static bool Execute(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string error = null;
            switch (command)
            {
                case "":
                    break;
                case "click":
                    error = TryClick(rest);
                    break;
                case "point":
                case "press":
                    if (args.Length != 2 || !int.TryParse(args[0], out int x) || !int.TryParse(args[1], out int z))
                        error = $"usage: {command} X Z";
                    else if (command == "point")
                    {
                        Point(x, z);
                        Frame();
                    }
                    else
                        Press(x, z);
                    break;
                case "key":
                    if (Enum.TryParse(rest, true, out KeyCode key) && !int.TryParse(rest, out _))
                        Key(key);
                    else
                        error = $"unknown key '{rest}'";
                    break;
                case "drag":
                    error = SplitNames(rest, out string from, out string to) ? TryDrag(from, to) : "usage: drag FROM TO";
                    break;
                case "wait":
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                        Wait(seconds);
                    else
                        error = "usage: wait SECONDS";
                    break;
                case "show":
                    Out.Write(Show());
                    break;
                case "quit":
                    return false;
                default:
                    error = $"unknown command '{command}'";
                    break;
            }
            if (error != null)
                Out.WriteLine(error);
            return !QuitRequested;
        }

        /// <summary>Echoes each line ("> line") and runs it, until quit or the end of the input.</summary>
        public static void RunConsole(TextReader input, TextWriter output)
        {
            TextWriter before = Output;
            Output = output;
            try
            {
                // At a terminal the game goes on running frames in real time while it waits for a
                // line (a host keeps answering LAN discovery); piped input runs only its commands.
                bool live = input == Console.In && !Console.IsInputRedirected;
                string line;
                while (!QuitRequested && (line = live ? ReadLineLive(input) : input.ReadLine()) != null)
                {
                    output.WriteLine("> " + line);
                    if (!Execute(line))
                        break;
                }
            }
            finally
            {
                Output = before;
            }
        }

        private static string ReadLineLive(TextReader input)
        {
            System.Threading.Tasks.Task<string> pending = System.Threading.Tasks.Task.Run(input.ReadLine);
            while (!pending.Wait((int)(FrameDelta * 1000)))
                Frame();
            return pending.Result;
        }

        private static string TryClick(string name)
        {
            GameObject go = FindActive(name, o => o.GetComponent<Button>() is Button b && b.enabled);
            if (go == null)
                return $"no active button '{name}'";
            Button button = go.GetComponent<Button>();
            if (!button.interactable)
                return $"button '{name}' is not interactable";
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            Frame();
            return null;
        }

        private static string TryDrag(string fromName, string toName)
        {
            GameObject from = FindActive(fromName, o => true);
            if (from == null)
                return $"no active object '{fromName}'";
            GameObject to = FindActive(toName, o => true);
            if (to == null)
                return $"no active object '{toName}'";
            var begin = from.GetComponentInChildren<IBeginDragHandler>();
            var drag = from.GetComponentInChildren<IDragHandler>();
            var end = from.GetComponentInChildren<IEndDragHandler>();
            if (begin == null && drag == null && end == null)
                return $"nothing to drag on '{fromName}'";
            var data = new PointerEventData { position = to.transform.position, pointerEnter = to };
            try
            {
                begin?.OnBeginDrag(data);
                drag?.OnDrag(data);
                end?.OnEndDrag(data);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            Frame();
            return null;
        }

        /// <summary>"NAME" or "NAME#k" among the active objects that pass the filter.</summary>
        private static GameObject FindActive(string spec, Func<GameObject, bool> filter)
        {
            string name = spec.Trim();
            int index = 0;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int k))
            {
                index = k;
                name = name.Substring(0, hash);
            }
            List<GameObject> matches = Hierarchy().FindAll(o => o.name == name && filter(o));
            return index >= 0 && index < matches.Count ? matches[index] : null;
        }

        /// <summary>"A -> B" (names with spaces) or "A B".</summary>
        private static bool SplitNames(string text, out string first, out string second)
        {
            string[] names = text.Contains(" -> ") ? text.Split(" -> ") : text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            first = second = null;
            if (names.Length != 2)
                return false;
            first = names[0].Trim();
            second = names[1].Trim();
            return first.Length > 0 && second.Length > 0;
        }
    }
}
