// The host's part of the Unity player: registers the scenes, drives frames, plays the commands
// (wait, click, swipe, key, show) and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Ixrito.RightSlice;
using UnityEngine;

namespace Example
{
    public static class Host
    {
        /// <summary>
        /// Frames run after a click, swipe or key command. Wait, show, blank lines and error
        /// replies return before these frames.
        /// </summary>
        public const int FramesAfterCommand = 3;

        public static void Register()
        {
            // Scene names map to their builders; "game" builds Game.Scene.
            Engine.AddScene("splash", Menus.Splash);
            Engine.AddScene("selection_menu", Menus.SelectionMenu);
            Engine.AddScene("loading", Menus.Loading);
            Engine.AddScene("game", Game.Scene);
        }

        public static void Begin(string scene = "splash")
        {
            // Scenes must be registered before the engine starts; the start scene is splash unless
            // given.
            Register();
            Engine.Start(scene);
        }

        static Vector3 OnScreen(GameObject go)
        {
            // The screen position with z dropped to 0, used as the mouse position.
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector3(p.x, p.y, 0);
        }

        // Runs one command line; returns what it prints.
        public static string Run(string line)
        {
            // Everything from '#' on is a comment. The first word is the command and the trimmed
            // rest is its argument, e.g. "click Pause  # go" gives command click and argument
            // Pause.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            line = line.Trim();
            if (line.Length == 0) return "";
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            string output = "";
            switch (command)
            {
                case "wait":
                    // Invariant culture makes "0.5" parse the same way in any locale.
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "wait takes seconds\n";
                    Engine.RunSeconds(seconds);
                    return "";
                case "click":
                    output = Click(argument);
                    break;
                case "swipe":
                    output = Swipe(argument);
                    break;
                case "key":
                    // Enum.TryParse here is case sensitive, so "Space" is accepted and "space" is
                    // rejected.
                    if (!Enum.TryParse(argument, out KeyCode key)) return "unknown key: " + argument + "\n";
                    Input.PressKey(key);
                    break;
                case "show":
                    return Show();
                default:
                    return "unknown command: " + command + "\n";
            }
            Engine.Frames(FramesAfterCommand);
            return output;
        }

        public static string Click(string name)
        {
            // Presses for one frame and releases for one frame at the object's screen position;
            // Run then adds its three frames.
            GameObject go = GameObject.Find(name);
            if (go == null) return "no active object named " + name + "\n";
            Input.mousePosition = OnScreen(go);
            Input.SetMouseButton(true);
            Engine.Frames(1);
            Input.SetMouseButton(false);
            Engine.Frames(1);
            return "";
        }

        public static string Swipe(string name)
        {
            // Unlike Click, the object must be active in the hierarchy and on screen.
            GameObject go = FindInView(name);
            if (go == null) return "no object named " + name + " in view\n";
            Swipe(go);
            return "";
        }

        // Drags the mouse across the object's centre, aiming where it will be as it moves.
        public static void Swipe(GameObject go)
        {
            // Seven samples from t = -1 to 1 move the mouse 60 pixels across and 20 up through the
            // centre. Each sample aims at now + (now - last), one frame's movement ahead. The
            // frame before the loop gives the first sample a movement to measure.
            const int steps = 6;
            Vector3 last = go.transform.position;
            Engine.Frames(1);
            for (int i = 0; i <= steps; i++)
            {
                float t = (float)i / steps * 2 - 1;
                Vector3 now = go.transform.position;
                Input.mousePosition = Camera.main.WorldToScreenPoint(now + (now - last)) + new Vector3(t * 30, t * 10, 0);
                last = now;
                Input.SetMouseButton(true);
                Engine.Frames(1);
            }
            Input.SetMouseButton(false);
            Engine.Frames(1);
        }

        public static GameObject FindInView(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy && InView(go)) return go;
            return null;
        }

        public static bool InView(GameObject go)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            // The point must be in front of the camera (z > 0) and inside the screen rectangle,
            // edges included.
            return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        // The screen as text: the scene, visible texts, numbers, buttons and sliceables in view.
        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            s.Append("== ").Append(Engine.CurrentScene).Append(" ==\n");
            List<string> buttons = new List<string>(), sliceables = new List<string>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                // Text meshes are listed only if non-empty and in view; UI texts only need to be
                // enabled. MeshNumbers and buttons are listed wherever they are, while sliceables
                // need an enabled collider and must be in view. Line breaks in text become " | ".
                if (!go.activeInHierarchy) continue;
                TextMesh text = go.GetComponent<TextMesh>();
                if (text != null && text.text.Length > 0 && InView(go)) s.Append(go.name).Append(": ").Append(text.text.Replace("\n", " | ")).Append('\n');
                UnityEngine.UI.Text ui = go.GetComponent<UnityEngine.UI.Text>();
                if (ui != null && ui.enabled) s.Append(go.name).Append(": ").Append(ui.text).Append('\n');
                MeshNumber number = go.GetComponent<MeshNumber>();
                if (number != null) s.Append(go.name).Append(": ").Append(Digits(go)).Append('\n');
                if (go.GetComponent<PDTouch>() != null) buttons.Add(go.name);
                Collider col = go.GetComponent<Collider>();
                if (go.GetComponent<ISliceable>() != null && col != null && col.enabled && InView(go)) sliceables.Add(go.name);
            }
            if (buttons.Count > 0) s.Append("buttons: ").Append(string.Join(", ", buttons)).Append('\n');
            if (sliceables.Count > 0) s.Append("in view: ").Append(string.Join(", ", sliceables)).Append('\n');
            return s.ToString();
        }

        // The digits a MeshNumber shows: its digit meshes are named after their digits.
        public static string Digits(GameObject number)
        {
            StringBuilder s = new StringBuilder();
            // Concatenates child mesh names in GetComponentsInChildren order, which works because
            // Game names each digit mesh after its digit. Children with no mesh are skipped.
            foreach (MeshFilter digit in number.GetComponentsInChildren<MeshFilter>())
                if (digit.sharedMesh != null) s.Append(digit.sharedMesh.name);
            return s.ToString();
        }
    }
}
