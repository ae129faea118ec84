// The engine's part: registers the scenes and prefabs, steps the frame loop, turns typed lines into input
// and prints what the screen would show (label text as it changes or comes on screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        public const string GameSceneName = "Barista Simulator";

        public static TextWriter Output = TextWriter.Null;

        static bool s_subscribed;
        // Labels shown or hidden during this frame, those on screen at the end of the last, and those printed this frame.
        static readonly HashSet<Component> s_shownOrHidden = new HashSet<Component>();
        static readonly HashSet<Component> s_onScreen = new HashSet<Component>();
        static readonly HashSet<Component> s_printed = new HashSet<Component>();

        public static void Boot()
        {
            Photon.Pun.PhotonNetwork.Disconnect();
            Engine.Reset();
            Application.quitRequested = false;
            DG.Tweening.DOTween.Clear();
            InputHost.Reset();
            s_shownOrHidden.Clear();
            s_onScreen.Clear();
            if (!s_subscribed)
            {
                s_subscribed = true;
                Text.AnyTextChanged += (label, text) =>
                {
                    if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text))
                    {
                        Output.WriteLine("[" + label.name + "] " + text);
                        s_printed.Add(label);
                    }
                };
                Text.AnyLabelShownOrHidden += label => s_shownOrHidden.Add(label);
            }
            GameData.Clear();
            PlayerPrefab.Register();
            BindActions();
            Engine.RegisterScene(0, "Main Menu", MenuScene.Build);
            Engine.RegisterScene(1, GameSceneName, GameScene.Build);
            Engine.LoadScene(0);
            Frames(FrameTime);
        }

        // The game's input actions on keyboard and mouse controls.
        static void BindActions()
        {
            string[,] bindings =
            {
                { "Interaction", "e" }, { "Inventory", "tab" }, { "ESC", "escape" }, { "Look", "delta" },
                { "Fill", "r" }, { "ManualRun", "f" }, { "Utility", "space" }, { "RotateLeft", "z" },
                { "RotateRight", "x" }, { "LeftShift", "leftShift" }, { "RightShift", "rightShift" },
                { "LeftCtrl", "leftCtrl" }, { "RightCtrl", "rightCtrl" }, { "RightClick", "rightButton" },
                { "Enter", "enter" }, { "PrefDELETE", "delete" }
            };
            for (int i = 0; i < bindings.GetLength(0); i++)
            {
                InputHost.BindAction(bindings[i, 0], bindings[i, 1]);
            }
        }

        public static void Frames(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += FrameTime)
            {
                Step();
            }
        }

        // One frame; then the labels that came on screen in it (a screen or panel opened) print their text, unless
        // it printed as it changed. A label hidden and shown again within the frame was on screen all along.
        static void Step()
        {
            Engine.Step(FrameTime);
            foreach (Component label in s_shownOrHidden)
            {
                if (label != null && ((Behaviour)label).isActiveAndEnabled)
                {
                    string text = label is Text t ? t.text : ((TMPro.TMP_Text)label).text;
                    if (s_onScreen.Add(label) && !s_printed.Contains(label) && !string.IsNullOrEmpty(text))
                    {
                        Output.WriteLine("[" + label.name + "] " + text);
                    }
                }
                else
                {
                    s_onScreen.Remove(label);
                }
            }
            s_shownOrHidden.Clear();
            s_printed.Clear();
        }

        // Runs one typed line; false once the player quits.
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                Frames(FrameTime);
                return true;
            }
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Frames(Seconds(words, 1));
                    return true;
                case "press":
                    InputHost.Press(words[1]);
                    Frames(FrameTime);
                    InputHost.Release(words[1]);
                    return true;
                case "hold":
                    // Keys held together are joined by '+' (hold w+leftShift 2 sprints).
                    Array.ForEach(words[1].Split('+'), InputHost.Press);
                    Frames(Seconds(words, 2));
                    Array.ForEach(words[1].Split('+'), InputHost.Release);
                    return true;
                case "click":
                    Click(words[1], words.Length > 2 ? int.Parse(words[2], CultureInfo.InvariantCulture) : 1);
                    Frames(FrameTime);
                    return !Application.quitRequested;
                case "type":
                    Type(words[1], words.Length > 2 ? words[2] : "");
                    Frames(FrameTime);
                    return true;
                case "set":
                    Set(words[1], Seconds(words, 2));
                    Frames(FrameTime);
                    return true;
                case "drag":
                    Drag(words[1], Seconds(words, 2));
                    return true;
                case "look":
                    Look(words[1]);
                    return true;
            }
            Output.WriteLine("Unknown command: " + words[0]);
            return true;
        }

        static float Seconds(string[] words, int index)
        {
            return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 1f;
        }

        // The n-th (from 1) button of that name on screen, in the order the objects were made; one under a
        // CanvasGroup that lets rays through (faded out, or under a lock) can't be clicked.
        public static void Click(string name, int n = 1)
        {
            GameObject go = GameObject.Find(name);
            Button button = n == 1 ? (go != null ? go.GetComponent<Button>() : null)
                : Array.FindAll(Object.FindObjectsOfType<Button>(), b => b.name == name).ElementAtOrDefault(n - 1);
            if (button == null || !TakesRays(button.transform))
            {
                Output.WriteLine("No button named " + name + " on screen.");
                return;
            }
            button.OnPointerClick(null);
        }

        static bool TakesRays(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        public static void Type(string name, string text)
        {
            GameObject go = GameObject.Find(name);
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null)
            {
                Output.WriteLine("No input field named " + name + " on screen.");
                return;
            }
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        // Drags the slider of that name to a value.
        public static void Set(string name, float value)
        {
            GameObject go = GameObject.Find(name);
            Slider slider = go != null ? go.GetComponent<Slider>() : null;
            if (slider == null)
            {
                Output.WriteLine("No slider named " + name + " on screen.");
                return;
            }
            slider.value = value;
        }

        // Drags rightward over the named object with the left mouse button for some seconds; as Unity
        // does for an object with a collider, its scripts get OnMouseDrag each frame.
        public static void Drag(string name, float seconds)
        {
            GameObject target = GameObject.Find(name);
            if (target == null || target.GetComponent<Collider>() == null)
            {
                Output.WriteLine("Nothing to drag named " + name + ".");
                return;
            }
            InputHost.SetAxis("position", new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
            InputHost.Press("mouse0");
            InputHost.SetAxis("delta", new Vector2(10f, 0f));
            for (float t = 0f; t < seconds - 1e-4f; t += FrameTime)
            {
                Step();
                foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
                {
                    script.GetType().GetMethod("OnMouseDrag", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
                }
            }
            InputHost.SetAxis("delta", Vector2.zero);
            InputHost.Release("mouse0");
            Frames(FrameTime);
        }

        // Turns the player's view toward a named object, as a mouse move of one frame would.
        public static void Look(string name)
        {
            GameObject target = GameObject.Find(name);
            MouseLook view = Object.FindObjectOfType<MouseLook>();
            if (target == null || view == null)
            {
                Output.WriteLine("Nothing named " + name + " to look at.");
                return;
            }
            Vector3 to = target.transform.position - view.transform.position;
            float yaw = MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg;
            float pitch = -MathF.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg;
            float perUnit = view.mouseSensitivity * FrameTime;
            InputHost.SetAxis("Look", new Vector2(Mathf.DeltaAngle(view.rotY, yaw) / perUnit, -Mathf.DeltaAngle(view.rotX, pitch) / perUnit));
            Frames(FrameTime);
            InputHost.SetAxis("Look", Vector2.zero);
        }
    }
}
