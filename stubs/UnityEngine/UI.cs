// Stand-in for the engine's UI (UnityEngine.UI and UnityEngine.Events): nothing is drawn; a click runs
// a button's listeners only while it is active and interactable, as the event system does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }

        // A copy whose listeners on copied objects call the copies instead.
        internal UnityEvent CopyFor(Dictionary<Object, Object> copies)
        {
            var copy = (UnityEvent)System.Activator.CreateInstance(GetType());
            copy.calls.AddRange(calls.Select(call => call.Target is Object target && copies.TryGetValue(target, out Object inCopy)
                ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), inCopy, call.Method)
                : call));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A click as the event system delivers it.
        /// </summary>
        public void Click()
        {
            if (this && gameObject.activeInHierarchy && interactable)
                onClick.Invoke();
        }
    }
}
