using System;

namespace DbCapRemote
{
    /// <summary>
    /// Template definition
    /// </summary>
    
    public abstract class TemplateDef : MarshalByRefObject
    {

        protected TemplateDef()
        {
        }


        //Template extract type
        public abstract int ExtractType
        {
            get;
            set;
        }

    }
}
