/*
 * Wraps the IWCFClient channel given at construction and forwards ExtractType to that channel's
 * wcfGetTemplateExtractType call.
 */
using DbCapRemote;

namespace DbCapCommon
{
    public class wcfTemplateProxy
    {
        IWCFClient m_session;

        public wcfTemplateProxy(IWCFClient session)
        {
            m_session = session;
        }


        public int ExtractType()
        {
            return m_session.wcfGetTemplateExtractType();
        }
    }
}
