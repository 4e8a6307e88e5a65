using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace PlatformManagement.Core
{
    /// <summary>
    /// A platform in the repository, read from its manifest.xml
    /// </summary>
    public class Platform
    {
        private XmlDocument _manifest = new XmlDocument();
        private Dictionary<string, string> _environmentVariables = new Dictionary<string, string>();
        private List<string> _includePath = new List<string>();

        internal Platform(string directoryPath, string manifestPath)
        {
            DirectoryPath = directoryPath;
            _manifest.Load(manifestPath);

            XmlNode name = _manifest.SelectSingleNode("/Platform/Name");
            Name = name == null ? null : name.InnerText;

            foreach (XmlElement variable in _manifest.SelectNodes("/Platform/EnvironmentVariables/Variable"))
            {
                _environmentVariables[variable.GetAttribute("Name")] = variable.GetAttribute("Value");
            }

            foreach (XmlNode path in _manifest.SelectNodes("/Platform/IncludePaths/Path"))
            {
                _includePath.Add(Path.Combine(DirectoryPath, path.InnerText));
            }
        }

        /// <summary>
        /// Gets the platform's name, as its manifest gives it
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the fully qualified path of the platform's directory
        /// </summary>
        public string DirectoryPath { get; private set; }

        /// <summary>
        /// Gets whether this is the default platform
        /// </summary>
        public bool IsDefault
        {
            get { return DirectoryPath == PlatformManager.DefaultPlatform; }
        }

        /// <summary>
        /// Gets the manifest's environment variables, by name
        /// </summary>
        public Dictionary<string, string> EnvironmentVariables
        {
            get { return _environmentVariables; }
        }

        /// <summary>
        /// Gets the manifest's include paths, relative ones combined with the platform's directory
        /// </summary>
        public List<string> IncludePath
        {
            get { return _includePath; }
        }

        /// <summary>
        /// Makes this platform the default
        /// </summary>
        public void MakeDefault()
        {
            PlatformManager.DefaultPlatform = DirectoryPath;
        }

        /// <summary>
        /// Evaluates an xpath on the manifest
        /// </summary>
        /// <param name="xpath">The xpath to evaluate.</param>
        /// <param name="value">The text of the first matching node, or the error.</param>
        /// <returns>0 when a node matched, -1 otherwise</returns>
        public int QueryXPath(string xpath, ref string value)
        {
            XmlNode node;
            try
            {
                node = _manifest.SelectSingleNode(xpath);
            }
            catch (XPathException e)
            {
                value = e.Message;
                return -1;
            }

            if (node == null)
            {
                value = string.Format("No value was found for xpath \"{0}\".", xpath);
                return -1;
            }

            value = node.InnerText;
            return 0;
        }
    }
}
