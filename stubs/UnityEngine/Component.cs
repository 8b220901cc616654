// Stand-in for the Unity engine (headless, in memory): Component, a part attached to a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            _gameObject.SendMessage(methodName, value);
        }

        internal virtual void Remove()
        {
            _destroyed = true;
            _gameObject._components.Remove(this);
        }

        // What Unity serializes: public fields and [SerializeField] ones, not static, readonly or [NonSerialized].
        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsDefined(typeof(System.NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        internal void CopyFieldsFrom(Component source, Dictionary<Object, Object> copies)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field) || (type == typeof(Behaviour) && field.Name == "_enabled"))
                    {
                        field.SetValue(this, CopyValue(field.GetValue(source), copies));
                    }
                }
            }
        }

        // A reference into the copied tree becomes its copy; a list or array becomes a new one, as Unity copies serialized data.
        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            if (value is Object && copies.TryGetValue((Object)value, out copy))
            {
                return copy;
            }
            IList list = value as IList;
            if (list == null || !(value is Array || value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)))
            {
                // Objects that are neither scene objects nor lists or arrays, including instances
                // of [Serializable] classes, are shared with the source here, whereas Unity's
                // Instantiate gives the copy its own copy of such serialized data.
                return value;
            }
            IList result = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array)
                {
                    result[i] = CopyValue(list[i], copies);
                }
                else
                {
                    result.Add(CopyValue(list[i], copies));
                }
            }
            return result;
        }
    }
}
