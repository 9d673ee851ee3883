// Stand-in for the Infragistics WinForms controls, namespace Infragistics.Win (and .AppStyling):
// the appearance, value list, hit-test element and enums shared by the controls. An appearance
// maps onto Windows Forms colours, bold font and content alignment; the style manager has no
// style library to apply. Written from the callers in this code base, not from the vendor's library.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum HAlign { Default, Left, Right }
    public enum UIElementBorderStyle { Default, Solid, Dotted }
    public enum GradientStyle { Default, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element }
    public enum TextTrimming { Default, EllipsisCharacter }
    public enum HeaderStyle { Default, WindowsXPCommand }
    public enum DropDownStyle { Default, DropDownList }

    /// <summary>
    /// Colours, image, bold and alignment of a control part. Changes to the values a control shows
    /// raise Changed, so the owner applies them at once; the rest is kept only.
    /// </summary>
    public class Appearance
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private HAlign textHAlign = HAlign.Default;
        private string textVAlign;
        private Image image;

        internal event EventHandler Changed;

        public Appearance()
        {
            FontData = new FontData(this);
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnChanged(); }
        }

        public HAlign TextHAlign
        {
            get { return textHAlign; }
            set { textHAlign = value; OnChanged(); }
        }

        public string TextHAlignAsString
        {
            get { return textHAlign.ToString(); }
            set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); }
        }

        /// <summary>"Top", "Middle" or "Bottom".</summary>
        public string TextVAlignAsString
        {
            get { return textVAlign; }
            set { textVAlign = value; OnChanged(); }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; OnChanged(); }
        }

        public FontData FontData { get; private set; }

        // Kept only: the stand-in draws plain borders and no gradients or trimming.
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public Color BorderColor { get; set; }
        public TextTrimming TextTrimming { get; set; }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>The alignment set by TextHAlign and TextVAlignAsString, or null when neither is set.</summary>
        internal ContentAlignment? Alignment
        {
            get
            {
                if (textHAlign == HAlign.Default && string.IsNullOrEmpty(textVAlign))
                    return null;
                string v = string.IsNullOrEmpty(textVAlign) ? "Middle" : textVAlign;
                string h = textHAlign == HAlign.Right ? "Right" : "Left";
                return (ContentAlignment)Enum.Parse(typeof(ContentAlignment), v + h, true);
            }
        }

        /// <summary>Copies the values that are set onto a grid cell style.</summary>
        internal void ApplyTo(DataGridViewCellStyle style)
        {
            if (!backColor.IsEmpty)
                style.BackColor = backColor;
            if (!foreColor.IsEmpty)
                style.ForeColor = foreColor;
            if (Alignment.HasValue)
                style.Alignment = (DataGridViewContentAlignment)Alignment.Value;
        }
    }

    public class FontData
    {
        private readonly Appearance owner;
        private DefaultableBoolean bold = DefaultableBoolean.Default;

        internal FontData(Appearance owner)
        {
            this.owner = owner;
        }

        public DefaultableBoolean Bold
        {
            get { return bold; }
            set { bold = value; owner.OnChanged(); }
        }
    }

    /// <summary>The list of values a combo tool offers.</summary>
    public class ValueList
    {
        /// <summary>The number the designer passes is not used by the stand-in.</summary>
        public ValueList(int key)
        {
            ValueListItems = new ValueListItemsCollection(this);
        }

        public ValueListItemsCollection ValueListItems { get; private set; }

        internal event EventHandler Changed;

        /// <summary>Removes every item.</summary>
        public void Reset()
        {
            ValueListItems.Clear();
        }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    public class ValueListItemsCollection
    {
        private readonly ValueList owner;
        private readonly List<object> items = new List<object>();

        internal ValueListItemsCollection(ValueList owner)
        {
            this.owner = owner;
        }

        public void Add(object dataValue)
        {
            items.Add(dataValue);
            owner.OnChanged();
        }

        internal int Count { get { return items.Count; } }

        internal string DisplayText(int index)
        {
            return Convert.ToString(items[index]);
        }

        internal void Clear()
        {
            items.Clear();
            owner.OnChanged();
        }
    }

    /// <summary>
    /// A hit-test result: the objects (row, column, item) found at a point. The element a control
    /// hands out answers ElementFromPoint; the element returned answers GetContext.
    /// </summary>
    public class UIElement
    {
        private readonly Func<Point, UIElement> hitTest;
        private readonly object[] contexts;

        internal UIElement(Func<Point, UIElement> hitTest)
        {
            this.hitTest = hitTest;
            contexts = new object[0];
        }

        internal UIElement(params object[] contexts)
        {
            this.contexts = contexts;
        }

        /// <summary>The element at a point in the control's client coordinates, or null outside it.</summary>
        public UIElement ElementFromPoint(Point point)
        {
            return hitTest == null ? null : hitTest(point);
        }

        /// <summary>The object of the given type at this element, or null.</summary>
        public object GetContext(Type type)
        {
            foreach (object context in contexts)
            {
                if (context != null && type.IsInstanceOfType(context))
                    return context;
            }
            return null;
        }
    }
}

namespace Infragistics.Win.AppStyling
{
    public static class StyleManager
    {
        /// <summary>
        /// The stand-in controls keep the plain Windows Forms look: a style library (.isl) is not
        /// read, and loading one changes nothing.
        /// </summary>
        public static void Load(string fileName)
        {
        }
    }
}
