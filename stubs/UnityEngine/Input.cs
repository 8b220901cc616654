// Stand-in for the Unity engine (headless, in memory): Input, the keys the host presses for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly object _lock = new object();
        private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        /// <summary>
        /// In this stub it is true on every frame the key is held, unlike Unity, where it is true
        /// only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _held.Contains(key);
        }

        internal static void Press(KeyCode[] keys)
        {
            lock (_lock)
            {
                _pressed.UnionWith(keys);
            }
        }

        internal static void NextFrame()
        {
            lock (_lock)
            {
                _held = _pressed;
                _pressed = new HashSet<KeyCode>();
            }
        }

        internal static void EndFrame()
        {
            _held = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            lock (_lock)
            {
                _pressed.Clear();
                _held = new HashSet<KeyCode>();
            }
        }
    }
}
