/*
 * Holds the state of one slot as plain get/set properties: an integer value, a document id, a
 * status text, an OCR request flag, and a lock owner and lock time. No setter checks or converts
 * its input.
 */
namespace DbCapAdmin
{
    public class Slot
    {
        private int m_value;
        private int m_docid;
        /// <summary>
        /// The strings start empty rather than null, so they can be read without a null check
        /// unless a caller assigns null.
        /// </summary>
        private string m_status = "";
        private bool m_ocrrequest = false;
        private string m_lockedowner = "";
        /// <summary>
        /// Lock time is kept as text, so its format is whatever the caller stores.
        /// </summary>
        private string m_lockedtime = "";
        public string LockedOwner
        {
            get
            {
                return m_lockedowner;
            }
            set
            {
                m_lockedowner = value;
            }
        }
        public string LockedTime
        {
            get
            {
                return m_lockedtime;
            }
            set
            {
                m_lockedtime = value;
            }
        }
        public bool OCRRequest
        {
            get
            {
                return m_ocrrequest;
            }
            set
            {
                m_ocrrequest = value;
            }
        }
        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }
        public int DocId
        {
            get
            {
                return m_docid;
            }
            set
            {
                m_docid = value;
            }
        }
        public string Status
        {
            get 
            {
                return m_status;
            }
            set 
            {
                m_status = value;
            }
        }
        

    }
}
