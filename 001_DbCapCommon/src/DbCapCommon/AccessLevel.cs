/*
 * Holds one named set of permission flags that travels over WCF as a data contract. Twenty boolean
 * flags govern document, line and template actions. Callers set them one at a time through the
 * properties or apply a preset with ApplyReadOnly, ApplyFullControl or ApplyLevel1 to ApplyLevel5.
 * PermissionCatagory sorts the current flags into none set, all set or mixed, and ReadOnlyAccess
 * is computed from that result rather than read from a field. Copy moves the flags, together with
 * Name and Description, between instances.
 */
using System.Runtime.Serialization;

namespace DbCapCommon
{
    [DataContract]
    public class AccessLevel
    {
        #region Members

        /// <summary>
        /// Every flag starts false, so a newly constructed instance reports PermissionCatagory 0
        /// and ReadOnlyAccess true until a preset or setter turns something on.
        /// DataContractSerializer does not run field initialisers, so an instance it builds from
        /// data that omits Name or Description holds null there, not an empty string.
        /// </summary>
        string m_name = "";
        string m_description = "";
        bool m_administrationaccess = false;
        bool m_deletedocument = false;
        bool m_acceptdocument = false;
        bool m_changedbcstate = false;
        bool m_onholddocument = false;
        bool m_reinstatedocument = false;
        bool m_reprocessdocument = false;
        bool m_viewalldbcstates = false;
        bool m_allowhiddenfields = false;
        bool m_readonlyaccess = false;
        bool m_templatemanager = false;
        bool m_modifyheaderdata = false;
        bool m_modifylinedata = false;
        bool m_addlines = false;
        bool m_deletelines = false;
        bool m_modifytemplateextraction = false;
        bool m_edittemplates = false;
        bool m_documentlockmaintenance = false;
        bool m_showexporteddocuments = false;
        bool m_reorderlines = false;
        bool m_extractlines = false;
        #endregion Members

        #region Data 

        /// <summary>
        /// IsRequired = false lets a payload leave this member out. The flag then keeps the default
        /// false, the same as a fresh instance.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AdministrationAccess
        {
            get { return m_administrationaccess; }
            set { m_administrationaccess = value; }
        }

        [DataMember(IsRequired = false)]
        public bool ReadOnlyAccess
        {
            // The getter is true only when PermissionCatagory returns 0, which means all twenty
            // flags are false. After ApplyLevel2 it is false even though most actions stay off.
            // When serialised, this computed value is written.
            get 
            {
                int intpermission = PermissionCatagory();
                if (intpermission == 0) { return true; }
                return false; 
            }
            set { m_readonlyaccess = value; }
        }

        [DataMember(IsRequired = false)]
        public bool TemplateManager
        {
            get { return m_templatemanager; }
            set { m_templatemanager = value; }
        }

        [DataMember(IsRequired = false)]
        public bool ModifyHeaderData
        {
            get { return m_modifyheaderdata; }
            set { m_modifyheaderdata = value; }
        }

        [DataMember(IsRequired = false)]
        public bool ModifyLineData
        {
            get { return m_modifylinedata; }
            set { m_modifylinedata = value; }
        }

        [DataMember(IsRequired = false)]
        public bool AddLines
        {
            get { return m_addlines; }
            set { m_addlines = value; }
        }

        [DataMember(IsRequired = false)]
        public bool ReorderLines
        {
            get { return m_reorderlines; }
            set { m_reorderlines = value; }
        }
        [DataMember(IsRequired = false)]
        public bool ExtractLines
        {
            get { return m_extractlines; }
            set { m_extractlines = value; }
        }
        [DataMember(IsRequired = false)]
        public bool DeleteLines
        {
            get { return m_deletelines; }
            set { m_deletelines = value; }
        }

        [DataMember(IsRequired = false)]
        public bool ModifyTemplateExtraction
        {
            get { return m_modifytemplateextraction; }
            set { m_modifytemplateextraction = value; }
        }

        [DataMember(IsRequired = false)]
        public bool EditTemplate
        {
            get { return m_edittemplates; }
            set { m_edittemplates = value; }
        }

