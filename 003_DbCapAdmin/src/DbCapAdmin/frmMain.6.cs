/*
 * Two settings dialogs and the private enums of the main form. frmPropertiesAdmin and frmInput
 * both work the same way: the caller sets their properties before showing them, the form copies
 * those values into its controls when it opens, and on OK it copies the user's choices back into
 * the same fields for the caller to read. frmPropertiesAdmin maps combo indexes to fixed interval
 * seconds and filter codes in both directions. frmInput checks the server and port text as it is
 * typed and on OK, and raises OnServer_ValueChanged with itself as the argument.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using ZALBEREN.Globalization;
using ZALBEREN.Infrastructure.Common;

namespace DbCapAdmin
{
    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public partial class frmMain : BaseForm
    {
        /// <summary>
        /// The values run on from ADMIN_ACCEPT = 0, so ADMIN_ONHOLD is 1 and ADMIN_REIDENTIFY is 9.
        /// Inserting a member moves every later value.
        /// </summary>
        private enum AdminEnum
        { 
            ADMIN_ACCEPT = 0
            , ADMIN_ONHOLD 
            , ADMIN_REINSTATE 
            , ADMIN_REPROCESS 
            , ADMIN_REVALIDATE 
            , ADMIN_FAILED_ENTRIES 
            , ADMIN_RESET
            , ADMIN_DELETE
            , ADMIN_ALL
            , ADMIN_REIDENTIFY
        }
        /// <summary>
        /// Each value is set explicitly, from 0 to 4, so reordering the members does not change
        /// them.
        /// </summary>
        private enum nodeTypes
        {
              TO_BE_CHECKED = 0
            , ON_HOLD = 1
            , BEING_PROCESSED = 2
            , TO_BE_EXPORTED = 3
            , EXPORTED = 4
        }
    }

    /// <summary>
    /// Summary description for frmProperties.
    /// </summary>
    public class frmPropertiesAdmin : BaseForm
    {
        private Infragistics.Win.Misc.UltraButton btnOK;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraLabel lblDbCapClient;
        private Infragistics.Win.Misc.UltraLabel lblUpdateInt;
        private Infragistics.Win.Misc.UltraLabel lblViewingPriority;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDbCapClient;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbUpdateInt;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbViewingPriority;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only by btnOK_Click. Cancel leaves it false, so the caller can tell the two outcomes
        /// apart through OKClicked.
        /// </summary>
        private bool m_okclicked = false;
        /// <summary>
        /// Interval in seconds. Only 0, 15, 30, 60, 600, 1800 and 3600 map to a combo entry; any
        /// other value shows as index 0.
        /// </summary>
        private int m_updateinterval = 0;
        /// <summary>
        /// Filter code. "" means the default entry; the codes "0", "100", "101", "200" and "201"
        /// map to combo indexes 1 to 5.
        /// </summary>
        private string m_filter = "";
        private string m_dbcapclipath = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.lblDbCapClient = new Infragistics.Win.Misc.UltraLabel();
            this.lblUpdateInt = new Infragistics.Win.Misc.UltraLabel();
            this.lblViewingPriority = new Infragistics.Win.Misc.UltraLabel();
            this.txtDbCapClient = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cbUpdateInt = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cbViewingPriority = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ((System.ComponentModel.ISupportInitialize)(this.txtDbCapClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbUpdateInt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbViewingPriority)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(188, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(269, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblDbCapClient
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.lblDbCapClient.Appearance = appearance1;
            this.lblDbCapClient.Location = new System.Drawing.Point(12, 12);
            this.lblDbCapClient.Name = "lblDbCapClient";
            this.lblDbCapClient.Size = new System.Drawing.Size(159, 23);
            this.lblDbCapClient.TabIndex = 8;
            this.lblDbCapClient.Text = "DbCapture Client";
            // 
            // lblUpdateInt
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.lblUpdateInt.Appearance = appearance2;
            this.lblUpdateInt.Location = new System.Drawing.Point(12, 41);
            this.lblUpdateInt.Name = "lblUpdateInt";
            this.lblUpdateInt.Size = new System.Drawing.Size(159, 23);
            this.lblUpdateInt.TabIndex = 9;
            this.lblUpdateInt.Text = "Update Interval";
            // 
            // lblViewingPriority
            // 
            appearance3.TextVAlignAsString = "Middle";
            this.lblViewingPriority.Appearance = appearance3;
            this.lblViewingPriority.Location = new System.Drawing.Point(12, 69);
            this.lblViewingPriority.Name = "lblViewingPriority";
            this.lblViewingPriority.Size = new System.Drawing.Size(159, 23);
            this.lblViewingPriority.TabIndex = 10;
            this.lblViewingPriority.Text = "Document Viewing Priority";
            // 
            // txtDbCapClient
            // 
            this.txtDbCapClient.Location = new System.Drawing.Point(177, 12);
            this.txtDbCapClient.Name = "txtDbCapClient";
            this.txtDbCapClient.Size = new System.Drawing.Size(342, 21);
            this.txtDbCapClient.TabIndex = 1;
            // 
            // cbUpdateInt
            // 
            this.cbUpdateInt.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cbUpdateInt.Location = new System.Drawing.Point(177, 41);
            this.cbUpdateInt.Name = "cbUpdateInt";
            this.cbUpdateInt.Size = new System.Drawing.Size(342, 21);
            this.cbUpdateInt.TabIndex = 2;
            // 
            // cbViewingPriority
            // 
            this.cbViewingPriority.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cbViewingPriority.Location = new System.Drawing.Point(177, 69);
            this.cbViewingPriority.Name = "cbViewingPriority";
            this.cbViewingPriority.Size = new System.Drawing.Size(342, 21);
            this.cbViewingPriority.TabIndex = 3;
            // 
            // frmPropertiesAdmin
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(535, 139);
            this.Controls.Add(this.cbViewingPriority);
            this.Controls.Add(this.cbUpdateInt);
            this.Controls.Add(this.txtDbCapClient);
            this.Controls.Add(this.lblViewingPriority);
            this.Controls.Add(this.lblUpdateInt);
            this.Controls.Add(this.lblDbCapClient);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPropertiesAdmin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DbCapture Admin Configuration";
            this.Load += new System.EventHandler(this.frmProperties_Load);
            this.Shown += new System.EventHandler(this.frmProperties_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.txtDbCapClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbUpdateInt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbViewingPriority)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// UIFactory.Instance.AddForm runs after InitializeComponent, so the controls already exist
        /// when the form is handed to it.
        /// </summary>
        public frmPropertiesAdmin()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            UIFactory.Instance.AddForm(this);
        }

        /// <summary>
        /// Runs from the Shown handler rather than the constructor, so property values the caller
        /// sets after construction but before showing are reflected in the controls.
        /// </summary>
        private void LoadSettings()
        {
            LoadDbCapPath();
            LoadTimerInterval();
            LoadFilterOptions();
        }

        /// <summary>
        /// Writes back the interval and filter but not the path, so DbCapCliPath always leaves the
        /// dialog unchanged.
        /// </summary>
        private void UpdateSettings()
        {
            UpdateTimerInterval();
            UpdateFilterOptions();
        }

        private void LoadDbCapPath()
        {
            // An empty path shows a localized placeholder text from UIFactory instead. The field
            // itself stays empty.
            if (m_dbcapclipath == "")
                txtDbCapClient.Text = UIFactory.GetString("frmProperties.txtDbCapClient.Text");
            else
                txtDbCapClient.Text = m_dbcapclipath;               
            
            txtDbCapClient.ReadOnly = true;
        }

        /// <summary>
        /// Translates the selected index into seconds using the item order built in
        /// LoadTimerInterval. For example, index 4 ("10 Minute") gives 600 = 10 × 60. An index
        /// outside 0 to 6, such as -1, leaves m_updateinterval as it was.
        /// </summary>
        private void UpdateTimerInterval()
		{
			if (cbUpdateInt.SelectedIndex == 0)
				m_updateinterval = 0;
			else if (cbUpdateInt.SelectedIndex == 1)
				m_updateinterval = 15;
			else if (cbUpdateInt.SelectedIndex == 2)
				m_updateinterval = 30;
			else if (cbUpdateInt.SelectedIndex == 3)
				m_updateinterval = 60;
			else if (cbUpdateInt.SelectedIndex == 4)
				m_updateinterval = 600;
			else if (cbUpdateInt.SelectedIndex == 5)
				m_updateinterval = 1800;
			else if (cbUpdateInt.SelectedIndex == 6)
				m_updateinterval = 3600;

			return;
		}

		/// <summary>
		/// The order of the items added here must match the index tables in this method and in
		/// UpdateTimerInterval.
		/// </summary>
		private void LoadTimerInterval()
		{
			cbUpdateInt.Items.Add(MessageFactory.GetString("Combo_Off"));				//0
			cbUpdateInt.Items.Add("15 " + MessageFactory.GetString("Second"));			//1
			cbUpdateInt.Items.Add("30 " + MessageFactory.GetString("Second"));			//2
			cbUpdateInt.Items.Add("1 " + MessageFactory.GetString("Minute"));			//3
			cbUpdateInt.Items.Add("10 " + MessageFactory.GetString("Minute"));			//4
			cbUpdateInt.Items.Add("30 " + MessageFactory.GetString("Minute"));			//5
			cbUpdateInt.Items.Add("1 " + MessageFactory.GetString("Hour"));			//6

			// An unlisted value such as 45 falls back to index 0 ("Off"). Pressing OK then stores
			// 0, so the dialog turns such an interval off.
			if (m_updateinterval == 0)
				cbUpdateInt.SelectedIndex = 0;
			else if (m_updateinterval == 15)
				cbUpdateInt.SelectedIndex = 1;
			else if (m_updateinterval == 30)
				cbUpdateInt.SelectedIndex = 2;
			else if (m_updateinterval == 60)
				cbUpdateInt.SelectedIndex = 3;
			else if (m_updateinterval == 600)
				cbUpdateInt.SelectedIndex = 4;
			else if (m_updateinterval == 1800)
				cbUpdateInt.SelectedIndex = 5;
			else if (m_updateinterval == 3600)
				cbUpdateInt.SelectedIndex = 6;
			else
				cbUpdateInt.SelectedIndex = 0;

		}

		/// <summary>
		/// The item order must match the code tables below and in UpdateFilterOptions. Only index 0
		/// is given an explicit fallback text.
		/// </summary>
		private void LoadFilterOptions()
		{
            cbViewingPriority.Items.Add(				//0
                MessageFactory.GetString(
                "View_Priority_Default", "--Default--")
                );			
			cbViewingPriority.Items.Add(				//1
                MessageFactory.GetString("Errors") + ", " 
                + MessageFactory.GetString("Warnings") + ", " 
                + "OKs");			
			cbViewingPriority.Items.Add(				//2
                MessageFactory.GetString("Errors") + ", " 
                + MessageFactory.GetString("WarningsThenOK")
                );	
			cbViewingPriority.Items.Add(				//3
                MessageFactory.GetString("Errors") + ", " 
                + MessageFactory.GetString("WarningsOnly")
                );	
			cbViewingPriority.Items.Add(                //4
                MessageFactory.GetString(
                "ErrorsWarningOK")
                );	
			cbViewingPriority.Items.Add(                 //5
                MessageFactory.GetString(
                "ErrorsWarningsOnly")
                );	

			// Null, empty and unrecognised codes all select the default entry. Pressing OK then
			// stores "", not null.
			if (m_filter == null || m_filter == "" )
				cbViewingPriority.SelectedIndex = 0;
			else if (m_filter == "0")
				cbViewingPriority.SelectedIndex = 1;
			else if (m_filter == "100")
				cbViewingPriority.SelectedIndex = 2;
			else if (m_filter == "101")
				cbViewingPriority.SelectedIndex = 3;
			else if (m_filter == "200")
				cbViewingPriority.SelectedIndex = 4;
			else if (m_filter == "201")
				cbViewingPriority.SelectedIndex = 5;
			else
				cbViewingPriority.SelectedIndex = 0;
		}

        /// <summary>
        /// Inverse of the table in LoadFilterOptions. For example, index 3 gives "101". An index
        /// outside 0 to 5 leaves m_filter unchanged.
        /// </summary>
        private void UpdateFilterOptions()
		{
			if (cbViewingPriority.SelectedIndex == 0)
				m_filter = "";
			else if (cbViewingPriority.SelectedIndex == 1)
				m_filter = "0";
			else if (cbViewingPriority.SelectedIndex == 2)
				m_filter = "100";
			else if (cbViewingPriority.SelectedIndex == 3)
				m_filter = "101";			
			else if (cbViewingPriority.SelectedIndex == 4)
				m_filter = "200";
			else if (cbViewingPriority.SelectedIndex == 5)
				m_filter = "201";

			return;
		}

        private void frmProperties_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Shown is raised only the first time the form is displayed, so the combo items are added
        /// once per instance.
        /// </summary>
        private void frmProperties_Shown(object sender, System.EventArgs e)
        {
            LoadSettings();
        }

        /// <summary>
        /// Closing a dialog shown modally hides it without disposing it, so the caller can still
        /// read the properties (Mono leaves the main window disabled when a modal dialog only
        /// hides). Settings are copied before the flag is raised.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            UpdateSettings();
            m_okclicked = true;
            Close();
        }

        /// <summary>
        /// Hides the form without calling UpdateSettings, so UpdateInterval and Filter keep the
        /// values the caller passed in.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Hide();
        }

        public bool OKClicked
        {
            get
            {
                return m_okclicked;
            }
            set
            {
                m_okclicked = value;
            }
        }

        public int UpdateInterval
        {
            get
            {
                return m_updateinterval;
            }
            set
            {
                m_updateinterval= value;
            }
        }

        public string Filter
        {
            get
            {
                return m_filter;
            }
            set
            {
                m_filter = value;
            }
        }

        public string DbCapCliPath
        {
            get
            {
                return m_dbcapclipath;
            }
            set
            {
                m_dbcapclipath = value;
            }
        }
    }

    /// <summary>
    /// Handlers receive the dialog itself and read the accepted values through its ServerName and
    /// ServerPort properties.
    /// </summary>
    public delegate void Server_ValueChanged(frmInput instance);

    /// <summary>
    /// Summary description for frmInput.
    /// </summary>
    public class frmInput : BaseForm
    {
        private Infragistics.Win.Misc.UltraButton btnOK;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraLabel lblServer;
        private Infragistics.Win.Misc.UltraLabel lblPort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtServer;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPort;
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Backing store for the custom event accessors of OnServer_ValueChanged. btnOK_Click
        /// invokes it directly.
        /// </summary>
        private Server_ValueChanged f;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only after the port passes IsPortValid. Closing through Cancel leaves it false.
        /// </summary>
        private bool m_okClicked = false;
        private bool m_datareadonly = false;
        private string m_serverName = "";
        private string m_serverPort = "";

        /// <summary>
        /// These field initializers run before the constructor body, so the localized messages are
        /// fetched once for each instance.
        /// </summary>
        string RequireFieldError = MessageFactory.GetString("Required_Field");
        string InvalidFormatError = MessageFactory.GetString("Invalid_Format");

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.lblServer = new Infragistics.Win.Misc.UltraLabel();
            this.lblPort = new Infragistics.Win.Misc.UltraLabel();
            this.txtServer = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.txtServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(76, 79);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(157, 79);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblServer
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.lblServer.Appearance = appearance1;
            this.lblServer.Location = new System.Drawing.Point(12, 14);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(58, 23);
            this.lblServer.TabIndex = 16;
            this.lblServer.Text = "Server";
            // 
            // lblPort
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.lblPort.Appearance = appearance2;
            this.lblPort.Location = new System.Drawing.Point(12, 44);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(58, 23);
            this.lblPort.TabIndex = 17;
            this.lblPort.Text = "Port";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(76, 14);
            this.txtServer.MaxLength = 100;
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(210, 21);
            this.txtServer.TabIndex = 1;
            this.txtServer.Validating += new System.ComponentModel.CancelEventHandler(this.txtServer_Validating);
            this.txtServer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtServer_KeyUp);
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(76, 44);
            this.txtPort.MaxLength = 10;
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(210, 21);
            this.txtPort.TabIndex = 2;
            this.txtPort.Validating += new System.ComponentModel.CancelEventHandler(this.txtPort_Validating);
            this.txtPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPort_KeyPress);
            this.txtPort.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPort_KeyUp);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // frmInput
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(311, 114);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Server Details";
            this.Load += new System.EventHandler(this.frmInput_Load);
            this.Shown += new System.EventHandler(this.frmInput_Shown);
            this.Activated += new System.EventHandler(this.frmInput_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.txtServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// UIFactory.Instance.AddForm receives the form only after InitializeComponent has created
        /// its controls.
        /// </summary>
        public frmInput()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            UIFactory.Instance.AddForm(this);
        }

        #region events
        public event Server_ValueChanged OnServer_ValueChanged
        {
            add{ f += value;}
            remove{ f -= value;}
        }
        #endregion

        public bool DataReadOnly
        {
            get 
            { 
                return m_datareadonly; 
            }
            set 
            { 
                m_datareadonly = value; 
            }
        }

        public bool OkClicked
        {
            get
            {
                return m_okClicked;
            }
            set
            {
                m_okClicked = value;
            }
        }

        public string ServerName
        {
            set
            {
                m_serverName = value;
            }
            get
            {
                return m_serverName;
            }
        }
        
        public string ServerPort
        {
            set
            {
                m_serverPort = value;
            }
            get
            {
                return m_serverPort;
            }
        }

        /// <summary>
        /// Fills the editors from the properties the caller set. In read-only mode the editors are
        /// disabled, Cancel is hidden and OK is centred: at the designer's sizes, 311 / 2 - 75 / 2
        /// = 155 - 37 = 118 with integer division.
        /// </summary>
        private void frmInput_Load(object sender, System.EventArgs e)
        {
            txtServer.Text = m_serverName;
            txtPort.Text = m_serverPort;

            txtServer.Enabled = !m_datareadonly;
            txtPort.Enabled = !m_datareadonly;

            if (m_datareadonly)
            {
                this.btnCancel.Visible = false;
                this.btnOK.Left = (this.ClientRectangle.Width / 2) - (this.btnOK.Width / 2);
            }
        }

        private void frmInput_Shown(object sender, System.EventArgs e)
        {
            ActiveControl = txtServer;
        }

        /// <summary>
        /// Activated is raised each time the form regains focus, so focus returns to the server
        /// field every time, not just on first display.
        /// </summary>
        private void frmInput_Activated(object sender, System.EventArgs e)
        {
            ActiveControl = txtServer;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only the port is checked here. The server text relies on the KeyUp handlers keeping OK
        /// disabled while either field is empty.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (IsPortValid(txtPort.Text))
            {
                m_serverName = txtServer.Text;
                m_serverPort = txtPort.Text;

                m_okClicked = true;

                // The dialog is ended and the values are stored before handlers run, so handlers
                // see the new ServerName and ServerPort.
                DialogResult = DialogResult.OK;
                
                // Handlers run only on a valid OK, never on Cancel.
                if (f != null)
                    f(this);
            }
            else
            {
                // An invalid port keeps the dialog open and leaves the stored values and
                // m_okClicked untouched.
                errorProvider.SetError(txtPort, InvalidFormatError);
            }
        }

        private void txtServer_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            UpdateControlsAfterFaxVerify();
        }

        /// <summary>
        /// When both fields are empty, every error is cleared so a blank form shows no marks.
        /// Otherwise only the server's own error is set or cleared. e.Cancel is never set, so focus
        /// can always leave the field.
        /// </summary>
        private void txtServer_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (String.IsNullOrEmpty(txtServer.Text) && String.IsNullOrEmpty(txtPort.Text))
            {
                errorProvider.Clear();
            }
            else
            {
                if (!String.IsNullOrEmpty(txtServer.Text))
                    errorProvider.SetError(txtServer, string.Empty);
                else
                    errorProvider.SetError(txtServer, RequireFieldError);
            }
            
        }

        private void txtPort_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            UpdateControlsAfterFaxVerify();
        }

        /// <summary>
        /// Accepts only the character codes 48 to 57 ('0' to '9'), 8 (backspace) and 127 (delete).
        /// Every other key press is marked handled and discarded. IsPortValid checks the whole text
        /// again when OK is clicked.
        /// </summary>
        private void txtPort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            int n = e.KeyChar;

            if (n >= 48 && n <= 57 || n == 127 || n==8)			//ascii value tests
                e.Handled = false;
            else
                e.Handled = true;
        }

        /// <summary>
        /// Mirrors txtServer_Validating but sets or clears only the port's error.
        /// </summary>
        private void txtPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (String.IsNullOrEmpty(txtServer.Text) && String.IsNullOrEmpty(txtPort.Text))
            {
                errorProvider.Clear();
            }
            else
            {
                if (!String.IsNullOrEmpty(txtPort.Text))
                    errorProvider.SetError(txtPort, string.Empty);
                else
                    errorProvider.SetError(txtPort, RequireFieldError);
            }
        }

        /// <summary>
        /// Called after every key release in either field. It enables OK only while both fields are
        /// non-empty, for example "db1" and "" leaves OK disabled.
        /// </summary>
        private void UpdateControlsAfterFaxVerify()
        {
            if (!String.IsNullOrEmpty(txtServer.Text) && !String.IsNullOrEmpty(txtPort.Text))
                btnOK.Enabled = true;
            else
                btnOK.Enabled = false;
        }

        /// <summary>
        /// Checks only that the text is one or more ASCII digits, not the numeric range. "8080" and
        /// "0443" pass, while "80a", " 80" and "" fail.
        /// </summary>
        private bool IsPortValid(string number)
        {
            System.Text.RegularExpressions.Regex regPort = new System.Text.RegularExpressions.Regex("^[0-9]+$");
            return !string.IsNullOrEmpty(number) && regPort.IsMatch(number);
        }
    }
}
