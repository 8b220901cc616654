// Stand-in for DOTween (Demigiant): ShortcutExtensions.DOPunchPosition, a punch played on the frame loop by the [DOTween] object.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static DOTweenComponent _runner;

        // Shakes the transform's local position by the punch, dying out over the duration, and leaves it where it started.
        public static void DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            _runner.Punch(target, punch, duration, vibrato, elasticity);
        }
    }
}
