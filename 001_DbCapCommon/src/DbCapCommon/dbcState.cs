/*
 * A data contract carrying a state number and two display messages. Each member is marked
 * IsRequired = false, so deserialisation accepts messages that omit it.
 */
namespace DbCapCommon
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class dbcState
    {
        private int m_state;
        /// <summary>
        /// The empty-string initialisers apply only to instances made with new.
        /// DataContractSerializer does not run them when deserialising, so an omitted message
        /// arrives as null.
        /// </summary>
        private string m_tbcdisplaymessage = "";
        private string m_onholddisplaymessage = "";

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public int State
        {
            get
            {
                return m_state;
            }
            set
            {
                m_state = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public string TbcDisplayMessage
        {
            get
            {
                return m_tbcdisplaymessage;
            }
            set
            {
                m_tbcdisplaymessage = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public string OnHoldDisplayMessage
        {
            get
            {
                return m_onholddisplaymessage;
            }
            set
            {
                m_onholddisplaymessage = value;
            }
        }
    }
}
