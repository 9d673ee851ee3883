// Stand-in for the Infragistics WinForms controls, namespaces Infragistics.Win.Misc,
// .UltraWinEditors and .UltraWinStatusBar: the button, label, panel, text editor and combo editor
// are their plain Windows Forms counterparts, and the status bar is a StatusStrip whose panels are
// status labels. Written from the callers in this code base, not from the vendor's library.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
    }

    public class UltraLabel : Label
    {
        private Appearance appearance;

        /// <summary>Alignment and colours of the text.</summary>
        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value ?? new Appearance();
                appearance.Changed += (s, e) => ApplyAppearance();
                ApplyAppearance();
            }
        }

        private void ApplyAppearance()
        {
            if (appearance.Alignment.HasValue)
                TextAlign = appearance.Alignment.Value;
            if (!appearance.ForeColor.IsEmpty)
                ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty)
                BackColor = appearance.BackColor;
        }
    }

    /// <summary>A panel whose child controls go into ClientArea.</summary>
    public class UltraPanel : Panel
    {
        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
        }

        public Panel ClientArea { get; private set; }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public new DropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? DropDownStyle.DropDownList : DropDownStyle.Default; }
            set { base.DropDownStyle = value == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    public enum PanelSizingMode { Automatic }

    public class UltraStatusBar : StatusStrip
    {
        public UltraStatusBar()
        {
            Panels = new StatusPanelsCollection(this);
        }

        public StatusPanelsCollection Panels { get; private set; }
    }

    /// <summary>A panel of the status bar, sized to its text.</summary>
    public class UltraStatusPanel
    {
        public UltraStatusPanel()
        {
            Label = new ToolStripStatusLabel
            {
                AutoSize = true,
                BorderSides = ToolStripStatusLabelBorderSides.Right,
                BorderStyle = Border3DStyle.Etched
            };
        }

        internal ToolStripStatusLabel Label { get; private set; }

        /// <summary>The key the panel is found by in Panels[key].</summary>
        public string Key { get; set; }

        public string Text
        {
            get { return Label.Text; }
            set { Label.Text = value; }
        }

        public PanelSizingMode SizingMode { get; set; }
    }

    public class StatusPanelsCollection
    {
        private readonly UltraStatusBar bar;
        private readonly List<UltraStatusPanel> panels = new List<UltraStatusPanel>();

        internal StatusPanelsCollection(UltraStatusBar bar)
        {
            this.bar = bar;
        }

        public UltraStatusPanel this[int index] { get { return panels[index]; } }

        public UltraStatusPanel this[string key]
        {
            get
            {
                UltraStatusPanel panel = panels.FirstOrDefault(p => p.Key == key);
                if (panel == null)
                    throw new ArgumentException("No status panel with the key '" + key + "'.", "key");
                return panel;
            }
        }

        public void AddRange(UltraStatusPanel[] range)
        {
            foreach (UltraStatusPanel panel in range)
            {
                panels.Add(panel);
                bar.Items.Add(panel.Label);
            }
        }
    }
}
