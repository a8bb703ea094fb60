// Заменитель UnityEngine.UI, UnityEngine.Events и UnityEngine.EventSystems: элементы интерфейса
// только хранят значения, события вызывают своих слушателей.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Starts as null here, unlike Unity's Button, whose onClick already exists, so AddListener
        /// on a fresh Button throws.
        /// </summary>
        public UnityEvent onClick;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class ScrollRect : Behaviour
    {
        public Transform content;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    // Пространство имён нужно PanelDopInventory.cs
    public class EventSystem : MonoBehaviour
    {
    }
}
