// Stand-in for the Unity engine (headless, in memory): Animator, remembering the parameters and state it is told (each state a blank one-second clip).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private const float ClipLength = 1f;
        private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();
        private readonly HashSet<int> _triggers = new HashSet<int>();
        private int _state;

        // A stable hash of the name (FNV-1a), so the same name always gives the same id.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void SetInteger(int id, int value)
        {
            _integers[id] = value;
        }

        public int GetInteger(int id)
        {
            int value;
            return _integers.TryGetValue(id, out value) ? value : 0;
        }

        public void SetTrigger(int id)
        {
            _triggers.Add(id);
        }

        // A trigger reads as a bool parameter, as in Unity.
        public bool GetBool(int id)
        {
            return _triggers.Contains(id);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_state, ClipLength);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            _state = stateNameHash;
            _triggers.Clear();
        }
    }
}
