// Stand-in for DbLoginLib, the client of the product's sign-in service.
// Reads DbLogin.xml, the settings file that lies beside this assembly.
using System;
using System.IO;
using System.Xml;

namespace DbLoginLib
{
    internal static class Settings
    {
        public static XmlElement Root()
        {
            string dir = Path.GetDirectoryName(typeof(Settings).Assembly.Location);
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "DbLogin.xml"));
            return doc.DocumentElement;
        }

        // The child element with this tag and name (names compare ignoring case), or null.
        public static XmlElement Find(XmlElement parent, string tag, string name)
        {
            if (parent == null || name == null)
                return null;
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement el = node as XmlElement;
                if (el != null && el.Name == tag && string.Equals(el.GetAttribute("name"), name, StringComparison.OrdinalIgnoreCase))
                    return el;
            }
            return null;
        }

        public static XmlElement User(string name)
        {
            return Find(Root(), "user", name);
        }

        public static XmlElement UserEnvironment(string user, string env)
        {
            return Find(User(user), "environment", env);
        }
    }
}
