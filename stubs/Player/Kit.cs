// The start's scene kit: builds a scene's objects in code, as Unity would load them from the scene file, with the
// controls wired to their handlers (and bound for Ui.Run). Art is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class Kit
    {
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static GameObject Go(string name, Transform parent, Vector3 position, int layer = 0, string tag = "Untagged")
        {
            GameObject go = Go(name, parent);
            go.transform.position = position;
            go.layer = layer;
            go.tag = tag;
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Go(name, parent, active).AddComponent<T>();
        }

        public static GameObject Prefab(string name)
        {
            return StandIn.MakePrefab(new GameObject(name));
        }

        public static Text Text(string name, Transform parent, string value = "")
        {
            Text text = Add<Text>(name, parent);
            text.text = value;
            return text;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            return Add<Image>(name, parent, active);
        }

        // A button with its label; onClick may be null (a button whose handler the game wires itself, or none).
        public static Button Button(string name, Transform parent, string handler, UnityAction onClick)
        {
            Button button = Add<Button>(name, parent);
            Text("Text", button.transform, name);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            Ui.Bind(handler, button);
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, string handler, UnityAction<bool> onValueChanged, bool isOn = false)
        {
            Toggle toggle = Add<Toggle>(name, parent);
            toggle.isOn = isOn;
            toggle.onValueChanged.AddListener(onValueChanged);
            Ui.Bind(handler, toggle);
            return toggle;
        }

        public static Dropdown Dropdown(string name, Transform parent, string handler, Action<Dropdown> onValueChanged, params string[] options)
        {
            Dropdown dropdown = Add<Dropdown>(name, parent);
            foreach (string option in options)
            {
                dropdown.options.Add(new Dropdown.OptionData(option));
            }
            dropdown.onValueChanged.AddListener(v => onValueChanged(dropdown));
            Ui.Bind(handler, dropdown);
            return dropdown;
        }

        // A value the scene file holds: shown without running the handler (the script's Start sets the same value).
        public static Dropdown SetQuiet(Dropdown dropdown, int value)
        {
            Dropdown.DropdownEvent listeners = dropdown.onValueChanged;
            dropdown.onValueChanged = new Dropdown.DropdownEvent();
            dropdown.value = value;
            dropdown.onValueChanged = listeners;
            return dropdown;
        }

        public static Slider Slider(string name, Transform parent, string handler, UnityAction<float> onValueChanged, float min = 0f, float max = 1f, float value = 0f)
        {
            Slider slider = Add<Slider>(name, parent);
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
            slider.onValueChanged.AddListener(onValueChanged);
            Ui.Bind(handler, slider);
            return slider;
        }

        // A pool under /ObjectPool: the object the game takes from it by that name.
        public static ObjectPool Pool(Transform objectPool, GameObject poolObject, int amount, string name = null)
        {
            ObjectPool pool = Add<ObjectPool>(name ?? poolObject.name, objectPool);
            pool.poolObject = poolObject;
            pool.amount = amount;
            return pool;
        }
    }
}
