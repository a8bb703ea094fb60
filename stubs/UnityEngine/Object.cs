// Заменитель ядра движка Unity: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform
// и атрибуты скриптов. Ничего не рисуется; объекты живут в списке текущей сцены.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Копия объекта с детьми и компонентами; для компонента возвращается его двойник в копии
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Copy(source, copies).name = source.name + "(Clone)";
            // Unlike Unity, which points references inside a clone at the clone's own objects,
            // this stub's shallow MemberwiseClone keeps the original references. Only the
            // UnityEvents are renewed.
            return (T)copies[original];
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component twin = (Component)component.MemberwiseClone();
                twin.gameObject = copy;
                GameObject.NewEvents(twin); // копия не делит UnityEvent с оригиналом
                copy.components.Add(twin);
                copies[component] = twin;
            }
            foreach (Transform child in original.transform.children.ToArray())
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Unity destroys objects at the end of the frame and also destroys a passed component.
            // This stub handles only a GameObject, removes it at once, and ignores any other
            // object.
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                Forget(gameObject);
            }
        }

        static void Forget(GameObject gameObject)
        {
            gameObject.destroyed = true;
            SceneManager.objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Forget(child.gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return SceneManager.Active<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneManager.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Как сериализатор движка: ни одно поле UnityEvent не остаётся null
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            NewEvents(component);
            components.Add(component);
            return component;
        }

        internal static void NewEvents(Component component)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(component, Activator.CreateInstance(field.FieldType));
                    }
                }
            }
        }

        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindWithTag(string tag) => SceneManager.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Неактивные объекты пропускаются, если не просят includeInactive
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform node, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !node.gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(node.gameObject.components.OfType<T>());
            foreach (Transform child in node.children)
            {
                Collect(child, includeInactive, found);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition;

        public Transform parent { get; private set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public int childCount => children.Count;

        // Позиция ребёнка следует за родителем
        public Vector3 position
        {
            // Unity also applies the parent's rotation and scale. In this stub a child's position
            // is only the parent's position plus an offset.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent never adds the required component as Unity does.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