        /// <summary>
        /// Name and Description are carried by Copy but left alone by every preset method.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Name
        {
            get
            { return m_name; }
            set
            { m_name = value; }
        }
        [DataMember(IsRequired = false)]
        public string Description
        {
            get
            { return m_description; }
            set
            { m_description = value; }
        }
        [DataMember(IsRequired = false)]
        public bool DeleteDocument
        {
            get
            { return m_deletedocument; }
            set
            { m_deletedocument = value; }
        }
        [DataMember(IsRequired = false)]
        public bool AcceptDocument
        {
            get
            { return m_acceptdocument; }
            set
            { m_acceptdocument = value; }
        }
        [DataMember(IsRequired = false)]
        public bool ChangeDBCState
        {
            get
            { return m_changedbcstate; }
            set
            { m_changedbcstate = value; }
        }
        [DataMember(IsRequired = false)]
        public bool OnHoldDocument
        {
            get
            { return m_onholddocument; }
            set
            { m_onholddocument = value; }
        }
        [DataMember(IsRequired = false)]
        public bool ReinstateDocument
        {
            get
            { return m_reinstatedocument; }
            set
            { m_reinstatedocument = value; }
        }
        [DataMember(IsRequired = false)]
        public bool ReprocessDocument
        {
            get
            { return m_reprocessdocument; }
            set
            { m_reprocessdocument = value; }
        }
        [DataMember(IsRequired = false)]
        public bool ViewAllDBCStates
        {
            get
            { return m_viewalldbcstates; }
            set
            { m_viewalldbcstates = value; }
        }
        [DataMember(IsRequired = false)]
        public bool AllowHiddenFields
        {
            get
            { return m_allowhiddenfields; }
            set
            { m_allowhiddenfields = value; }
        }
        [DataMember(IsRequired = false)]
        public bool DocumentLockMaintenance
        {
            get
            { return m_documentlockmaintenance; }
            set
            { m_documentlockmaintenance = value; }
        }
        [DataMember(IsRequired = false)]
        public bool ShowExportedDocuments
        {
            get
            { return m_showexporteddocuments; }
            set
            { m_showexporteddocuments = value; }
        }

        #endregion Data

        #region Methods

        /// <summary>
        /// Turns all twenty flags on, so PermissionCatagory then returns 1 and ReadOnlyAccess is
        /// false. Name and Description are kept.
        /// </summary>
        public void ApplyFullControl()
        {
            m_readonlyaccess = false;
            ApplyOverallState(true);

        }

        /// <summary>
        /// Turns all twenty flags off, so PermissionCatagory then returns 0 and ReadOnlyAccess is
        /// true.
        /// </summary>
        public void ApplyReadOnly()
        {
            m_readonlyaccess = true;
            ApplyOverallState(false);
        }

        /// <summary>
        /// Writes the same value to each of the twenty permission fields. A flag added to the class
        /// must also be added here, in PermissionCatagory, in the private Copy and in each
        /// ApplyLevel method, or the presets and the category will disagree about it.
        /// </summary>
        private void ApplyOverallState(bool benabled)
        {

            m_acceptdocument = benabled;
            m_addlines = benabled;
            m_administrationaccess = benabled;
            m_allowhiddenfields = benabled;
            m_changedbcstate = benabled;
            m_deletedocument = benabled;
            m_deletelines = benabled;
            m_documentlockmaintenance = benabled;
            m_modifyheaderdata = benabled;
            m_modifylinedata = benabled;
            m_modifytemplateextraction = benabled;
            m_edittemplates = benabled;
            m_onholddocument = benabled;
            m_reinstatedocument = benabled;
            m_reprocessdocument = benabled;
            m_templatemanager = benabled;
            m_viewalldbcstates = benabled;
            m_reorderlines = benabled;
            m_extractlines = benabled;
            m_showexporteddocuments = benabled;
        }


        /// <summary>
        /// Gives the same flags as ApplyReadOnly (all false, category 0) but leaves
        /// m_readonlyaccess unchanged.
        /// </summary>
        public void ApplyLevel1()
        {
            m_acceptdocument = false;
            m_addlines = false;
            m_reorderlines = false;
            m_extractlines = false;
            m_administrationaccess = false;
            m_allowhiddenfields = false;
            m_changedbcstate = false;
            m_deletedocument = false;
            m_deletelines = false;
            m_documentlockmaintenance = false;
            m_modifyheaderdata = false;
            m_modifylinedata = false;
            m_modifytemplateextraction = false;
            m_edittemplates = false;
            m_onholddocument = false;
            m_reinstatedocument = false;
            m_reprocessdocument = false;
            m_templatemanager = false;
            m_viewalldbcstates = false;
            m_showexporteddocuments = false;
        }

