// A plain stand-in for the Unity engine: its objects, components and behaviours, with only the
// members that the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component) (Object) original).gameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.SetActive(source.activeSelf);
            clone.components.Clear();
            var copies = new Dictionary<object, object> { [source] = clone };
            foreach (var component in source.components)
            {
                var copy = (Component) component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                copies[component] = copy;
            }
            // A field that pointed at the original's own object or component points at the clone's.
            foreach (var copy in clone.components)
            {
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value != null && copies.TryGetValue(value, out var mapped))
                        {
                            field.SetValue(copy, mapped);
                        }
                    }
                }
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
            }
            // Here Awake reaches the clone even when it is inactive, while Unity waits until it is
            // activated.
            clone.SendMessage("Awake");
            return original is GameObject ? (T) (Object) clone : (T) (Object) copies[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original);
            (clone as GameObject ?? ((Component) (Object) clone).gameObject).transform.position = position;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Destroying a component here removes its whole GameObject at the end of the frame.
            // Unity removes only that component.
            Engine.destroyed.Add(obj as GameObject ?? ((Component) obj).gameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. Unity also calls OnEnable or OnDisable.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            // A message that no component answers does nothing here, where Unity by default logs
            // an error.
            foreach (var component in components.ToList())
            {
                component.Call(methodName);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, where Unity throws.
            return Engine.scene.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Call(string methodName)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }
}
