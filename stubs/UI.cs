// Stand-in for Unity UI, TextMeshPro, the EventSystems namespace and the cross-platform input kit.
// Nothing is drawn: the host reads the components' values and presses buttons (Button.onClick).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] string value = "";
        public string text { get => value; set => this.value = value; }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float current;
        public float value { get => current; set => current = value; }
    }

    public class LayoutGroup : MonoBehaviour { }

    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick;
        [SerializeField] bool isInteractable = true;
        public bool interactable { get => isInteractable; set => isInteractable = value; }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Where Unity routes taps to the UI; here the host presses Button.onClick itself.</summary>
    public class EventSystem : MonoBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        [SerializeField] string value = "";
        public string text { get => value; set => this.value = value; }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Touch input reads the virtual axes that the on-screen joystick sets (SetAxis);
    /// hardware input reads the keyboard, and this host has none, so its axes stay at 0.</summary>
    public static class CrossPlatformInputManager
    {
        public enum ActiveInputMethod { Hardware, Touch }

        static ActiveInputMethod method;
        static readonly Dictionary<string, float> virtualAxes = new Dictionary<string, float>();

        public static void SwitchActiveInputMethod(ActiveInputMethod activeInputMethod) => method = activeInputMethod;
        public static float GetAxis(string name) => method == ActiveInputMethod.Touch && virtualAxes.TryGetValue(name, out float v) ? v : 0;
        public static void SetAxis(string name, float value) => virtualAxes[name] = value;

        internal static void Reset()
        {
            method = ActiveInputMethod.Hardware;
            virtualAxes.Clear();
        }
    }
}
