// Stand-in for DOTween (Demigiant): DOTweenComponent, which moves the running punches each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        private readonly List<PunchTween> _punches = new List<PunchTween>();

        internal void Punch(Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // A second punch on the same target snaps it back to the first punch's start position
            // and replaces that punch, whereas DOTween leaves an earlier tween on the same target
            // running beside the new one.
            PunchTween running = _punches.Find(p => p.Target == target);
            if (running != null)
            {
                target.localPosition = running.Start;
                _punches.Remove(running);
            }
            _punches.Add(new PunchTween { Target = target, Start = target.localPosition, Amount = punch, Began = Time.time, Duration = duration, Vibrato = vibrato, Elasticity = Math.Max(0f, Math.Min(1f, elasticity)) });
        }

        private void Update()
        {
            foreach (PunchTween punch in _punches.ToArray())
            {
                if (punch.Target == null)
                {
                    _punches.Remove(punch);
                    continue;
                }
                float progress = punch.Duration <= 0f ? 1f : (Time.time - punch.Began) / punch.Duration;
                if (progress >= 1f)
                {
                    punch.Target.localPosition = punch.Start;
                    _punches.Remove(punch);
                    continue;
                }
                float wave = (float)Math.Sin(progress * Math.PI * (punch.Vibrato + 1));
                punch.Target.localPosition = punch.Start + punch.Amount * ((wave < 0f ? wave * punch.Elasticity : wave) * (1f - progress));
            }
        }

        private class PunchTween
        {
            public Transform Target;
            public Vector3 Start;
            public Vector3 Amount;
            public float Began;
            public float Duration;
            public int Vibrato;
            public float Elasticity;
        }
    }
}