        /// <summary>
        /// Turns on line editing (add, reorder, extract, delete), header and line data changes,
        /// template extraction changes and putting documents on hold. Everything else stays off,
        /// including accepting documents, so the category is 2.
        /// </summary>
        public void ApplyLevel2()
        {
            m_acceptdocument = false;
            m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
            m_administrationaccess = false;
            m_allowhiddenfields = false;
            m_changedbcstate = false;
            m_deletedocument = false;
            m_deletelines = true;
            m_documentlockmaintenance = false;
            m_modifyheaderdata = true;
            m_modifylinedata = true;
            m_modifytemplateextraction = true;
            m_edittemplates = false;
            m_onholddocument = true;
            m_reinstatedocument = false;
            m_reprocessdocument = false;
            m_templatemanager = false;
            m_viewalldbcstates = false;
            m_showexporteddocuments = false;
        }
        /// <summary>
        /// Level 2 plus AcceptDocument but minus ModifyTemplateExtraction, so the levels do not
        /// simply add flags as they rise. Category 2.
        /// </summary>
        public void ApplyLevel3()
        {
            m_acceptdocument = true;
            m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
            m_administrationaccess = false;
            m_allowhiddenfields = false;
            m_changedbcstate = false;
            m_deletedocument = false;
            m_deletelines = true;
            m_documentlockmaintenance = false;
            m_modifyheaderdata = true;
            m_modifylinedata = true;
            m_modifytemplateextraction = false;
            m_edittemplates = false;
            m_onholddocument = true;
            m_reinstatedocument = false;
            m_reprocessdocument = false;
            m_templatemanager = false;
            m_viewalldbcstates = false;
            m_showexporteddocuments = false;

        }

        /// <summary>
        /// Level 3 plus ModifyTemplateExtraction, EditTemplates and ReprocessDocument. These stay
        /// off: administration, deleting documents, hidden fields, state changes, lock maintenance,
        /// reinstating, template manager, viewing all states and showing exported documents.
        /// Category 2.
        /// </summary>
        public void ApplyLevel4()
        {
            m_acceptdocument = true;
            m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
            m_administrationaccess = false;
            m_allowhiddenfields = false;
            m_changedbcstate = false;
            m_deletedocument = false;
            m_deletelines = true;
            m_documentlockmaintenance = false;
            m_modifyheaderdata = true;
            m_modifylinedata = true;
            m_modifytemplateextraction = true;
            m_edittemplates = true;
            m_onholddocument = true;
            m_reinstatedocument = false;
            m_reprocessdocument = true;
            m_templatemanager = false;
            m_viewalldbcstates = false;
            m_showexporteddocuments = false;
        }

        /// <summary>
        /// Gives the same flags as ApplyFullControl (all true, category 1) but leaves
        /// m_readonlyaccess unchanged.
        /// </summary>
        public void ApplyLevel5()
        {
            m_acceptdocument = true;
            m_addlines = true;
            m_reorderlines = true;
            m_extractlines = true;
            m_administrationaccess = true;
            m_allowhiddenfields = true;
            m_changedbcstate = true;
            m_deletedocument = true;
            m_deletelines = true;
            m_documentlockmaintenance = true;
            m_modifyheaderdata = true;
            m_modifylinedata = true;
            m_modifytemplateextraction = true;
            m_edittemplates = true;
            m_onholddocument = true;
            m_reinstatedocument = true;
            m_reprocessdocument = true;
            m_templatemanager = true;
            m_viewalldbcstates = true;
            m_showexporteddocuments = true;
        }

