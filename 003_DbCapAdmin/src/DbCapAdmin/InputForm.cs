using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using System.Windows.Forms;
using DbLoginLib;
using DbCapCommon;

namespace DbCapAdmin
{
}
