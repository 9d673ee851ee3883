/*
 * Extends the grid so it hides the group-by box, turns on the column chooser button in the
 * row-selector header, and keeps each user's column layout in an XML file. The file lives under
 * the roaming application data folder, then the m_appfolder subfolder, then the entry assembly's
 * name, and is named by LayoutFile. When the grid first lays out, it loads that file. It keeps the
 * captions the code set, so captions from the file do not replace them. SaveLayout has to be
 * called by the host code to write the file. All load and save errors are swallowed, so a missing
 * or bad file leaves the default layout.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZALBEREN.CustomControls
{
    public class UltraGridCustom : UltraGrid
    {
        // Fields

        public struct GridColumn
        {
            /// <summary>
            /// Key of a band 0 column, used to find the column again after a saved layout has been
            /// loaded.
            /// </summary>
            public string m_Key;
            public string m_Caption;
        }
        /// <summary>
        /// Layout file name set through LayoutFile; it is combined with the per-user folder. While
        /// it is empty, the combined path is the folder itself, which File.Exists reports as
        /// missing, so nothing loads.
        /// </summary>
        private string m_filename = string.Empty;
        private const string m_appfolder = "ElviRa";
        /// <summary>
        /// Overwritten by each parameterless SaveLayout and LoadLayout call with the folder it
        /// builds; it only holds the most recent result.
        /// </summary>
        private string m_userfolder = string.Empty;
        /// <summary>
        /// The same categories are used for both saving and loading, so a load reads back exactly
        /// the parts of the layout that a save wrote.
        /// </summary>
        private const PropertyCategories m_layoutcategories = (PropertyCategories)36;
        private const ColumnDisplayOrder m_chooserorder = (ColumnDisplayOrder)1;
        #region UI Designer generated code
        private System.ComponentModel.IContainer components;
        #endregion

        // Constructor
        #region Construtor
        public UltraGridCustom()
            :
            base()
        {
            this.InitializeComponent();
            // Both constructors set these same defaults, so a change to them must be made in both
            // places.
            this.DisplayLayout.GroupByBox.Hidden = true;
            this.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            this.DisplayLayout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.True;
            this.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
        }

        /// <summary>
        /// Adds this component to a container
        /// </summary>
        public UltraGridCustom(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            this.InitializeComponent();
            this.DisplayLayout.GroupByBox.Hidden = true;
            this.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            this.DisplayLayout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.True;
            this.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
        }
        #endregion

        // Method call when the layout is about to be initialized
        protected override void OnInitializeLayout(InitializeLayoutEventArgs e)
        {
            base.OnInitializeLayout(e);
            // Snapshots the key and caption of every band 0 column before LoadLayout, because
            // loading the XML can overwrite captions. If band 0 has no columns, the array is empty
            // and the restore loop below changes nothing.
            GridColumn[] column = new GridColumn[this.DisplayLayout.Bands[0].Columns.Count];
            for (int i = 0; i < this.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                column[i].m_Key = this.DisplayLayout.Bands[0].Columns[i].Key;
                column[i].m_Caption = this.DisplayLayout.Bands[0].Columns[i].Header.Caption;
            }
            LoadLayout();
            // Puts each code-set caption back by matching keys. For example, if column "Name" was
            // captioned "Customer" in code and the saved file holds another caption, it ends up as
            // "Customer" again. A column whose key is not in the snapshot keeps the caption from
            // the file.
            foreach (UltraGridColumn c in this.DisplayLayout.Bands[0].Columns)
            {
                for (int j = 0; j < column.Length; j++)
                {
                    if (c.Key == column[j].m_Key)
                    {
                        c.Header.Caption = column[j].m_Caption;
                        break;
                    }
                }
            }
        }

        // Method call when the column chooser is about to be displayed
        protected override void OnBeforeColumnChooserDisplayed(BeforeColumnChooserDisplayedEventArgs e)
        {
            base.OnBeforeColumnChooserDisplayed(e);
            PositionColumnChooserDialogDelegate pc = new PositionColumnChooserDialogDelegate(PositionColumnChooserDialog);
            // BeginInvoke posts the move to the message queue, so it runs after this event handler
            // has returned rather than inside it.
            this.BeginInvoke(pc, new object[] { e.Dialog });
            e.Dialog.ColumnChooserControl.ColumnDisplayOrder = m_chooserorder;
        }
        public delegate void PositionColumnChooserDialogDelegate(ColumnChooserDialog dialog);
        private void PositionColumnChooserDialog(ColumnChooserDialog dialog)
        {
            // MousePosition is in screen coordinates, so the dialog opens at the cursor.
            dialog.Location = Control.MousePosition;
        }


        // Properties
        [Browsable(true)]
        [DefaultValue(true)]
        public bool HideGroupPanel
        {
            get
            {
                // The default of true matches the constructors, which hide the group-by box.
                return this.DisplayLayout.GroupByBox.Hidden;
            }
            set
            {
                this.DisplayLayout.GroupByBox.Hidden = value;
            }
        }
        [Browsable(true)]
        public string LayoutFile
        {
            get
            {
                return m_filename;
            }
            set
            {
                m_filename = value;
            }
        }
        [Browsable(true)]
        [DefaultValue(true)]
        public bool ColumnChooser
        {
            get
            {
                // Default counts as on, so the getter reports true unless RowSelectors has been
                // set to False explicitly.
                if (this.DisplayLayout.Override.RowSelectors == Infragistics.Win.DefaultableBoolean.True ||
                    this.DisplayLayout.Override.RowSelectors == Infragistics.Win.DefaultableBoolean.Default)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    this.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
                    this.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
                }
                else
                {
                    this.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
                    // Turning the chooser off also resets the header style, because the chooser
                    // button is shown in the row-selector header.
                    this.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.Default;
                }
            }
        }
        [Browsable(true)]
        [DefaultValue(true)]
        public bool AllowReOrderColumn
        {
            get
            {
                // Any value other than NotAllowed counts as allowed. The setter writes Default,
                // not a specific moving mode, so an earlier mode is lost when the property is set
                // to true.
                if (this.DisplayLayout.Override.AllowColMoving == AllowColMoving.NotAllowed)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (!value)
                {
                    this.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
                }
                else
                {
                    this.DisplayLayout.Override.AllowColMoving = AllowColMoving.Default;
                }
            }
        }
        // Methods
        public void SaveLayout(string FileName)
        {
            try
            {
                // Writes to the given path as it is; callers get no signal if the write fails.
                this.DisplayLayout.SaveAsXml(FileName, m_layoutcategories);
            }
            catch
            {
                // Ignore any errors when saving the layout.
            }
        }
        // Saves the current layout
        public void SaveLayout()
        {
            try
            {
                // Save the current layout
                m_userfolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                m_userfolder = System.IO.Path.Combine(m_userfolder, m_appfolder);
                // GetEntryAssembly can be null when the process was not started from a managed
                // executable; the resulting exception is caught and nothing is saved.
                string curprocessname = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
                m_userfolder = System.IO.Path.Combine(m_userfolder, curprocessname);
                if (!System.IO.File.Exists(m_userfolder))
                {
                    // CreateDirectory also creates any missing parent folders and does nothing if
                    // the folder already exists.
                    System.IO.Directory.CreateDirectory(m_userfolder);
                }
                string filepath = System.IO.Path.Combine(m_userfolder, m_filename);
                // Saving overwrites the same per-user file that the parameterless LoadLayout
                // reads.
                this.DisplayLayout.SaveAsXml(filepath, m_layoutcategories);
            }
            catch
            {
                // Ignore any errors when saving the layout.
            }
        }
        // Loads the saved layout
        public void LoadLayout(string FileName)
        {
            try
            {
                // Load the saved layout, ignoring any errors that might have
                // occurred while accessing the file on the local disk.
                if (System.IO.File.Exists(FileName))
                {
                    this.DisplayLayout.LoadFromXml(FileName, m_layoutcategories);
                }
                // Runs even when no file was found, so after any load every band starts
                // unfiltered. This also removes filter conditions set in code before the call, as
                // well as any that came from the saved layout.
                foreach (UltraGridBand ugb in this.DisplayLayout.Bands)
                {
                    foreach (ColumnFilter cf in ugb.ColumnFilters)
                    {
                        cf.ClearFilterConditions();
                    }
                }
            }
            catch
            {
                // There isn't really anything we can do in this situation.
                // Ignore the error, so that the grid can still load w/o problems.
            }
        }
        // Loads the saved layout
        public void LoadLayout()
        {
            // Load the saved layout, ignoring any errors that might have
            // occurred while accessing the file on the local disk.
            try
            {
                m_userfolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                m_userfolder = System.IO.Path.Combine(m_userfolder, m_appfolder);
                string curprocessname = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
                m_userfolder = System.IO.Path.Combine(m_userfolder, curprocessname);
                // Built the same way as in SaveLayout, so both methods point at the same file.
                string filepath = System.IO.Path.Combine(m_userfolder, m_filename);
                if (System.IO.File.Exists(filepath))
                {
                    this.DisplayLayout.LoadFromXml(filepath, m_layoutcategories);
                }
                // Filters are cleared after the load, so filter conditions stored in the XML never
                // carry over into a new session.
                foreach (UltraGridBand ugb in this.DisplayLayout.Bands)
                {
                    foreach (ColumnFilter cf in ugb.ColumnFilters)
                    {
                        cf.ClearFilterConditions();
                    }
                }
            }
            catch
            {
                // There isn't really anything we can do in this situation.
                // Ignore the error, so that the grid can still load w/o problems.
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is created in InitializeComponent, so it can only be null if disposal
                // happens during construction.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
