// Stand-in for the engine's UI components (UnityEngine.UI), its events and the immediate-mode GUI.
// Nothing is drawn: they hold what the scripts set, and the host reads and clicks them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        [field: SerializeField] public bool interactable { get; set; } = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public abstract class LayoutGroup : MonoBehaviour { }

    public class HorizontalLayoutGroup : LayoutGroup { }
}

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyle() { }

        /// <summary>
        /// Copies only fontSize and normal.textColor, where Unity copies the whole style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
        }

        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
        public GUIStyle label { get; } = new GUIStyle();
    }

    /// <summary>Records the labels and buttons (with their top) of each OnGUI pass; a host click answers in the next pass.</summary>
    public static class GUI
    {
        internal static List<string> labels = new List<string>();
        internal static List<(string caption, bool enabled, float y)> buttons = new List<(string, bool, float)>();
        internal static string pendingClick;
        static List<string> passLabels = new List<string>();
        static List<(string, bool, float)> passButtons = new List<(string, bool, float)>();

        public static bool enabled { get; set; } = true;

        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>
        /// Only the text is kept; Unity instead draws it in position with style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => passLabels.Add(text);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            passButtons.Add((text, enabled, position.y));
            // The click matches by caption, not by position as in Unity; the first enabled button
            // with that caption in the pass takes it.
            if (!enabled || pendingClick != text) return false;
            pendingClick = null;
            return true;
        }

        internal static void BeginPass()
        {
            passLabels = new List<string>();
            passButtons = new List<(string, bool, float)>();
            enabled = true;
        }

        internal static void EndPass()
        {
            labels = passLabels;
            buttons = passButtons;
            pendingClick = null;
        }

        internal static void Reset()
        {
            labels = new List<string>();
            buttons = new List<(string, bool, float)>();
            pendingClick = null;
            enabled = true;
        }
    }
}
