// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): values are kept, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; public bool supportRichText = true; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Slider : Selectable
    {
        float v;
        /// <summary>
        /// Unity's Slider re-clamps its value when minValue or maxValue change; this stub clamps
        /// only when value itself is set.
        /// </summary>
        public float minValue = 0, maxValue = 1;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }

        /// <summary>A copy whose calls on objects of the original point at their copies (Instantiate).</summary>
        internal UnityEvent CopyFor(System.Func<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (var c in calls)
                copy.calls.Add(c.Target != null && map(c.Target) is object t && t != c.Target ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), t, c.Method) : c);
            return copy;
        }
    }
}
