namespace ZALBEREN.Globalization
{
    /// <summary>
    /// The program's messages, from the table Strings\Messages.txt.
    /// </summary>
    public class MessageFactory : ResourceFactory
    {
        private static MessageFactory _instance;

        private MessageFactory() : base("Messages")
        {
        }

        public static MessageFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MessageFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The key itself is returned when the table lacks it.
        /// </summary>
        public static string GetString(string key)
        {
            return Instance.Lookup(key, key);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Instance.Lookup(key, defaultValue);
        }
    }
}
