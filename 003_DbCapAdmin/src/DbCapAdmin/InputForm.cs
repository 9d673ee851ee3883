using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using System.Windows.Forms;
using DbLoginLib;
using DbCapCommon;

namespace DbCapAdmin
{
    /// <summary>
    /// Raised with the input form whose server value changed.
    /// </summary>
    public delegate void Server_ValueChanged(frmInput srmServer);
}
