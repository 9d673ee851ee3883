// Stand-in for the SkinSoft VisualStyler skinning library (licensed, not served by any registry):
// the styler V1Common.V1Styling creates. It holds a licence object and target controls and applies
// no skin; nothing here makes a licence, so V1Styling's own check decides whether it is called.
using System;

namespace SkinSoft.VisualStyler
{
    [Flags]
    public enum TargetControls
    {
        Forms = 1,
        Controls = 2
    }

    public class VisualStyler
    {
        public Licensing.VisualStylerLicense License { get; set; }

        public TargetControls TargetControls { get; set; }

        /// <summary>The forms keep the plain Windows Forms look: a style file (.vssf) is not read.</summary>
        public void LoadVisualStyle(string fileName)
        {
        }
    }
}

namespace SkinSoft.VisualStyler.Licensing
{
    /// <summary>The licence a styler is given from the application's resources.</summary>
    [Serializable]
    public class VisualStylerLicense
    {
    }
}
