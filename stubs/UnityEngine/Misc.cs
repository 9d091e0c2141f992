// Stand-in for the Unity engine's time, keyboard input, log, coroutine wait, renderer, animator,
// audio listener and inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    /// <summary>Holds the keys the host presses: "left", "right", "Jump", "f".</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => (held.Contains("right") ? 1 : 0) - (held.Contains("left") ? 1 : 0);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyUp(string name) => up.Contains(name);

        /// <summary>For the host: the key goes down; GetButtonDown sees it in this frame only.</summary>
        public static void Press(string key)
        {
            if (held.Add(key)) down.Add(key);
        }

        /// <summary>For the host: the key goes up; GetKeyUp sees it in this frame only.</summary>
        public static void Release(string key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        internal static void Clear(bool heldToo = true)
        {
            if (heldToo) held.Clear();
            down.Clear();
            up.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class AudioListener : Component { }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }
}
