// The start's input: what a player clicks, picks, presses and waits, one line each, sent to the handlers that the
// scenes' controls are wired to, as Unity's event system would.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Ui
    {
        static readonly Dictionary<string, List<Component>> bindings = new Dictionary<string, List<Component>>();

        // A scene's control wired to a handler: "Type.Method", or "Type.Method value" for a control that passes a fixed value.
        public static void Bind(string handler, Component control)
        {
            if (!bindings.TryGetValue(handler, out List<Component> list))
            {
                bindings[handler] = list = new List<Component>();
            }
            list.Add(control);
        }

        // One line of input: "wait SECONDS", "key NAME", "axis NAME VALUE", "mouse X Y", "type FIELD TEXT" or "Type.Method [value]".
        public static bool Run(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "wait":
                    StandIn.Play(Number(arg));
                    return true;
                case "key":
                    StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    StandIn.Frame();
                    return true;
                case "axis":
                    // the name may hold a space ("Mouse Y"): the value is the last word
                    int space = arg.LastIndexOf(' ');
                    StandIn.SetAxis(arg.Substring(0, space), Number(arg.Substring(space + 1)));
                    StandIn.Frame();
                    return true;
                case "mouse":
                    // "mouse X Y": the pointer moved to that screen position
                    string[] at = arg.Split(' ');
                    StandIn.SetMousePosition(new Vector3(Number(at[0]), Number(at[1]), 0f));
                    StandIn.Frame();
                    return true;
                case "type":
                    // "type FIELD TEXT": the text typed into an input field, shown in its child "Text"
                    string[] typed = (arg ?? string.Empty).Split(new[] { ' ' }, 2);
                    GameObject field = Named(typed[0]);
                    Transform shown = field != null && field.activeInHierarchy ? field.transform.Find("Text") : null;
                    if (shown == null)
                    {
                        return false;
                    }
                    shown.GetComponent<Text>().text = typed.Length > 1 ? typed[1] : string.Empty;
                    StandIn.Frame();
                    return true;
            }
            bool done = Click(parts[0], arg);
            StandIn.Frame();
            return done;
        }

        static bool Click(string handler, string arg)
        {
            Component control = Bound(handler + " " + arg) ?? Bound(handler);
            if (control != null && (!control.gameObject.activeInHierarchy || !((Selectable)control).interactable))
            {
                return false;
            }
            if (control is Button button)
            {
                button.onClick.Invoke();
                return true;
            }
            if (control is Toggle toggle)
            {
                toggle.isOn = Bound(handler + " " + arg) != null || arg == null ? !toggle.isOn : Flag(arg);
                return true;
            }
            if (control is Dropdown dropdown && arg != null)
            {
                dropdown.value = int.Parse(arg, CultureInfo.InvariantCulture);
                return true;
            }
            if (control is Slider slider && arg != null)
            {
                slider.value = Number(arg);
                return true;
            }
            // no control of the scene sends this: a player cannot
            return false;
        }

        static Component Bound(string handler)
        {
            if (!bindings.TryGetValue(handler, out List<Component> list))
            {
                return null;
            }
            list.RemoveAll(c => c == null);
            // of several controls wired to one handler, the one a player can click (shown and interactable)
            Component usable = list.FindLast(c => c.gameObject.activeInHierarchy && (!(c is Selectable s) || s.interactable));
            return usable ?? (list.Count > 0 ? list[list.Count - 1] : null);
        }

        // An object of the scene by name, active or not (the input field a line types into).
        static GameObject Named(string name)
        {
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                Transform found = root.name == name ? root.transform : Find(root.transform, name);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        static Transform Find(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                Transform found = child.name == name ? child : Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static bool Flag(string text)
        {
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "on", StringComparison.OrdinalIgnoreCase);
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
