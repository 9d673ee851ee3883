/*
 * Builds, sizes and persists the document queue grid of the main admin window, and handles its
 * closing, toolbar and menu commands, and grid mouse, keyboard and drag events.
 * CreateGridViewColumns builds a DataTable with fixed columns, three template columns when the
 * server version is at least 108, and one column per displayed profile field, then binds it to
 * gvQueue. RebuildGridViewColumnSizes then applies per-profile widths read from the registry.
 * While it runs, _isRaiseColSizeChanged is cleared so that gvQueue_AfterColPosChanged does not
 * save a half-built layout. Closing ends the login session, stores window geometry, closes the
 * remote session and WCF connection, and saves the grid layout last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using V1Common;
using V1Registry;
using ZALBEREN.Globalization;
using ZALBEREN.CustomControls;
using DbLoginLib;
using DbCapCommon;
using SkinSoft.VisualStyler;
using System.Security;

using admField = DbCapAdmin.FieldData;
using admQueueEntry = DbCapAdmin.QueueEntryData;
using admTag = DbCapAdmin.TagData;
namespace DbCapAdmin {
	public partial class frmMain : BaseForm {

		#region Methods from Designer

		/// <summary>
		/// Applies stored widths to the bound grid columns and tags each column with the marker
		/// used to build its registry key. Nothing happens when the grid has no data source yet.
		/// </summary>
		private void RebuildGridViewColumnSizes() {
			if (gvQueue.DataSource == null)
				return;
			// suspend intermediate column grid changed
			_isRaiseColSizeChanged = false;

			int size = 0;
			string field, key;
			// The profile name is appended directly to the base key, so profile "A" reads from
			// ...\LineColumns\A, and with no profile the base key with its trailing backslash is
			// used.
			string reg_base = @"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm\LineColumns\";
			if (m_profileName != null && m_profileName != "")
				reg_base += m_profileName;

			// Fill column sizes
			field = "#~DocId~#";
			// The key is the marker plus "_Width", e.g. "#~DocId~#_Width", with 45 passed to the
			// lookup as the default width.
			key = field + "_Width";
			size = RegEdit.GetSetting(reg_base, key, 45);
			gvQueue.DisplayLayout.Bands[0].Columns["DocId"].Width = size;
			// Tag keeps the same marker that built the key, so a column's width can be matched
			// back to its registry entry.
			gvQueue.DisplayLayout.Bands[0].Columns["DocId"].Tag = field;


			field = "#~Status~#";
			key = field + "_Width";
			size = RegEdit.GetSetting(reg_base, key, 80);
			gvQueue.DisplayLayout.Bands[0].Columns["Status"].Width = size;
			gvQueue.DisplayLayout.Bands[0].Columns["Status"].Tag = field;


			field = "#~Pages~#";
			key = field + "_Width";
			size = RegEdit.GetSetting(reg_base, key, 45);
			gvQueue.DisplayLayout.Bands[0].Columns["Pages"].Width = size;
			gvQueue.DisplayLayout.Bands[0].Columns["Pages"].Tag = field;

			// Build additional Template Columns
			if (m_serverVersion >= 108) {
				field = "#~Primary_Template_Refs~#";
				key = field + "_Width";
				size = RegEdit.GetSetting(reg_base, key, 45);
				gvQueue.DisplayLayout.Bands[0].Columns["Primary_Template_Refs"].Width = size;
				gvQueue.DisplayLayout.Bands[0].Columns["Primary_Template_Refs"].Tag = field;

				field = "#~Secondary_Template_Refs~#";
				key = field + "_Width";
				size = RegEdit.GetSetting(reg_base, key, 45);
				gvQueue.DisplayLayout.Bands[0].Columns["Secondary_Template_Refs"].Width = size;
				gvQueue.DisplayLayout.Bands[0].Columns["Secondary_Template_Refs"].Tag = field;

				field = "#~Template_Type_Descriptions~#";
				key = field + "_Width";
				size = RegEdit.GetSetting(reg_base, key, 45);
				gvQueue.DisplayLayout.Bands[0].Columns["Template_Type_Descriptions"].Width = size;
				gvQueue.DisplayLayout.Bands[0].Columns["Template_Type_Descriptions"].Tag = field;
			}

			if (m_profile == null)
				return;

			// Build Additional Field Columns
			foreach (admField fld in m_profile.Fields) {
				if (DisplayField(fld)) {
					field = fld.Name;
					key = field + "_Width";
					size = RegEdit.GetSetting(reg_base, key, 50);
					gvQueue.DisplayLayout.Bands[0].Columns[fld.DisplayName].Width = size;
					gvQueue.DisplayLayout.Bands[0].Columns[fld.DisplayName].Tag = field;
				}
			}

			//resume raising column grid changed events
			_isRaiseColSizeChanged = true;
		}

		/// <summary>
		/// Rebuilds the grid's data table from scratch and binds it. Column order here is the order
		/// ResetColumns later uses for visible positions: RedMarked, QueueName, DocId, Status,
		/// Pages, then the template columns and the field columns.
		/// </summary>
		private void CreateGridViewColumns() {
			_dataTable = new DataTable("DbCaptureDocument");

			DataColumn prop = new DataColumn("RedMarked", Type.GetType("System.Boolean"));
			// RedMarked is a hidden data-only flag; the accept-all command reads it to skip
			// flagged rows.
			prop.ColumnMapping = MappingType.Hidden;
			_dataTable.Columns.Add(prop);

			prop = new DataColumn("QueueName", Type.GetType("System.String"));
			_dataTable.Columns.Add(prop);

			prop = new DataColumn("DocId", Type.GetType("System.Int32"));
			_dataTable.Columns.Add(prop);

			prop = new DataColumn("Status", Type.GetType("System.String"));
			_dataTable.Columns.Add(prop);

			prop = new DataColumn("Pages", Type.GetType("System.Int32"));
			_dataTable.Columns.Add(prop);

			// Additional Template columns
			if (m_serverVersion >= 108) {
				prop = new DataColumn("Primary_Template_Refs", Type.GetType("System.String"));
				_dataTable.Columns.Add(prop);

				prop = new DataColumn("Secondary_Template_Refs", Type.GetType("System.String"));
				_dataTable.Columns.Add(prop);

				prop = new DataColumn("Template_Type_Descriptions", Type.GetType("System.String"));
				_dataTable.Columns.Add(prop);
			}

			if (m_profile != null) {
				Type colType;
				DataColumn fieldColumn;
				foreach (admField field in m_profile.Fields) {
					// Every displayed field starts as a String column. REAL_NUM and SIGNED_NUM
					// fields become Decimal so they sort numerically, and date fields may be
					// switched to DateTime by UpdateDateTimeColumns before binding.
					colType = Type.GetType("System.String");
					if (DisplayField(field)) {
						if (field.DataType == (int)ValueFactory.FieldType.REAL_NUM
							|| field.DataType == (int)ValueFactory.FieldType.SIGNED_NUM)
							colType = Type.GetType("System.Decimal");

						fieldColumn = new DataColumn(field.DisplayName, colType);
						// Entries without a value for a field hold null in that cell.
						fieldColumn.AllowDBNull = true;

						_dataTable.Columns.Add(fieldColumn);
					}
				}
			}

			// Unbinding before UpdateDateTimeColumns lets it change column types while the table
			// is not bound and still holds no rows.
			gvQueue.DataSource = null; // Addresses refresh problem with new serer > 108
			UpdateDateTimeColumns();
			gvQueue.DataSource = _dataTable;

			#region column width (field value) from xml
			// Initialize Settings with Defaults
			bool flagTemplateTypeDescription = false;
			bool flagPrimaryTemplated = false;
			bool flagSecondaryTemplated = false;
			bool resetColumns = false;

			if (m_serverVersion >= 108) {
				var gridlayout = new Infragistics.Win.UltraWinGrid.UltraGridLayout();
				// A missing file or any exception while loading leaves the flags false, so the
				// layout is reset. For example, a layout saved without the three template columns
				// makes resetColumns true.
				try {
					var gridPropertiesFile = GetGridPropertiesXMLFile();
					if (File.Exists(gridPropertiesFile)) {
						gridlayout.LoadFromXml(gridPropertiesFile, Infragistics.Win.UltraWinGrid.PropertyCategories.Bands |
							Infragistics.Win.UltraWinGrid.PropertyCategories.SortedColumns);
						foreach (var column in gridlayout.Bands[0].Columns) {
							if (column.Key == "Primary_Template_Refs") {
								flagPrimaryTemplated = true;
							}

							if (column.Key == "Secondary_Template_Refs") {
								flagSecondaryTemplated = true;
							}

							if (column.Key == "Template_Type_Descriptions") {
								flagTemplateTypeDescription = true;
							}
						}
					}
				} catch {
				}
				resetColumns = !flagPrimaryTemplated || !flagSecondaryTemplated || !flagTemplateTypeDescription;
			}

			// String columns are left-aligned. Columns of every other type (Int32, Decimal,
			// DateTime, Boolean) are right-aligned.
			foreach (var column in gvQueue.DisplayLayout.Bands[0].Columns) {
				if (column.DataType == typeof(string))
					column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
				else
					column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			}

			// Keeps the RedMarked flag out of the column chooser so the user cannot unhide it.
			if (gvQueue.DisplayLayout.Bands[0].Columns.Exists("RedMarked"))
				gvQueue.DisplayLayout.Bands[0].Columns["RedMarked"].ExcludeFromColumnChooser = Infragistics.Win.UltraWinGrid.ExcludeFromColumnChooser.True;

			if (resetColumns) {
				ResetColumns();
			}
			#endregion
		}

		/// <summary>
		/// Gets the name of the grid view properties XML file.
		/// </summary>
		/// <returns></returns>
		private string GetGridPropertiesXMLFile() {
			// Builds the per-user layout path: the roaming application data folder, a vendor
			// folder, then a folder named after the entry assembly, ending in frmMain.gvQueue.xml.
			// The path is only built; whether the file exists is checked by the caller.
			string userData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string v1 = Path.Combine(userData, "ElviRa");
			string app = Assembly.GetEntryAssembly().GetName().Name;
			string appPath = Path.Combine(v1, app);
			string tempPath = Path.Combine(appPath, "frmMain.gvQueue.xml");
			return tempPath;
		}

		/// <summary>
		/// Restores the default layout. Each column gets its table index as visible position and is
		/// unhidden, then the layout is saved. RedMarked keeps its index 0 but is skipped, so
		/// QueueName gets position 1. The loop skips RedMarked, so it stays hidden.
		/// </summary>
		private void ResetColumns() {
			for (int i = 0; i < gvQueue.DisplayLayout.Bands[0].Columns.Count; i++) {
				if (gvQueue.DisplayLayout.Bands[0].Columns[i].Key != "RedMarked") {
					gvQueue.DisplayLayout.Bands[0].Columns[i].Header.VisiblePosition = i;
					gvQueue.DisplayLayout.Bands[0].Columns[i].Hidden = false;
				}
			}
			gvQueue.SaveLayout();
		}

		/// <summary>
		/// Promotes date fields to DateTime columns only when every non-empty value among the
		/// entries of the selected tree node parses with Convert.ToDateTime. If the queue is empty,
		/// nothing is promoted and the columns stay String.
		/// </summary>
		private void UpdateDateTimeColumns() {
			if (m_queue.Count == 0)
				return;

			bool colValid;
			foreach (admField fld in m_profile.Fields) {

				if (DisplayField(fld)) {
					if (fld.DataType == (int)ValueFactory.FieldType.DATE || fld.DataType == (int)ValueFactory.FieldType.DATETIME_TZ) {
						colValid = true;
						foreach (admQueueEntry qe in m_queue) {
							// Only entries belonging to the selected node are checked, so values
							// in other queues do not affect the column type.
							if (m_queue.IsMember(m_selectedNodeTag, qe)) {
								admTag tag = qe.Document.FindTag(fld.Name);
								if (tag != null && !string.IsNullOrEmpty(tag.Value)) {

									try {
										// A value such as "n/a" throws here. The break leaves only
										// this entry loop, the column stays String, and the next
										// field is still examined.
										Convert.ToDateTime(tag.Value.ToString());
									} catch {
										colValid = false;
										break;
									}
								}
							}
						}
						if (colValid) {
							_dataTable.Columns[fld.DisplayName].DataType = Type.GetType("System.DateTime");
						}
					}
				}
			}
		}

		/// <summary>
		/// After the form is first shown, status messages from the login library are routed to
		/// UpdateStatus and the timer is started.
		/// </summary>
		private void frmMain_Shown(object sender, EventArgs e) {
			m_dblilogon.updateStatus += new DbLoginLib.Util.UpdateStatus(this.UpdateStatus);

			// Turn on the Timer
			timer.Enabled = true;
		}

		/// <summary>
		/// Ends the login session when DbLogin is in use, then persists window settings under the
		/// MainForm key. Position and size are saved only in Normal state, so maximized bounds
		/// never replace the restore bounds. The state is skipped when minimized, so the next start
		/// does not open minimized.
		/// </summary>
		private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
			if (UseDbLogin())
				m_dblilogon.EndSession();

			if (WindowState == FormWindowState.Normal) {
				RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm", "Left", this.Left);
				RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm", "Top", this.Top);
				RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm", "Width", this.Width);
				RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm", "Height", this.Height);
			}
			RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm", "TreeWidth", ultraPanelLeft.Width);
			if (WindowState != FormWindowState.Minimized)
				RegEdit.SaveSetting(@"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm", "State", (int)WindowState);

			string error = "";

			// The remote session is only closed when the connection is not faulted.
			if (!ClientIf.ConnectionFaulted)
			{
				ClientIf.TryCloseSession(m_remoteClient, ref error);
			}

            this.CloseWCFConnection(m_wcfconnection);
			
			// Saves the grid layout last, after the connections are closed.
			gvQueue.SaveLayout();
		}

		/// <summary>
		/// Closes the WCF client only when it exists and the shared connection-faulted flag is
		/// clear.
		/// </summary>
		private void CloseWCFConnection(wcfClientService objwcfconnection)
		{
			if ((objwcfconnection != null) && !ClientIf.ConnectionFaulted)
			{
				objwcfconnection.Close();
			}
		}

		/// <summary>
		/// Dispatches on the tool key. Menu (mni), toolbar (tbi/btn) and context menu (cmi) keys
		/// that share a case run the same action, and unknown keys do nothing.
		/// </summary>
		private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e) {
			DialogResult reply;

			switch (e.Tool.Key) {
				#region File
				case "mniExit":
					Application.Exit();
					break;
				#endregion

				#region Edit
				case "mniSelectAll":
				case "tbiSelectAll":
					SelectAll();
					break;
				case "tbiSelectNone":
				case "btnDeselectAll":
					SelectNone();
					break;
				case "mniShowHiddenFields":
					ShowHiddenFields();
					break;
				case "mniShowAll":
					ShowAllDocuments();
					break;
				case "mniRefresh":
				case "tbiRefresh":
					RefreshData();
					// After a refresh, the status bar shows the document count reported by the
					// login library.
					sbMain.Panels["documentCount"].Text = m_dblilogon.GetDocCount();
					MakeTreeViewActiveControl();
					break;
				#endregion

				#region Administration
				case "mniServerConnection":
					ServerConnection();
					SetWindowsCaption();
					break;
				case "btnAcceptAllOK":
					// Needs a Yes confirmation. The current selection and active row are then
					// cleared, every row whose RedMarked is false is selected, and AcceptSelection
					// processes that set.
					reply = MessageBox.Show(MessageFactory.GetString("AcceptAllOK"), MessageFactory.GetString("ConfirmAccept"), MessageBoxButtons.YesNo);
					if (reply != System.Windows.Forms.DialogResult.Yes)
						break;
					gvQueue.Selected.Rows.Clear();
					gvQueue.ActiveRow = null;

					List<Infragistics.Win.UltraWinGrid.UltraGridRow> ugRows = new List<Infragistics.Win.UltraWinGrid.UltraGridRow>();

					foreach (Infragistics.Win.UltraWinGrid.UltraGridRow ugRow in gvQueue.Rows) {
						if (!(bool)ugRow.GetCellValue("RedMarked")) {
							ugRows.Add(ugRow);
						}
					}

					gvQueue.Selected.Rows.AddRange(ugRows.ToArray());
					AcceptSelection();
					break;
				case "mniAccept":
				case "cmiAccept":
					AcceptSelection();
					break;
				case "mniPutOnHold":
				case "cmiPutOnHold":
					OnHoldOnSelection();
					break;
				case "mniReinstate":
				case "cmiReinstate":
					ReinstateSelection();
					break;
				case "mniRevalidate":
				case "cmiRevalidate":
					ValidateSelection();
					break;
				case "mniReidentify":
				case "cmiReidentify":
					ReidentifyAndExtractSelection();
					break;
				case "mniReprocess":
				case "cmiReprocess":
					ReprocessSelection();
					break;
				case "mniResetQueue":
					RefreshResetDataOnAllEntries();
					break;
				case "mniReprocessFailedEntries":
					RefreshResetDataOnFailedEntries();
					break;
				case "mniDocumentLockMaintenance":
					// The queue refresh timer is disabled while the modal dialog is open, and
					// SetTimer is called once it closes. Other dialog commands below follow the
					// same pattern.
					tmqueuerefresh.Enabled = false;
					DocumentLockMaintenance();
					SetTimer();
					break;
				#endregion

				#region Help
				case "mniAbout":
				case "btnAbout":
					tmqueuerefresh.Enabled = false;
					HelpAbout();
					SetTimer();
					break;
				case "mniHelp":
					HelpFile.GetHelp(this, "3", "", e.Tool.Key);
					break;
				#endregion

				#region Tools
				case "tbiProperties":
				case "mniOptions":
					tmqueuerefresh.Enabled = false;
					Properties();
					SetTimer();
					MakeTreeViewActiveControl();
					break;
				#endregion

				#region Document Processing
				case "tbiOpenNextDocument":
					ViewNextDocument();
					break;
				case "cmiViewDocument":
					ViewSelectedDocument(false);
					break;
				case "cmiViewNextDocument":
					ViewSelectedDocument(true);
					break;
				case "cmiShowOnHoldReason":
					ShowOnHoldReasonSelection();
					break;
				case "cmiShowHideEmptySubFolders":
					// Hide/Show all subfolders with zero documents
					emptyFolderShow = !emptyFolderShow;
					UpdateTreeView();
					break;
				case "cmiDelete":
					DeleteSelection();
					break;
				#endregion

				#region DbLogin
				case "mniChangeEnvironment":
				case "btnChangeEnvironment":
					tmqueuerefresh.Enabled = false;
					// Dialog inputs are passed as a Hashtable keyed by name. The ChangeEnvironment
					// handler is attached before showing, so the dialog can switch the
					// environment, and the success message reads m_runningEvn afterwards.
					m_hasParam = new Hashtable();
					m_hasParam.Add("UserName", m_username);
					m_hasParam.Add("CurrEnv", m_runningEvn);
					m_hasParam.Add("DefaultEnv", m_dblilogon.GetCurDefaultEnv());
					m_hasParam.Add("AppName", APPLICATION_NAME);
					m_hasParam.Add("CurrLanguage", m_runningLanguage);
					frmChangeEnvironment frmChangeEnv = new frmChangeEnvironment(m_hasParam);
					frmChangeEnv.changeEnvironment += new Util.ChangeEnvironment(this.ChangeEnvironment);
					frmChangeEnv.ShowDialog(this);
					if (frmChangeEnv.DialogResult != System.Windows.Forms.DialogResult.OK)
						UpdateStatus(MessageFactory.GetString("NoChange"));
					else
						UpdateStatus(MessageFactory.GetString("NewEnvironment") + " " + m_runningEvn);
					SetWindowsCaption();
					SetTimer();
					break;
				case "mniChangeUser":
				case "btnChangeUser":
					tmqueuerefresh.Enabled = false;
					// The user name is captured before re-login. Environment, language and tree
					// are reloaded only if the name differs afterwards; otherwise "NoChange" is
					// reported.
					string prevName = m_dblilogon.GetUserName();
					// reLogin
					LogbackInSelection();
					EnableChangePassword();
					if (prevName != m_dblilogon.GetUserName()) {
						m_runningEvn = m_dblilogon.GetStartupEnvironment();
						sbMain.Panels["environment"].Text = m_runningEvn;
						ChangeLanguage(m_dblilogon.GetCurLanguage(m_runningEvn));
						UpdateStatus(MessageFactory.GetString("NewUser"));
						UpdateTreeView();
					}
					else
						UpdateStatus(MessageFactory.GetString("NoChange"));

					SetWindowsCaption();
					SetTimer();
					break;
				case "mniChangeLanguage":
				case "btnChangeLanguage":
					tmqueuerefresh.Enabled = false;
					m_hasParam = new Hashtable();
					m_hasParam.Add("UserName", m_username);
					m_hasParam.Add("EnvName", m_runningEvn);
					m_hasParam.Add("CurrLanguage", m_runningLanguage);
					m_hasParam.Add("DefaultLanguage", m_dblilogon.GetCurLanguage(m_runningEvn));
                    m_hasParam.Add("LanguageList", System.Configuration.ConfigurationManager.AppSettings["LanguageList"]);
					frmChangeLanguage frmChangeLang = new frmChangeLanguage(m_hasParam);
					frmChangeLang.changeLanguage += new Util.ChangeLanguage(this.ChangeLanguage);
					frmChangeLang.ShowDialog(this);
					if (frmChangeLang.DialogResult != System.Windows.Forms.DialogResult.OK)
						UpdateStatus(MessageFactory.GetString("NoChange"));
					else {
						string str;
						// An empty m_runningLanguage means the Windows default language. Any other
						// value is looked up as a message key to get its display name.
						if (m_runningLanguage == "")
							str = MessageFactory.GetString("UseWindowsDefault");
						else
							str = MessageFactory.GetString(m_runningLanguage);
						UpdateStatus(MessageFactory.GetString("NewLanguage") + " - " + str);
					}
					SetWindowsCaption();
					SetTimer();
					break;
				case "mniChangePassword":
				case "btnChangePassword":
					break;
				case "btnCurrentStatus":
					tmqueuerefresh.Enabled = false;
					m_hasParam = new Hashtable();
					m_hasParam.Add("UserName", m_dblilogon.GetUserName());
					m_hasParam.Add("CurEnvName", m_runningEvn);
					m_hasParam.Add("DefaultEnvName", m_dblilogon.GetCurDefaultEnv());
					m_hasParam.Add("CurrLanguage", m_runningLanguage);
					m_hasParam.Add("DefaultLanguage", m_dblilogon.GetCurLanguage(m_runningEvn));
					frmCurrentStatus frmCurStatus = new frmCurrentStatus(m_hasParam);
					frmCurStatus.ShowDialog(this);
					SetTimer();
					break;
				#endregion
				
				#region Template Manager
				case "mniTemplateManager":
					// Template Manager needs server version 107 or later; below that, only a
					// warning is shown.
					if (m_serverVersion < 107) {
						WarningAlert("Template Manager", "DbCapComms server version does not support functionality.");
						break;
					}
					TMGui();
					break;
				#endregion

				case "mniRestoreDefaultColumns":
					ResetColumns();
					break;
				case "mnihelpSessionProperties":
					// Shows the profile, server, port, user and environment of the current session
					// in an information box.
					InformationAlert(MessageFactory.GetString("Session_Properties_Title", "Session Details"), GetConnectionString(m_profileName, m_adminserver, m_adminport.ToString(), m_username, m_runningEvn));
					break;
			}
		}

		/// <summary>
		/// Recomputes which Administration, hidden-field, failed-entry and lock-maintenance items
		/// are enabled each time a menu drops down, so they match the currently selected tree node.
		/// </summary>
		private void toolbarsManager_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e) {
			// Enable/Disable items on the Administration Menu depending 
			// on whether the current node selected in the tree view is Active
			SetAdministrationControls();
			SetShowHiddenFieldsControls();

			SetReprocessFailedControls(true);
			SetLockMaintenanceControls(true);
		}
		#endregion

		#region Methods from Main Form Controls

		private void toolbarsManager_ToolValueChanged(object sender, Infragistics.Win.UltraWinToolbars.ToolEventArgs e) {
			// Only the profile combo is handled. Changes are ignored while m_bFormShowing or
			// m_bServerReconnecting is set, and m_profileListChanging is set during
			// ProfileComboChange.
			if (e.Tool.Key == "tbcbProfiles") {
				if (m_bFormShowing) return;
				if (m_bServerReconnecting) return;
				m_profileListChanging = true;
				ProfileComboChange();
				m_profileListChanging = false;
				MakeTreeViewActiveControl();
			}
		}

		#endregion


		#region Methods from Main Form Behavior

		private void gvQueue_MouseDown(object sender, MouseEventArgs e) {
			Infragistics.Win.UIElement element = null;
			// Only a right-click hit-tests. For any other button, element stays null and nothing
			// happens.
			if (e.Button == MouseButtons.Right) {
				element = gvQueue.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
			}
			if (element != null) {
				Infragistics.Win.UltraWinGrid.UltraGridRow row =
					element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow)) as Infragistics.Win.UltraWinGrid.UltraGridRow;
				if (row != null && row.IsDataRow) {
					// A right-click moves a single selection, or none, to the clicked row. A
					// multi-row selection is kept, so the context menu acts on all of its rows.
					if (gvQueue.Selected.Rows.Count <= 1) {
						gvQueue.Selected.Rows.Clear();
						row.Selected = true;
						row.Activate();
					}
					// show menu here
					toolbarsManager.ShowPopup("contextMenu");
					SetAdministrationControls();
				} else {
					// column right-click, pop up the context menu for columns
					Infragistics.Win.UltraWinGrid.UltraGridColumn column =
					element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridColumn)) as Infragistics.Win.UltraWinGrid.UltraGridColumn;
					// A right-click on a column header opens the column menu, but only for server
					// version 108 or later.
					if (column != null) {
						if (m_serverVersion >= 108)
							toolbarsManager.ShowPopup("contextColumnMenu");
					}
				}
			}
		}


		private void gvQueue_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e) {
			ViewSelectedDocument(false);
		}

		/// <summary>
		/// A plain Enter opens the selected document. With Shift, Alt or Ctrl held, the key is
		/// ignored here.
		/// </summary>
		private void gvQueue_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Enter && !e.Shift && !e.Alt && !e.Control)
				ViewSelectedDocument(false);
		}

		/// <summary>
		/// Starts a move drag of the selected rows only from To-Be-Checked or On-Hold nodes, and
		/// only if the access level allows state changes.
		/// </summary>
		private void gvQueue_SelectionDrag(object sender, CancelEventArgs e) {
			bool rm = false;
			bool oh = false;

			if (!AdminChangeDbcStateAllowedInAccessLevel())
				return;

			// Tags that start with "TBC" count only when longer than three characters, so "TBC1"
			// qualifies but "TBC" alone does not. Tags that start with "ONHOLD" likewise need more
			// than six characters.
			if (m_selectedNodeTag == "TO_BE_CHECKED")
				rm = true;
			else if (m_selectedNodeTag.Length > 3 && m_selectedNodeTag.Substring(0, 3) == "TBC")
				rm = true;

			if (m_selectedNodeTag == "ON_HOLD")
				oh = true;
			else if (m_selectedNodeTag.Length > 6 && m_selectedNodeTag.Substring(0, 6) == "ONHOLD")
				oh = true;

			if (oh) {
				bool sel = false, accept = false, rei = false, aut_rev = false;
				bool min_rev = false, def_rev = false, ext = false, usr_rei = false;
				// From an On-Hold node, dragging also requires the reinstate command to be enabled
				// for the current user.
				AdministratorCommandsEnabled(ref sel, ref accept, ref rei, ref aut_rev, ref min_rev, ref def_rev, ref ext, ref usr_rei);
				if (!rei)
					return;
			}

			if (rm || oh)
				gvQueue.DoDragDrop(gvQueue.Selected.Rows, DragDropEffects.Move);
		}
		/// <summary>
		/// Each column move saves the layout, except while RebuildGridViewColumnSizes has suspended
		/// saving.
		/// </summary>
		private void gvQueue_AfterColPosChanged(object sender, Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs e) {
			if (_isRaiseColSizeChanged)
				gvQueue.SaveLayout();
		}

		/// <summary>
		/// The tree accepts every drag with the Move effect, whatever data is being dragged.
		/// </summary>
		private void tvQueue_DragEnter(object sender, DragEventArgs e) {
			e.Effect = DragDropEffects.Move;
		}

		#endregion
	}
}
