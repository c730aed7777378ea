// Stand-in for Odin Inspector's attributes: they only mark members for the inspector; nothing is drawn.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small = 0,
        Medium = 22,
        Large = 31,
        Gigantic = 62
    }

    public enum TitleAlignments
    {
        Left,
        Centered,
        Right,
        Split
    }

    public enum InfoMessageType
    {
        None,
        Info,
        Warning,
        Error
    }

    public enum InlineEditorModes
    {
        GUIOnly,
        GUIAndHeader,
        GUIAndPreview,
        SmallPreview,
        LargePreview,
        FullEditor
    }

    /// <summary>
    /// Odin's version of the constructor that takes expanded also records that the state was given
    /// (HasDefinedExpanded); this stub keeps only the flag, so an explicit false looks the same as
    /// the default.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public string GroupName;
        public bool Expanded;
        public float Order;

        public FoldoutGroupAttribute(string title, float order = 0)
        {
            GroupName = title;
            Order = order;
        }

        public FoldoutGroupAttribute(string title, bool expanded, float order = 0)
        {
            GroupName = title;
            Expanded = expanded;
            Order = order;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute
    {
        public string GroupName;
        public float Width;
        public string Title;

        public HorizontalGroupAttribute(string group, float width = 0)
        {
            GroupName = group;
            Width = width;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TitleGroupAttribute : Attribute
    {
        public string GroupName;
        public string Subtitle;

        public TitleGroupAttribute(string title, string subtitle = null)
        {
            GroupName = title;
            Subtitle = subtitle;
        }
    }

    public class TitleAttribute : Attribute
    {
        public string Title;
        public string Subtitle;
        public TitleAlignments TitleAlignment;
        public bool HorizontalLine;
        public bool Bold;

        public TitleAttribute(string title, string subtitle = null, TitleAlignments titleAlignment = TitleAlignments.Left, bool horizontalLine = true, bool boldTitle = true)
        {
            Title = title;
            Subtitle = subtitle;
            TitleAlignment = titleAlignment;
            HorizontalLine = horizontalLine;
            Bold = boldTitle;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public int ButtonHeight;

        public ButtonAttribute()
        {
        }

        public ButtonAttribute(ButtonSizes size)
        {
            ButtonHeight = (int)size;
        }

        public ButtonAttribute(int buttonSize)
        {
            ButtonHeight = buttonSize;
        }
    }

    public class GUIColorAttribute : Attribute
    {
        public float R;
        public float G;
        public float B;
        public float A;

        /// <summary>
        /// Odin keeps these four values as one UnityEngine.Color; this stub keeps them as separate
        /// floats.
        /// </summary>
        public GUIColorAttribute(float r, float g, float b, float a = 1f)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class HideLabelAttribute : Attribute
    {
    }

    public class PropertyTooltipAttribute : Attribute
    {
        public string Tooltip;

        public PropertyTooltipAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }
    }

    public class ShowIfAttribute : Attribute
    {
        public string Condition;

        /// <summary>
        /// Odin's ShowIf also takes an animate flag, on by default, and evaluates the condition to
        /// show or hide the member; this stub only stores the string.
        /// </summary>
        public ShowIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    public class HideIfAttribute : Attribute
    {
        public string Condition;

        public HideIfAttribute(string condition)
        {
            Condition = condition;
        }
    }

    public class InfoBoxAttribute : Attribute
    {
        public string Message;
        public InfoMessageType InfoMessageType;

        public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info)
        {
            Message = message;
            InfoMessageType = infoMessageType;
        }
    }

    public class InlineEditorAttribute : Attribute
    {
        public InlineEditorModes EditorMode;

        public InlineEditorAttribute(InlineEditorModes inlineEditorMode = InlineEditorModes.GUIOnly)
        {
            EditorMode = inlineEditorMode;
        }
    }

    public class ColorPaletteAttribute : Attribute
    {
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public float MinValue;
        public float MaxValue;
        public bool ShowFields;

        public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            ShowFields = showFields;
        }
    }
}
