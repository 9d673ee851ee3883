// Stand-in for DbLoginLib, the client of the product's sign-in service.
using System.Xml;

namespace DbLoginLib
{
    public static class DbLoginIf
    {
        /// <summary>
        /// The capture server and port of the environment in the settings file. Every application
        /// and module of an environment uses the same server. An unknown environment gives "" and
        /// leaves the port as it is.
        /// </summary>
        public static string FindServer(string env, string app, string module, ref int port)
        {
            XmlElement el = Settings.Find(Settings.Root(), "environment", env);
            if (el == null)
                return "";
            int.TryParse(el.GetAttribute("port"), out port);
            return el.GetAttribute("server");
        }
    }
}