        /// <summary>
        /// Returns 0 when every one of the twenty flags is false, 1 when every one is true, and 2
        /// for any mix. Each nested chain acts as an AND across all the flags, and the first failed
        /// test drops out of that chain. Example: after ApplyLevel4 the first chain stops at
        /// AcceptDocument (true) and the second at AdministrationAccess (false), so the result is
        /// 2.
        /// </summary>
        public int PermissionCatagory()
        {
            if (!m_acceptdocument)
                if (!m_addlines)
                    if (!m_administrationaccess)
                        if (!m_allowhiddenfields)
                            if (!m_changedbcstate)
                                if (!m_deletedocument)
                                    if (!m_deletelines)
                                        if (!m_reorderlines)
                                            if (!m_extractlines)
                                                if (!m_documentlockmaintenance)
                                                    if (!m_modifyheaderdata)
                                                        if (!m_modifylinedata)
                                                            if (!m_modifytemplateextraction)
                                                                if (!m_edittemplates)
                                                                    if (!m_onholddocument)
                                                                        if (!m_reinstatedocument)
                                                                            if (!m_reprocessdocument)
                                                                                if (!m_templatemanager)
                                                                                    if (!m_viewalldbcstates)
                                                                                       if (!m_showexporteddocuments)
                                                                                           return 0;

            // The return 1 at the end of this chain is the body of the innermost test on
            // m_showexporteddocuments, whatever its indentation suggests, so it needs all twenty
            // flags true.
            if (m_acceptdocument)
                if (m_addlines)
                    if (m_administrationaccess)
                        if (m_allowhiddenfields)
                            if (m_changedbcstate)
                                if (m_deletedocument)
                                    if (m_deletelines)
                                        if (m_reorderlines)
                                            if (m_extractlines)
                                                if (m_documentlockmaintenance)
                                                    if (m_modifyheaderdata)
                                                        if (m_modifylinedata)
                                                            if (m_modifytemplateextraction)
                                                                if (m_edittemplates)
                                                                    if (m_onholddocument)
                                                                        if (m_reinstatedocument)
                                                                            if (m_reprocessdocument)
                                                                                if (m_templatemanager)
                                                                                    if (m_viewalldbcstates)
                                                                                        if (m_showexporteddocuments)
                                                                                    return 1;

            // Reached by any mixed set, including all of ApplyLevel2, ApplyLevel3 and ApplyLevel4.
            return 2;
        }

        /// <summary>
        /// Copies this instance's values into the argument, not the other way round, and returns
        /// this instance rather than the argument. A null argument throws NullReferenceException
        /// inside the private Copy.
        /// </summary>
        public AccessLevel Copy(AccessLevel objaccesslevel)
        {
            Copy(this, objaccesslevel);
            return this;
        }

        /// <summary>
        /// Returns a new, separate instance with the same flags, Name and Description. The strings
        /// are shared references, which cannot change under either instance because strings are
        /// immutable.
        /// </summary>
        public AccessLevel Copy()
        {
            AccessLevel objaccesslevelnew = new AccessLevel();
            Copy(this, objaccesslevelnew);
            return objaccesslevelnew;
        }

        /// <summary>
        /// Works through the public properties, so ReadOnlyAccess is not transferred. The target
        /// still reports the same ReadOnlyAccess, because that value is recomputed from the copied
        /// flags. Each flag added to the class needs its own line here.
        /// </summary>
        private void Copy(AccessLevel objaccesslevelfrom, AccessLevel objaccesslevelto)
        {
            objaccesslevelto.AcceptDocument = objaccesslevelfrom.AcceptDocument;
            objaccesslevelto.AddLines = objaccesslevelfrom.AddLines;
            objaccesslevelto.ReorderLines = objaccesslevelfrom.ReorderLines;
            objaccesslevelto.ExtractLines = objaccesslevelfrom.ExtractLines;
            objaccesslevelto.AdministrationAccess = objaccesslevelfrom.AdministrationAccess;
            objaccesslevelto.AllowHiddenFields = objaccesslevelfrom.AllowHiddenFields;
            objaccesslevelto.ChangeDBCState = objaccesslevelfrom.ChangeDBCState;
            objaccesslevelto.DeleteDocument = objaccesslevelfrom.DeleteDocument;
            objaccesslevelto.DeleteLines = objaccesslevelfrom.DeleteLines;
            objaccesslevelto.Description = objaccesslevelfrom.Description;
            objaccesslevelto.DocumentLockMaintenance = objaccesslevelfrom.DocumentLockMaintenance;
            objaccesslevelto.ModifyHeaderData = objaccesslevelfrom.ModifyHeaderData;
            objaccesslevelto.ModifyLineData = objaccesslevelfrom.ModifyLineData;
            objaccesslevelto.ModifyTemplateExtraction = objaccesslevelfrom.ModifyTemplateExtraction;
            objaccesslevelto.EditTemplate = objaccesslevelfrom.EditTemplate;
            objaccesslevelto.Name = objaccesslevelfrom.Name;
            objaccesslevelto.OnHoldDocument = objaccesslevelfrom.OnHoldDocument;
            objaccesslevelto.ReinstateDocument = objaccesslevelfrom.ReinstateDocument;
            objaccesslevelto.ReprocessDocument = objaccesslevelfrom.ReprocessDocument;
            objaccesslevelto.TemplateManager = objaccesslevelfrom.TemplateManager;
            objaccesslevelto.ViewAllDBCStates = objaccesslevelfrom.ViewAllDBCStates;
            objaccesslevelto.ShowExportedDocuments = objaccesslevelfrom.ShowExportedDocuments;
        }
        #endregion Methods
    }
}
