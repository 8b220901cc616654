// Stand-in for the Unity engine (headless, in memory): Host, the calls a host makes to drive it (frame loop, posted callbacks, keys, scene and page events, Reset).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly ConcurrentQueue<Action> _posts = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static readonly List<string> _openedUrls = new List<string>();

        public static event Action<string> SceneLoading;
        public static event Action<string, object[]> ExternalCall;

        public static bool QuitCalled { get; internal set; }

        public static List<string> OpenedUrls
        {
            get { return _openedUrls; }
        }

        internal static int FrameCount { get; private set; }

        internal static bool InFrame { get; private set; }

        // One frame: posted callbacks, Start, Update, coroutines, LateUpdate, end of frame.
        public static void RunFrame()
        {
            FrameCount++;
            InFrame = true;
            try
            {
                // A frame here sends no FixedUpdate message, unlike Unity's player loop.
                Time.NextFrame();
                Input.NextFrame();
                Action action;
                for (int posted = _posts.Count; posted > 0 && _posts.TryDequeue(out action); posted--)
                {
                    Run(action);
                }
                List<MonoBehaviour> behaviours = Behaviours();
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour._started && Live(behaviour))
                    {
                        behaviour._started = true;
                        Call(behaviour, "Start");
                    }
                }
                Send(behaviours, "Update");
                StepCoroutines(false);
                Send(behaviours, "LateUpdate");
                StepCoroutines(true);
            }
            finally
            {
                InFrame = false;
                Input.EndFrame();
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        // Runs frames, sleeping about 5 ms between them, until the condition holds; false on timeout.
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 30f)
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    return false;
                }
                RunFrame();
                Thread.Sleep(5);
            }
            return true;
        }

        // Thread-safe: the action runs on the frame-loop thread during the next frame.
        public static void Post(Action action)
        {
            _posts.Enqueue(action);
        }

        // The keys are held for the next frame: GetKey and GetKeyDown are true on that frame.
        public static void PressKey(params KeyCode[] keys)
        {
            Input.Press(keys);
        }

        // Destroys every GameObject and forgets posts, keys, PlayerPrefs, recorded calls and event handlers.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && _objects.Count > 0; pass++)
            {
                foreach (GameObject go in Objects())
                {
                    if (go.transform._parent == null)
                    {
                        go.DestroyObject();
                    }
                }
            }
            _objects.Clear();
            _coroutines.Clear();
            Action ignored;
            while (_posts.TryDequeue(out ignored))
            {
            }
            Input.Clear();
            PlayerPrefs.DeleteAll();
            QuitCalled = false;
            _openedUrls.Clear();
            SceneLoading = null;
            ExternalCall = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Time.timeScale = 1f;
        }

        internal static void LoadScene(string name)
        {
            // Root objects without the don't-destroy flag are destroyed at once, within this call,
            // unlike Unity, where SceneManager.LoadScene finishes the load in the next frame.
            foreach (GameObject go in Objects())
            {
                if (go.transform._parent == null && !go._dontDestroy)
                {
                    go.DestroyObject();
                }
            }
            Action<string> handler = SceneLoading;
            if (handler != null)
            {
                handler(name);
            }
        }

        internal static void RaiseExternalCall(string name, object[] args)
        {
            Action<string, object[]> handler = ExternalCall;
            if (handler != null)
            {
                handler(name, args);
            }
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            _objects.Remove(go);
        }

        // A snapshot of the scene's objects, oldest first.
        internal static List<GameObject> Objects()
        {
            return new List<GameObject>(_objects);
        }

        internal static void AddCoroutine(Coroutine coroutine)
        {
            _coroutines.Add(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                if (ReferenceEquals(coroutine._owner, owner) && match(coroutine))
                {
                    coroutine._done = true;
                }
            }
        }

        // Calls a life-cycle message (a method of that name without parameters, public or private) if the behaviour has one.
        internal static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message, false);
            if (method != null)
            {
                Invoke(behaviour, method, null);
            }
        }

        // Exceptions are logged, as Unity does; a method that returns IEnumerator is started as a coroutine.
        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                // Any message that returns IEnumerator is started as a coroutine here, Update and
                // LateUpdate included; Unity allows this for Start but reports an error for
                // Update.
                IEnumerator routine = method.Invoke(target, args) as IEnumerator;
                if (routine != null && target is MonoBehaviour)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, bool oneParameterAllowed)
        {
            (Type, string, bool) key = (type, name, oneParameterAllowed);
            lock (_methods)
            {
                MethodInfo found;
                if (_methods.TryGetValue(key, out found))
                {
                    return found;
                }
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == name && method.GetParameters().Length <= (oneParameterAllowed ? 1 : 0))
                        {
                            found = method;
                            break;
                        }
                    }
                }
                _methods[key] = found;
                return found;
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour._destroyed && behaviour._enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in Objects())
            {
                if (go.activeInHierarchy)
                {
                    behaviours.AddRange(go.GetComponents<MonoBehaviour>());
                }
            }
            return behaviours;
        }

        private static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour._started && Live(behaviour))
                {
                    Call(behaviour, message);
                }
            }
        }

        private static void StepCoroutines(bool atEndOfFrame)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine._owner._destroyed)
                {
                    coroutine._done = true;
                }
                else if (coroutine.Ready(atEndOfFrame))
                {
                    coroutine.Advance();
                }
            }
            _coroutines.RemoveAll(c => c._done);
        }
    }
}
