// Stand-in for the Unity engine (headless, in memory): AnimationCurve, Hermite interpolation between keys by their tangents, clamped outside them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly List<Keyframe> _keys = new List<Keyframe>();

        // Keys stay sorted by time; a second key at the same time is refused (-1).
        public int AddKey(Keyframe key)
        {
            int index = _keys.FindIndex(k => k.time >= key.time);
            if (index >= 0 && _keys[index].time == key.time)
            {
                return -1;
            }
            index = index < 0 ? _keys.Count : index;
            _keys.Insert(index, key);
            return index;
        }

        public float Evaluate(float time)
        {
            if (_keys.Count == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            int next = _keys.FindIndex(k => k.time > time);
            if (next < 0)
            {
                return _keys[_keys.Count - 1].value;
            }
            Keyframe a = _keys[next - 1];
            Keyframe b = _keys[next];
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float dt = b.time - a.time;
            float s = (time - a.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }
}
