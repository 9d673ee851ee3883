/*
 * Manages the queue window's tree, its document grid and the delete and state-change actions on
 * the selected grid rows, all working on the shared queue snapshot in m_queue and the profile in
 * m_profile. The tree has a ROOT node with one child per nodeTypes name, and under TO_BE_CHECKED
 * and ON_HOLD one child per visible dbc state, keyed "TBC"+state and "ONHOLD"+state.
 * SetNodeCaption, GetTargetDbcState and GetQueueNameType parse those keys back into states.
 * UpdateTreeViewWithDbcStates must create the state children before UpdateTreeView can caption
 * them. UpdateGridView fills the grid with the m_queue entries that belong to m_selectedNodeTag,
 * then restores the user's saved column layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZALBEREN.Globalization;
using DbCapCommon;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

using admDocument = DbCapAdmin.DocumentData;
using admField = DbCapAdmin.FieldData;
using admProfile = DbCapAdmin.ProfileData;
using admQueueEntry = DbCapAdmin.QueueEntryData;
using admTag = DbCapAdmin.TagData;
using admdbcStateData = DbCapAdmin.dbcStateData;
namespace DbCapAdmin
{
	/// <summary>
	/// Screen which contains tree of DbCapture queues (left pane) and view of queue
	/// contents (right pane).
	/// </summary>
	public partial class frmMain : BaseForm
	{
		/// <summary>
		/// Delete the sleected items
		/// </summary>
		private void bulkClientDeleteSelection()
		{
			// Counts failed documents; it is passed to ErrorConcatenate as the running position
			// and decides at the end whether a warning is shown.
			int count = 0;
			string errmsg = "";
			int	resultcode = 0;
			string resultarg = "";
			int specificErrorCode = 0;
			string errlist = "";

			// Each selected row comes back as a string array that must hold exactly two elements
			// for ExtractQueueId to decode.
			List<string[]> docids = GetSelectedRows();
			
			// there must be something selected before we can go further...
			if (docids.Count == 0) 
				return;

			// user input - if they choose Cancel, we are done
			frmEnterReason dlg = new frmEnterReason(MessageFactory.GetString("DeletePrompt_Title"));			// v1.07+
			// The dialog offers the profile's delete reasons, and the chosen dlg.Reason is sent
			// with every document's delete request.
			dlg.Reasons = m_profile.DeleteReasons;
			dlg.ShowDialog();
			if (dlg.OkClicked == false)			
			{
				return;
			}

			// The range is the number of selected rows, and the value is advanced at the top of
			// each pass, so rows that are skipped as invalid still move the bar.
			frmProgress frm = new frmProgress();
			frm.min = 0;
			frm.max = docids.Count;
			frm.Text = MessageFactory.GetString("DELETE", "Delete");
			// A single-document delete shows no progress window; the wait cursor is toggled around
			// the server call instead.
			if (docids.Count > 1)
				frm.Show();

			foreach (string[] docid in docids)
			{
				int id = 0;
				int reason = 0;
				frm.value = frm.value + 1;

				if (docid.Length != 2)
				{
					// id has not been extracted yet, so this failure is recorded against id 0.
					errlist = ErrorConcatenate(id.ToString(), count, "Invalid data passed", errlist);
					count++;	
					continue;
				}

				if (!ExtractQueueId(docid, ref id, ref reason))
				{
					errlist = ErrorConcatenate(id.ToString(), count, "Invalid data passed", errlist);
					count++;	
					continue;
				}

				// The first placeholder receives the literal text [Percent] rather than a computed
				// number; the second receives the document id.
				frm.progtext = string.Format(MessageFactory.GetString("Admin_Progress_DocProcess", "Completed {0}%. Processing document {1}."), "[Percent]", id);
				frm.Refresh();

				bool delete_result = false;
				// Servers at version 107 or above use the overload that returns lock details and
				// result data, which LockedOutMessage turns into the error text; older servers
				// write the message straight into errmsg.
				if (m_serverVersion >= 107)
				{
					string resultdata = "";
					Array resultlock = null;
					
					if (docids.Count == 1) // hourglass on if deleting single from toolbar delete
						WaitCursorEnabled(true);

					bool delete_allowed = false;
					// From version 111, a delete is allowed only when TryGetDocumentChangeFlag
					// returns false for the entry's state and reject flag. If the entry is not
					// found in m_queue, delete_allowed stays false and the document is reported as
					// already processed.
					if (m_serverVersion >= 111)
					{
						Cursor = Cursors.WaitCursor;
						admQueueEntry qe = m_queue.FindQueueEntry(id);
						if (qe != null)
						{
							string changedflag = "";

							// do not delete this document if the changed flag has been set. document will instead fail
							delete_allowed = !ClientIf.TryGetDocumentChangeFlag(m_remoteClient, id, qe.DBCState, qe.Reject, ref changedflag);
						}
						Cursor = Cursors.Default;
					}
					else
					{
						delete_allowed = true;
					}

					if (delete_allowed)
					{
						delete_result = ClientIf.TryDeleteDocument(m_remoteClient, id, dlg.Reason, ref resultlock, ref resultcode, ref resultarg, ref specificErrorCode, ref resultdata);

						if (docids.Count == 1) // hourglass off if deleting single from toolbar delete
							WaitCursorEnabled(false);
						if (delete_result == false)
						{
							// errmsg is kept for the failure branch below, where it goes into
							// errlist.
							errmsg = LockedOutMessage(id, (string[])resultlock, resultdata);
						}
					}
					else
					{
						// A refused document counts as an error, and continue skips the DoEvents
						// and cancel check for this pass.
						errlist = ErrorConcatenate(id.ToString(), count, "Request rejected. Document has already been processed.", errlist);
						count++;
						continue;
					}
				}
				else
				{
					if (docids.Count == 1) // hourglass on if deleting single from toolbar delete
						WaitCursorEnabled(true);

					delete_result = ClientIf.TryDeleteDocument(m_remoteClient, id, dlg.Reason, ref resultcode, ref resultarg, ref specificErrorCode, ref errmsg);

					if (docids.Count == 1) // hourglass off if deleting single from toolbar delete
						WaitCursorEnabled(false);
				}

				// A call that returns false is a failure, and so is a call that returns true while
				// resultcode is non-zero or specificErrorCode is anything other than -1.
				if (delete_result == false)
				{
					errlist = ErrorConcatenate(id.ToString(), count, errmsg, errlist);
					count++;
				}
				else if (resultcode != 0 || specificErrorCode != -1)
				{
					// err. items not already existing - if workstation does not internally
					// throw exeption on errors, this is how it is notified
					// (only respond if there is something to tell)
					if (resultarg != null && resultarg != "")
						errmsg = resultarg;
					errlist = ErrorConcatenate(id.ToString(), count, errmsg, errlist);
					count++;
				}

				// Pumping messages lets the progress form repaint and lets its cancel button set
				// bCancelled. A cancel stops the loop after the current document and leaves the
				// rest untouched.
				System.Windows.Forms.Application.DoEvents();

				if(frm.bCancelled == true)
				{
					break;
				}

			}

			// The screen is refreshed even when the run was cancelled or every delete failed, so
			// the grid shows the server's current state.
			frm.Close();

			// update screen
			RefreshData();

			// error notification (if applicable)
			if(count > 0)
			{
				// All failures are shown together in one warning instead of one alert per
				// document.
				WarningAlert(MessageFactory.GetString("DELETE"), errlist);
			}
		}   

		/// <summary>
		/// Delete the sleected items
		/// </summary>
		private void bulkServerDeleteSelection()
		{
			// form list that is too large to parse at server can be trouble...
			List<string[]> docids = GetSelectedRows();
			// Unlike the client-side variant, this path gives no per-document errors, only the
			// single resultarg text from the server.
			string resultarg = "";

			// there must be something selected before we can go further...
			if (docids.Count == 0) return;

			// user input - if they choose Cancel, we are done
			frmEnterReason dlg = new frmEnterReason(MessageFactory.GetString("DeletePrompt_Title"));			// v1.07+
			dlg.Reasons = m_profile.DeleteReasons;
			dlg.ShowDialog();
			if (dlg.OkClicked == false)			// v1.07+
			{
				return;
			}
			string reason = dlg.Reason;

			WaitCursorEnabled(true);
			// The whole selection goes to the server in one request, with no progress window and
			// no cancel; a false result shows resultarg as the warning.
			bool delete_result = ClientIf.TryDeleteDocuments(m_remoteClient, docids, reason, ref resultarg);
			WaitCursorEnabled(false);

			if (delete_result == false)
			{
				WarningAlert(MessageFactory.GetString("DELETE"), resultarg);
			}

			// update screen
			RefreshData();
		}

		/// <summary>
		/// Rebuilds the tree from scratch. The ROOT node gets one child per nodeTypes name, and
		/// both its key and its Tag are the enum name, so later lookups through Enum.GetName and
		/// the tag comparisons in GetQueueNameType find them. The captions are localized.
		/// </summary>
		private void BuildNodeTree()
		{
			UltraTreeNode objUltraTreeNode = null;
			UltraTreeNode objMainNode = null;

			tvQueue.Nodes.Clear();


			objMainNode = tvQueue.Nodes.Add("ROOT", MessageFactory.GetString("ROOT"));
			objMainNode.Tag = "ROOT";

			foreach (string strNodeName in Enum.GetNames(typeof(nodeTypes)))
			{
				objUltraTreeNode = tvQueue.Nodes["ROOT"].Nodes.Add(strNodeName, MessageFactory.GetString(strNodeName));
				objUltraTreeNode.Tag = strNodeName;	
			}

			// Expanding the root here shows all the top-level queue nodes. Their state children
			// are added later by UpdateTreeViewWithDbcStates.
			objMainNode.ExpandAll();
		}

		private void UpdateTreeView()
		{
			// Captions are refreshed in place, which keeps the existing nodes, their selection and
			// their expansion.
			tvQueue.Nodes["ROOT"].Text = MessageFactory.GetString("ROOT");
			foreach (string strNodeName in Enum.GetNames(typeof(nodeTypes)))
			{
				SetNodeCaption(strNodeName);
			}

			// The per-state children under TO_BE_CHECKED and ON_HOLD carry their "TBC"/"ONHOLD"
			// key in Tag, and SetNodeCaption parses that key to find the state's message and
			// count.
			foreach (UltraTreeNode objNode in tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED)].Nodes)
			{
				SetNodeCaption(objNode.Tag.ToString());
			}
			foreach (UltraTreeNode objNode in tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.ON_HOLD)].Nodes)
			{
				SetNodeCaption(objNode.Tag.ToString());
			}
			tvQueue.Nodes["ROOT"].BringIntoView(true);

			// With emptyFolderShow every node is shown and the tree is expanded. Otherwise only
			// the state children are hidden when their count is 0, and the top-level nodes keep
			// their current visibility.
			if(emptyFolderShow == true)
			{
				foreach (string strNodeName in Enum.GetNames(typeof(nodeTypes)))
				{
					tvQueue.Nodes["ROOT"].Nodes[strNodeName].Visible = true;
					foreach (UltraTreeNode objNode in tvQueue.Nodes["ROOT"].Nodes[strNodeName].Nodes)
					{
						objNode.Visible = true;
					}
				}
				tvQueue.ExpandAll();
			}
			else
			{
				foreach (string strNodeName in Enum.GetNames(typeof(nodeTypes)))
				{
					if(tvQueue.Nodes["ROOT"].Nodes[strNodeName].Nodes.Count > 0)
					{
						foreach (UltraTreeNode objNode in tvQueue.Nodes["ROOT"].Nodes[strNodeName].Nodes)
						{
							string strNodeNodeName = objNode.Tag.ToString();
							// The second SetNodeCaption call both recaptions the node and returns
							// the count that decides whether the node stays visible.
							int NodeCount = SetNodeCaption(strNodeNodeName);
							if(NodeCount > 0)
							{
								objNode.Visible = true;
							}
							else
							{
								objNode.Visible = false;
							}
						}
					}
				}
			}

			// This is applied after both branches, so the EXPORTED node stays hidden for this
			// access level even when emptyFolderShow is on.
			if(ShowExportedDocumentsInAccessLevel() == false)
			{
				tvQueue.Nodes["ROOT"].Nodes[nodeTypes.EXPORTED.ToString()].Visible = false;
			}
		}

		private void UpdateTreeViewWithDbcStates()
		{
			// dbc-state 0 and 1 are reserved, first user-defined state will be 2, etc.
			UltraTreeNode objToBeCheckedParentNode = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED)];
			UltraTreeNode objOnHoldParentNode = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.ON_HOLD)];
			// Clearing the children first means a repeated call does not try to add duplicate keys
			// when the state list is reloaded.
			objToBeCheckedParentNode.Nodes.Clear();
			objOnHoldParentNode.Nodes.Clear();
			
			UltraTreeNode objUltraTreeNode = null;
			string  strNodeKey = "";

			List<admdbcStateData> objAdmDbcStates = m_queue.DbcStates;
			foreach (admdbcStateData objAdmDbcStateData in objAdmDbcStates)
			{
				// display, add to queue tree
				if (objAdmDbcStateData.Visible == true)
				{

					// For example, state 3 yields the keys "TBC3" and "ONHOLD3". Only states
					// marked Visible get nodes, so hidden states have no tree entry in either
					// branch.
					strNodeKey = "TBC" + objAdmDbcStateData.State;
					objUltraTreeNode = objToBeCheckedParentNode.Nodes.Add(strNodeKey, objAdmDbcStateData.TbcDisplayMessage);
					objUltraTreeNode.Tag = strNodeKey;

					strNodeKey = "ONHOLD" + objAdmDbcStateData.State;
					objUltraTreeNode = objOnHoldParentNode.Nodes.Add(strNodeKey, objAdmDbcStateData.OnHoldDisplayMessage);
					objUltraTreeNode.Tag = strNodeKey;
				}
			}
			// A parent is expanded only when it has state children.
			if (objToBeCheckedParentNode.Nodes.Count > 0)
			{
				objToBeCheckedParentNode.ExpandAll();
			}
			if (objOnHoldParentNode.Nodes.Count > 0)
			{
				objOnHoldParentNode.ExpandAll();
			}
		}


		/// <summary>
		/// Captions one node and returns its document count. It returns 0 when the key is unknown,
		/// its state is not in m_queue, the node is not found or an exception is thrown.
		/// </summary>
		private int SetNodeCaption(string nodeKey)
		{
			int count = 0;
			UltraTreeNode node = null;

			try
			{
				string text = "";
				// The length check rejects a bare "TBC". For example, "TBC12" gives data "12" and
				// state 12, which is looked up in m_queue for its message and count.
				if (nodeKey.Length > 3 && nodeKey.Substring(0, 3) == "TBC")
				{
					string data = nodeKey.Substring(3);
					int dbcState = 0;
					if (int.TryParse(data, out dbcState))
					{
						admdbcStateData objAdmDbcStateData = m_queue.FindDbcState(dbcState);
						if (objAdmDbcStateData != null)
						{
							text = objAdmDbcStateData.TbcDisplayMessage;
							count = objAdmDbcStateData.TcbCount;
							node = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED)].Nodes[nodeKey]; 
						}
					}
				}
				else if (nodeKey.Length > 6 && nodeKey.Substring(0, 6) == "ONHOLD")
				{
					// Same parsing for the on-hold branch: "ONHOLD4" gives state 4.
					string data = nodeKey.Substring(6);
					int dbcState = 0;
					if (int.TryParse(data, out dbcState))
					{
						admdbcStateData objAdmDbcStateData = m_queue.FindDbcState(dbcState);
						if (objAdmDbcStateData != null)
						{
							text = objAdmDbcStateData.OnHoldDisplayMessage;
							count = objAdmDbcStateData.OnHoldCount;
							node = tvQueue.Nodes["ROOT"].Nodes[Enum.GetName(typeof(nodeTypes), nodeTypes.ON_HOLD)].Nodes[nodeKey];
						}
					}
				}
				else if (nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED) ||
						 nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.ON_HOLD) ||
						 nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.BEING_PROCESSED) ||
						 nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_EXPORTED) ||
						 nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.EXPORTED))
				{
					// The five fixed top-level nodes take their caption from the localized string
					// for the node name and their count from the matching m_queue total.
					node = tvQueue.Nodes["ROOT"].Nodes[nodeKey];
					if (nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_CHECKED))
					{
						text = MessageFactory.GetString("TO_BE_CHECKED");
						count = m_queue.ToBeCheckedCount;
					}
					else if (nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.ON_HOLD))
					{
						text = MessageFactory.GetString("ON_HOLD");
						count = m_queue.RejectedCount;
					}
					else if (nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.BEING_PROCESSED))
					{
						text = MessageFactory.GetString("BEING_PROCESSED");
						count = m_queue.BeingProcessedCount;
					}
					else if (nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.TO_BE_EXPORTED))
					{
						text = MessageFactory.GetString("TO_BE_EXPORTED");
						count = m_queue.ToBeExportedCount;
					}
					else if (nodeKey == Enum.GetName(typeof(nodeTypes), nodeTypes.EXPORTED))
					{
						text = MessageFactory.GetString("EXPORTED");
						count = m_queue.ExportedCount;
					}
				}

				if (node == null)
					return 0;

				// While the server reconnect has failed, the caption is shown without a count and
				// is not bold, but the count is still returned to the caller.
				if (m_bServerReconnectFailed == false)
				{
					if (count > 0)
					{
						// For example, a count of 5 turns "On hold" into "On hold (5)", and the
						// node is shown in bold.
						text = text + " (" + count + ")";
					}

					if (count > 0)
					{
						node.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
					} 
					else 
					{
						node.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
					}
				}
				else
				{
					node.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
				}

				node.Text = text;
			}
			catch{}

			// Any exception above is swallowed, and the count reached before it is returned.
			return count;
		}

		/// <summary>
		/// Moves the selected documents to newstate after the user confirms. On No, or when nothing
		/// is selected, the previously selected node is made active again.
		/// </summary>
		private void bulkChangeDbcStateSelection(int newstate, UltraTreeNode objTargetNode)
		{
			string resultarg = "";

			DialogResult rc = MessageBox.Show(MessageFactory.GetString("Inform_ApplyStateChange"), MessageFactory.GetString("Prompt_ChangeDocumentState"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
			if (rc != DialogResult.Yes)
			{
				if (m_selectedNode != null)
				{
					tvQueue.ActiveNode = m_selectedNode;
				}
				return;
			}

			List<string[]> docids = GetSelectedRows();

			if (docids.Count == 0)
			{

				if (m_selectedNode != null)
				{
					tvQueue.ActiveNode = m_selectedNode;
				}
				return;

			}

			WaitCursorEnabled(true);
			bool bSetDbcStateResult = false;
			// All selected documents go to the server in one request. A failure only raises a
			// warning, and the refresh below still runs.
			bSetDbcStateResult = ClientIf.TryChangeDocumentState(m_remoteClient, docids, newstate, ref resultarg);
			WaitCursorEnabled(false);

			if (bSetDbcStateResult == false)
			{
				WarningAlert(MessageFactory.GetString("Prompt_ChangeDocumentState"), resultarg);
			}

			// The selection is moved to the target before RefreshData, so the refresh fills the
			// grid for the target node, which is then activated.
			m_selectedNode = objTargetNode;
			m_selectedNodeTag = objTargetNode.Tag.ToString();

			RefreshData();
			tvQueue.ActiveNode = objTargetNode;
			objTargetNode.Selected = true;
		}

		/// <summary>
		/// Maps a move from one tree node to another onto the dbc state to apply, or 0 when the
		/// move is not allowed. A move is allowed only within the same branch: source "TBC2" to
		/// target "TBC5" gives 5, a move onto the TO_BE_CHECKED parent from "TBC3" gives 1, and
		/// "ONHOLD2" to "TBC5" gives 0.
		/// </summary>
		private int GetTargetDbcState(string strsourcetag, string strtargettag)
		{
			int nTargetDbcState = 0;

			// targets
			int tdbcTargetDbcState= 0;
			string tdbcNodeKeyDbcState = "";
			if (strtargettag == nodeTypes.TO_BE_CHECKED.ToString())
			{
				// internal parent node
				if ((strsourcetag.Length > 3 && strsourcetag.Substring(0, 3) == "TBC") || (strsourcetag == nodeTypes.TO_BE_CHECKED.ToString()))
				{
					nTargetDbcState = 1;
				}
			}
			else
			{
				// user-defined state node
				if (strtargettag.Length > 3 && strtargettag.Substring(0, 3) == "TBC")
				{
					// if source is anywhere in the TBC tree (including TBC parent node)
					if ((strsourcetag.Length > 3 && strsourcetag.Substring(0, 3) == "TBC") || (strsourcetag == nodeTypes.TO_BE_CHECKED.ToString()))
					{
						tdbcNodeKeyDbcState = strtargettag.Substring(3);
						if (int.TryParse(tdbcNodeKeyDbcState, out tdbcTargetDbcState))
							nTargetDbcState = tdbcTargetDbcState;
					}
				}
			}


			// This second block runs separately from the first, but a target matches only one
			// branch, so it never overwrites a state set above.
			if (strtargettag == nodeTypes.ON_HOLD.ToString())
			{
				// internal parent node
				if ((strsourcetag.Length > 6 && strsourcetag.Substring(0, 6) == "ONHOLD") || (strsourcetag == nodeTypes.ON_HOLD.ToString()))
				{
					nTargetDbcState = 1;
				}
			}
			else
			{
				// user-defined states
				if (strtargettag.Length > 6 && strtargettag.Substring(0, 6) == "ONHOLD")
				{
					// if source is anywhere in the ONHOLD tree (including ONHOLD parent node)
					if ((strsourcetag.Length > 6 && strsourcetag.Substring(0, 6) == "ONHOLD") || (strsourcetag == nodeTypes.ON_HOLD.ToString()))
					{
						tdbcNodeKeyDbcState = strtargettag.Substring(6);
						if (int.TryParse(tdbcNodeKeyDbcState, out tdbcTargetDbcState))
							nTargetDbcState = tdbcTargetDbcState;
					}
				}
			}

			return nTargetDbcState;
		}


		/// <summary>
		/// Returns 1 for the to-be-checked branch, 2 for the on-hold branch and 0 for any other
		/// node, based on m_selectedNodeTag. GetQueueNameValue uses the result to pick a display
		/// message.
		/// </summary>
		private int GetQueueNameType()
		{
			if (m_selectedNodeTag == nodeTypes.TO_BE_CHECKED.ToString())
				return 1;
			if (m_selectedNodeTag.StartsWith("TBC"))
				return 1;
			if (m_selectedNodeTag == nodeTypes.ON_HOLD.ToString())
				return 2;
			if (m_selectedNodeTag.StartsWith("ONHOLD"))
				return 2;

			return 0;
		}

		/// <summary>
		/// For qType 0, a missing profile, a profile with no states or an unknown state, the
		/// localized text for the tag is returned, with an empty default. Otherwise the entry's
		/// state in the profile, not in m_queue, supplies the message: for example, qType 2 and
		/// state 4 give state 4's OnHoldDisplayMessage.
		/// </summary>
		private string GetQueueNameValue(int qType, int qState, string tag)
		{
			if (qType == 0)
				return MessageFactory.GetString(tag, "");

			if (m_profile == null)
				return MessageFactory.GetString(tag, "");

			if (m_profile.DbcStates.Count == 0)
				return MessageFactory.GetString(tag, "");

			admdbcStateData dbc = m_profile.DbcStates.Find(x => x.State == qState);
            
            if (dbc == null)
				return MessageFactory.GetString(tag, "");

			if (qType == 1)
				return dbc.TbcDisplayMessage;

			return dbc.OnHoldDisplayMessage;
		}

		/// <summary>
		/// Update the grid that occupies the right hand pane
		/// </summary>
		/// <param name="nodeRefresh"></param>
		private void UpdateGridView(bool nodeRefresh)
		{
			int TemplateType = 0;
			int templatetype = 0;
			int TemplateSubType = 0;
			int templatesubtype = 0;

			// grid layout serialized to memory
			MemoryStream gridlayout = new MemoryStream();
			// The user's layout is saved before CreateGridViewColumns rebuilds the columns, so
			// widths and order survive and can be restored once the table is bound.
			gvQueue.DisplayLayout.Save((Stream)gridlayout, Infragistics.Win.UltraWinGrid.PropertyCategories.All);
			gridlayout.Position = 0;	// reset stream for subsequent Load, following

			// The active DocId is remembered so the same document can be selected again after the
			// rebuild.
			string selectedRow = GetSelectedRow();

			CreateGridViewColumns();

			_dataTable.Clear();

			// only do this if we are successfully connected to a server..
			if(m_bServerReconnectFailed == true)
			{
				// When disconnected, the grid is bound to the empty table, and the layout restore
				// and header captions are skipped.
				gvQueue.DataSource = _dataTable;
				return;
			}

			string strReject = String.Empty;
			// This is computed once because m_selectedNodeTag does not change during the fill.
			int queuenametype = GetQueueNameType();

			foreach (admQueueEntry objqeo in m_queue)		// v1.07+			
			{
				// IsMember keeps only the entries that belong to the selected node, so each node
				// shows just its own documents.
				if (m_queue.IsMember(m_selectedNodeTag, objqeo))
				{
					DataRow dataRow	= _dataTable.NewRow();
					dataRow["DocId"] = objqeo.DocId.ToString();
					dataRow["QueueName"] = GetQueueNameValue(queuenametype, objqeo.DBCState, m_selectedNodeTag);
					dataRow["RedMarked"] = false;
					// if reject and rejectmsg empty, show stuff from db w/s
					if (objqeo.Reject == true)
					{
						string strFailMessage = "";
						string strRejectMsg;
						// With m_usedbase the reject text comes from the entry itself; otherwise
						// GetRejectMessage fetches it for each document.
						if (m_usedbase == true)
						{
							strRejectMsg = objqeo.RejectMsg;
						}
						else
						{
							strRejectMsg = GetRejectMessage(objqeo.DocId, ref strReject);
						}
						// A null strReject shows a warning and stops the rest of the fill.
						if (strReject == null)
						{
							WarningAlert(MessageFactory.GetString("Prompt_GetRejectMessage"), strReject);
							return;
						}

						// A rejected entry in state 0 is labelled as failed, and one in any other
						// state as on hold. For example, the message "bad date" in state 0 gives
						// FAILED:"bad date" in the localized wording.
						if (objqeo.DBCState == 0)
						{
							strFailMessage = MessageFactory.GetString("FAILED") + ":";
						}
						else
						{
						strFailMessage = MessageFactory.GetString("ONHOLD") + ":";
						}
						if (!string.IsNullOrEmpty(strRejectMsg))
							strFailMessage = strFailMessage + "\"" + strRejectMsg + "\"";

						dataRow["Status"] = strFailMessage;
						dataRow["RedMarked"] = true;
					}
					else if (objqeo.DataValid == 0)
					{
						if (!string.IsNullOrEmpty(objqeo.Document.StatusMessage))
						{
							dataRow["Status"] = objqeo.Document.StatusMessage;
						}
						else
						{
							dataRow["Status"] = MessageFactory.GetString("DocValid_SucessState", "OK");
						}
					}
					else if (objqeo.DataValid == 1)
					{
                        dataRow["Status"] = MessageFactory.GetString("Warn") + ":" + InterpretServerMessageLanguageVariant(objqeo.Document.StatusMessage);
                        dataRow["RedMarked"] = true;
					}
                    else if (objqeo.DataValid == 2)
                    {
                        dataRow["Status"] = MessageFactory.GetString("Error") + ":" + InterpretServerMessageLanguageVariant(objqeo.Document.StatusMessage);
                        dataRow["RedMarked"] = true;
                    }
					else
					{
						dataRow["Status"] = objqeo.DataValid.ToString();
					}
					dataRow["Pages"] = objqeo.PageCount.ToString();			

					// The template columns are filled only for servers at version 108 or above,
					// which matches the header captions set after the layout restore.
					if (m_serverVersion >= 108)			
					{
						// An unparsable TemplateType counts as 0. Type 256 shows PrimaryText, any
						// other positive type shows TemplateIdentifier, and anything else shows
						// "-".
						templatetype = int.TryParse(objqeo.TemplateType, out TemplateType) ? TemplateType : 0;
						if (templatetype == 256)
							dataRow["Primary_Template_Refs"] = objqeo.PrimaryText;
						else if (templatetype > 0)
							dataRow["Primary_Template_Refs"] = objqeo.TemplateIdentifier;
						else
							dataRow["Primary_Template_Refs"] = "-";

						if (templatetype == 256 || templatetype > 0)
						{
							templatesubtype = int.TryParse(objqeo.TemplateSubType, out TemplateSubType) ? TemplateSubType : 0;
							if (templatesubtype > 0)
								dataRow["Secondary_Template_Refs"] = objqeo.SecondaryText;
							else
								dataRow["Secondary_Template_Refs"] = "-";
						}
						else
						dataRow["Secondary_Template_Refs"] = "-";

						if (templatetype == 256 || templatetype > 0)
							dataRow["Template_Type_Descriptions"] = objqeo.TemplateDisplayName;
						else
							dataRow["Template_Type_Descriptions"] = "-";

					}
					// When the document's tags line up with the profile fields, they are read by
					// position; otherwise each field's tag is looked up by name.
					if (DocumentMatchesProfile(m_profile, objqeo.Document) == false)
					{
						LoadGridViewColumnsFromNonMatchingProfile(dataRow, objqeo);
					}
					else
					{
						LoadGridViewColumnsFromMatchingProfile(dataRow, objqeo);
					}
 				

					_dataTable.Rows.Add(dataRow);
				}
			}

			gvQueue.DataSource = _dataTable;

			// Clicking a cell in the first column enters edit mode.
			gvQueue.DisplayLayout.Bands[0].Columns[0].CellClickAction = CellClickAction.Edit; 
			gvQueue.DisplayLayout.Bands[0].Columns["DocId"].Layout.Appearance.TextHAlign = HAlign.Right; 

			// Colouring is applied after binding because the grid rows exist only then. A status
			// that starts with the localized warning word turns orange, and any other non-empty
			// red-marked status turns red.
			foreach (UltraGridRow row in gvQueue.Rows)
			{
				DataRowView drv = (DataRowView) row.ListObject;
				if (drv != null)
				{
                    if (Convert.ToBoolean(drv["RedMarked"].ToString()))
					{
						if (drv != null && drv.Row != null && drv.Row.ItemArray != null && drv.Row.ItemArray.Length > 2)
						{
							string strstatus = row.Cells["Status"].Value.ToString();

                            if (strstatus.StartsWith(MessageFactory.GetString("Warn")))
							{
								row.Cells["DocId"].Appearance.ForeColor = Color.Orange;
								row.Cells["Status"].Appearance.ForeColor = Color.Orange;
							}
							else if (strstatus.Length > 0)
							{
								row.Cells["DocId"].Appearance.ForeColor = Color.Red;
								row.Cells["Status"].Appearance.ForeColor = Color.Red;
							}
						}
					}
				}
			}
			
			// restore last-used grid layout...
			gvQueue.DisplayLayout.Load((Stream)gridlayout, Infragistics.Win.UltraWinGrid.PropertyCategories.All);
			// Captions are set after the layout Load, so the localized headers replace whatever
			// the restored layout held. The QueueName column is shown only in the
			// view-all-documents mode.
			gvQueue.DisplayLayout.Bands[0].Columns["DocId"].Header.Caption = MessageFactory.GetString("Column_DocId", "DocId");
			gvQueue.DisplayLayout.Bands[0].Columns["Status"].Header.Caption = MessageFactory.GetString("Column_Status", "Status");
			gvQueue.DisplayLayout.Bands[0].Columns["Pages"].Header.Caption = MessageFactory.GetString("Column_Pages", "Pages");
			gvQueue.DisplayLayout.Bands[0].Columns["QueueName"].Header.Caption = MessageFactory.GetString("Column_QueueName", "Queue Name");
			gvQueue.DisplayLayout.Bands[0].Columns["QueueName"].Hidden = !m_bviewalldocuments;

			if (m_serverVersion >= 108)			
			{
				gvQueue.DisplayLayout.Bands[0].Columns["Primary_Template_Refs"].Header.Caption = MessageFactory.GetString("Primary_Template_Ref", "Primary Template");
				gvQueue.DisplayLayout.Bands[0].Columns["Secondary_Template_Refs"].Header.Caption = MessageFactory.GetString("Secondary_Template_Ref", "Secondary Template"); 
				gvQueue.DisplayLayout.Bands[0].Columns["Template_Type_Descriptions"].Header.Caption = MessageFactory.GetString("Template_Type_Descriptions", "Template Type");
			}
			// selectedRow is null when no row was active, so nothing is reselected.
			if(string.IsNullOrEmpty(selectedRow) == false)
			{
				SelectSpecifiedRow(selectedRow);
			}

		}

		/// <summary>
		/// Returns the active row's DocId, or null when there is no active row or it has no list
		/// object.
		/// </summary>
		private string GetSelectedRow()
		{
			string selectedRow = "";
			if (gvQueue.ActiveRow != null)
			{
				if (gvQueue.ActiveRow.ListObject != null)
				{
					var drv = (DataRowView) gvQueue.ActiveRow.ListObject;
					var dr = drv.Row;
					selectedRow = dr["DocId"].ToString();
					return selectedRow;
				}
			}
			return null;
		}

		/// <summary>
		/// Activates and selects the first row with the given DocId, returning whether it ended up
		/// selected, or false when no row matches.
		/// </summary>
		private bool SelectSpecifiedRow(string docid)
		{
			foreach (UltraGridRow row in gvQueue.Rows)
			{
				var drv = row.ListObject as DataRowView;
				if (docid == drv["DocId"].ToString())
				{
					gvQueue.ActiveRow = row;
					row.Selected = true;
					return row.Selected;
				}
			}
			return false;
		}

		/// <summary>
		/// Load the grid columns when profile matches queue entry
		/// </summary>
		/// <param name="dataRow"></param>
		/// <param name="objqeo"></param>
		private void LoadGridViewColumnsFromMatchingProfile(DataRow dataRow, admQueueEntry objqeo)
		{
			// i advances for every profile field, hidden or not, so it stays equal to the field's
			// position. Reading Tags[i] therefore relies on DocumentMatchesProfile having
			// confirmed the same count and order.
			int i = 0;
			foreach (admField objFieldData in m_profile.Fields)
			{
				if (DisplayField(objFieldData) == true)
				{
					admTag objTag = objqeo.Document.Tags[i];
					// An empty tag value becomes DBNull, and so does a value the column rejects on
					// assignment.
					if (objTag != null && !string.IsNullOrEmpty(objTag.Value.ToString()))
					{
						try
						{
							dataRow[objFieldData.DisplayName] = objTag.Value;
						}
						catch
						{
							// some fields (i.e currency type fields may have unexpected characters in them
							dataRow[objFieldData.DisplayName] = System.DBNull.Value;
						}
					}
					else
					{
						dataRow[objFieldData.DisplayName] = System.DBNull.Value;
					}
				}
				i++;
			}
		}


		/// <summary>
		/// Load the grid columns when profile does not match queue entry
		/// </summary>
		/// <param name="dataRow"></param>
		/// <param name="objqeo"></param>
		private void LoadGridViewColumnsFromNonMatchingProfile(DataRow dataRow, admQueueEntry objqeo)
		{
			foreach (admField objFieldData in m_profile.Fields)
			{
				if (DisplayField(objFieldData) == true)
				{
					// Tags are looked up by field name, so their order does not matter, and a
					// field the document lacks becomes DBNull.
					admTag objTag = objqeo.Document.FindTag(objFieldData.Name);
					if (objTag != null && !string.IsNullOrEmpty(objTag.Value.ToString()))
					{
						try
						{
							dataRow[objFieldData.DisplayName] = objTag.Value;
						}
						catch
						{
							// some fields (i.e currency type fields may have unexpected characters in them
							dataRow[objFieldData.DisplayName] = System.DBNull.Value;
						}
					}
					else
					{
						dataRow[objFieldData.DisplayName] = System.DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// A document matches only when it has exactly as many tags as the profile has fields, with
		/// the same names in the same order, ignoring case. For example, fields [Name, Date]
		/// against tags [DATE, NAME] give false.
		/// </summary>
		private bool DocumentMatchesProfile(admProfile objProfileData, admDocument objDocData)
		{
			int i = 0;

			if (objProfileData.Fields.Count != objDocData.Tags.Count)
			{
				return false;
			}

			foreach (admField objFieldData in objProfileData.Fields)
			{
				if (objFieldData.Name.ToUpper() != objDocData.Tags[i].Name.ToUpper())
				{
					return false;
				}
				i++;
			}
			return true;
		}

		/// <summary>
		/// With m_displayHidden every field is shown; otherwise only fields whose Hidden value is
		/// 0.
		/// </summary>
		private bool DisplayField(admField objFieldData)
		{
			bool bRetVal = false;

			if (m_displayHidden == true)
			{
				bRetVal = true;
			}
			else
			{
				if (objFieldData.Hidden == 0)
				{
					bRetVal = true;
				}
			}

			return bRetVal;
		}

		/// <summary>
		/// Writes the width of each visible column under a current-user registry key. When
		/// m_profileName is set, it is appended to the key, so each profile keeps its own widths.
		/// </summary>
		private void SaveGridViewColumnSizes()
		{
			string sub_key = @"HKEY_CURRENT_USER\Software\ElviRa\DbCaptureAdmin\MainForm\LineColumns\";
			if ((m_profileName != null) && (m_profileName != ""))
				sub_key += m_profileName;

			foreach (UltraGridColumn objUltraGridCoumn in gvQueue.DisplayLayout.Bands[0].Columns)
			{
				if (objUltraGridCoumn.Hidden == false)
				{
					// The value name is the column's Tag plus "_Width"; for example, a column
					// tagged "DocId" is stored as "DocId_Width".
					string strheader = objUltraGridCoumn.Tag.ToString();
					string strsearch = strheader + "_Width";
					V1Registry.RegEdit.SaveSetting(sub_key, strsearch, objUltraGridCoumn.Width);
				}
			}
		}
	}
}
