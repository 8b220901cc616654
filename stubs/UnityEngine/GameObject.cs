// Stand-in for the Unity engine (headless, in memory): GameObject with its components, hierarchy, activation and life cycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf;
        internal bool _dontDestroy;
        internal bool _templateActive;
        private readonly Transform _transform;

        public GameObject(string name) : this(name, true, true)
        {
        }

        // A prefab template (inScene false) is neither found nor updated; it only serves Instantiate.
        internal GameObject(string name, bool active, bool inScene)
        {
            this.name = name;
            _activeSelf = active;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (inScene)
            {
                Host.Register(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !_destroyed && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                ChangeHierarchy(() => _activeSelf = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake (and OnEnable) run inside AddComponent when the object is active, as in Unity.
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.Activate();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return _components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        // Calls the named method (public or private, with no parameter or with the one value) on every MonoBehaviour here.
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Behaviours on an inactive object still get the message in this stub, whereas Unity sends
        /// no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in _components.ToArray())
            {
                MethodInfo method = component is MonoBehaviour ? Host.FindMethod(component.GetType(), methodName, true) : null;
                if (method != null && !component._destroyed)
                {
                    received = true;
                    Host.Invoke(component, method, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // The most recently made active object of that name.
        public static GameObject Find(string name)
        {
            // The name is compared whole, so a path such as "Parent/Child" finds nothing here,
            // whereas Unity's GameObject.Find follows such a path down the hierarchy.
            List<GameObject> objects = Host.Objects();
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                if (objects[i].name == name && objects[i].activeInHierarchy)
                {
                    return objects[i];
                }
            }
            return null;
        }

        // This object and all below it, parents first.
        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Transform child in tree[i]._transform._children)
                {
                    tree.Add(child.gameObject);
                }
            }
            return tree;
        }

        // Runs a change of activity or parent, then Awake/OnEnable or OnDisable on whatever it turned on or off.
        internal void ChangeHierarchy(Action change)
        {
            List<GameObject> tree = Tree();
            bool[] was = tree.ConvertAll(go => go.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now != was[i] && !tree[i]._destroyed)
                {
                    foreach (Component component in tree[i]._components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null && now)
                        {
                            behaviour.Activate();
                        }
                        else if (behaviour != null)
                        {
                            behaviour.Deactivate();
                        }
                    }
                }
            }
        }

        internal void DestroyObject()
        {
            if (_destroyed)
            {
                return;
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                child.gameObject.DestroyObject();
            }
            foreach (Component component in _components.ToArray())
            {
                component.Remove();
            }
            _destroyed = true;
            _transform._destroyed = true;
            if (_transform._parent != null)
            {
                _transform._parent._children.Remove(_transform);
            }
            Host.Unregister(this);
        }

        // A copy of this object and its children, in the scene; components' public and [SerializeField] fields are copied,
        // a reference to an object inside the copied tree pointing to its copy, as Unity does.
        internal GameObject Clone()
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(null, false, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    ((Component)pair.Value).CopyFieldsFrom((Component)pair.Key, copies);
                }
            }
            clone.name = name + "(Clone)";
            clone.SetActive(_templateActive || _activeSelf);
            return clone;
        }

        private GameObject CloneTree(Transform parent, bool active, Dictionary<Object, Object> copies)
        {
            GameObject clone = new GameObject(name, active, true);
            copies[this] = clone;
            copies[_transform] = clone._transform;
            clone.layer = layer;
            clone._transform.Place(parent, _transform.localPosition, _transform.localRotation, _transform.localScale);
            foreach (Component component in _components)
            {
                if (!(component is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy._gameObject = clone;
                    copies[component] = copy;
                    clone._components.Add(copy);
                }
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.CloneTree(clone._transform, child.gameObject._activeSelf, copies);
            }
            return clone;
        }
    }
}
