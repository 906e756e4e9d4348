// Stand-in for the attributes of Unity and of Odin Inspector, and Odin's serialized base classes.
// Inspector attributes only mark members; SerializeField and OdinSerialize also tell the stand-in's
// serializer (Engine) which fields a scene or a clone carries.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    /// <summary>
    /// The tooltip text is dropped here; Unity's TooltipAttribute keeps it in a tooltip field.
    /// </summary>
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    /// <summary>
    /// The height is dropped here; Unity's SpaceAttribute keeps it in a height field.
    /// </summary>
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type required;
        /// <summary>
        /// Takes one required type only; Unity's RequireComponent also has constructors for two and
        /// three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { required = requiredComponent; }
    }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field)] public class OdinSerializeAttribute : Attribute { }
}

namespace Sirenix.OdinInspector
{
    public enum TitleAlignments { Left, Centered, Right, Split }
    public enum InfoMessageType { None, Info, Warning, Error }

    public class ShowInInspectorAttribute : Attribute { }
    public class ReadOnlyAttribute : Attribute { }
    public class HideInEditorModeAttribute : Attribute { }
    public class HideLabelAttribute : Attribute { }
    public class InlinePropertyAttribute : Attribute { }
    public class HideReferenceObjectPickerAttribute : Attribute { }
    public class AssetsOnlyAttribute : Attribute { }
    public class FolderPathAttribute : Attribute { }
    public class PropertyOrderAttribute : Attribute { public PropertyOrderAttribute(float order) { } }
    public class PropertyTooltipAttribute : Attribute { public PropertyTooltipAttribute(string tooltip) { } }
    public class ButtonAttribute : Attribute { public ButtonAttribute(string name) { } }
    public class ShowIfAttribute : Attribute { public ShowIfAttribute(string condition, object value = null) { } }
    public class InfoBoxAttribute : Attribute { public InfoBoxAttribute(string message, InfoMessageType type = InfoMessageType.Info) { } }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, string subtitle, TitleAlignments alignment, bool horizontalLine, bool bold) { }
    }

    /// <summary>Odin's serialized bases: the stand-in's serializer already carries [OdinSerialize] fields.</summary>
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
    public class SerializedScriptableObject : UnityEngine.ScriptableObject { }
}
