using System;
using System.IO;
using System.Xml;

namespace Probe_API.Tools
{
    /// <summary>
    /// The user's settings, kept in an XML file as &lt;entry key="..." value="..."/&gt; elements
    /// under one root. Keys are attributes, since many of them are numbers (preset ids).
    /// </summary>
    public class SharedPreferences
    {
        public static SharedPreferences prefs = new SharedPreferences();

        public string GetUserSetXmlPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Probe_API", "UserSet.xml");
        }

        /// <summary>
        /// The value stored under key, or defaultValue when the file or the key is missing.
        /// </summary>
        public string ReadXML(string key, string defaultValue, string xmlPath)
        {
            if (!File.Exists(xmlPath))
            {
                return defaultValue;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
            foreach (XmlElement entry in doc.DocumentElement.GetElementsByTagName("entry"))
            {
                if (entry.GetAttribute("key") == key)
                {
                    return entry.GetAttribute("value");
                }
            }
            return defaultValue;
        }
    }
}
