/*
 * Part of the main form that gates admin features on the current access level and reloads the
 * document list when the show-all menu toggles. It also maps server message text to localized
 * strings, builds lock-denial messages from lock data, disposes designer components and keeps the
 * view-next control in step with grid selection.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using System.Text;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Security.Cryptography;
using ZALBEREN.Globalization;
namespace DbCapAdmin
{
    public partial class frmMain : BaseForm
    {
		#region Security restricted accesses
	    /// <summary>
	    /// Each of these gates except the exported-documents one requires both a non-read-only
	    /// access level and its own flag, so read-only access overrides any granted flag.
	    /// </summary>
	    private bool	AdminShowHiddenAllowedInAccessLevel() {
			return (!m_accesslevel.ReadOnlyAccess && m_accesslevel.AllowHiddenFields);
		}
		private bool	AdminViewAllDbcStatesAllowedInAccessLevel() {
			return (!m_accesslevel.ReadOnlyAccess && m_accesslevel.ViewAllDBCStates);
		}
		private bool	AdminTemplateManagerAllowedInAccessLevel() {
			return (!m_accesslevel.ReadOnlyAccess && m_accesslevel.TemplateManager);
		}
		private bool	EditTemplateInAccessLevel() {
			return (!m_accesslevel.ReadOnlyAccess && m_accesslevel.EditTemplate);
		}
		private bool	TemplateExtractionInAccessLevel() {
			return (!m_accesslevel.ReadOnlyAccess && m_accesslevel.ModifyTemplateExtraction);
		}
		/// <summary>
		/// Ignores ReadOnlyAccess, so read-only users may still be allowed to see exported
		/// documents.
		/// </summary>
		private bool	ShowExportedDocumentsInAccessLevel() {
			return m_accesslevel.ShowExportedDocuments;
		}
		#endregion
		#region Admin services
		private void ShowAllDocuments()
		{
			Infragistics.Win.UltraWinToolbars.StateButtonTool mnushowall = toolbarsManager.Tools["mniShowAll"] as Infragistics.Win.UltraWinToolbars.StateButtonTool;
			// The flag is taken from the menu's checked state before reloading, so the refresh
			// uses the new setting.
			m_bviewalldocuments = mnushowall.Checked;
			// If the current profile can't be reselected, the data is not refreshed.
			if (!SelectProfileByName(m_profileName)) return;
			RefreshData();
		}
		#endregion

		#region LanguageVariant_messages
		private string InterpretServerMessageLanguageVariant(string strinput) {
			string strreturn = strinput;
			// A null or empty tag means no localized variant exists, so the raw text is returned;
			// otherwise the raw text is the lookup's fallback.
			string sresource = DbCapCommon.Globals.ResourceTagForServerMessage(strinput);
			if (!string.IsNullOrEmpty(sresource)) {
				strreturn = (string) MessageFactory.GetString(sresource, strinput);
			}

			return strreturn;
		}
		/// <summary>
		/// lockedoutdata needs at least two elements when locked and three for a regular lock.
		/// Example: document 42 with {"1","1",""} yields "Access denied, document 42 was locked at
		/// the time of access".
		/// </summary>
		private string LockedOutMessage(int ndocid, string[] lockedoutdata, string defaultmsg) {
			// returns a message suitable for locked out data. If not locked, returns defaultmsg
			string[] pieces=lockedoutdata;
			string strreturn="";
			if (pieces[0].ToString().ToUpper()=="1") {	//locked
				if (pieces[1]=="1") { //regular lock
					if (!string.IsNullOrEmpty(pieces[2])) { // valid owner login
						strreturn=string.Format( MessageFactory.GetString("Access_Denied_OwnedByClientUser","Access denied on document {0}, reported owner {1}"), ndocid, pieces[2]);
					}
					else {
						strreturn=string.Format( MessageFactory.GetString("Access_Denied","Access denied, document {0} was locked at the time of access"), ndocid);
					}
				}
				else if (pieces[1]=="2") { //background processor lock
					strreturn=string.Format( MessageFactory.GetString("Access_Denied_OwnedByProcessor","Access denied, document {0} reported to be owned by background processor."), ndocid);
				}
				else {
					strreturn=defaultmsg;
				}
			}
			else {
				strreturn=defaultmsg;
			}
			return strreturn;
		}
		#endregion
        #region Finalization
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#endregion

		#region Details grid events and methods
		private void gvQueueRowSelectionChanged(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e) 
		{
			// Only enablement is recomputed here; the selection itself is not read.
			setShowViewNextDocumentEnablement();
		}
		#endregion
    }
}
