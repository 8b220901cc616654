// Stand-in for the Unity engine (headless, in memory): MonoBehaviour, its life-cycle messages and coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return BeginCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Host.FindMethod(GetType(), methodName, false);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return BeginCoroutine((IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, c => c._methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, c => true);
        }

        // Runs the routine at once up to its first yield, as Unity does.
        private Coroutine BeginCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            Host.AddCoroutine(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        // Awake the first time the object is active, then OnEnable when enabled.
        internal void Activate()
        {
            if (!_awoken)
            {
                _awoken = true;
                Host.Call(this, "Awake");
            }
            if (_enabled && !_destroyed && _gameObject.activeInHierarchy)
            {
                Host.Call(this, "OnEnable");
            }
        }

        // The object went inactive: its coroutines stop, and OnDisable when it was enabled.
        internal void Deactivate()
        {
            StopAllCoroutines();
            if (_enabled && _awoken)
            {
                Host.Call(this, "OnDisable");
            }
        }

        internal override void OnEnabledChanged()
        {
            if (_awoken && _gameObject.activeInHierarchy)
            {
                Host.Call(this, _enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal override void Remove()
        {
            if (_gameObject.activeInHierarchy)
            {
                Deactivate();
            }
            StopAllCoroutines();
            if (_awoken)
            {
                Host.Call(this, "OnDestroy");
            }
            base.Remove();
        }
    }
}
