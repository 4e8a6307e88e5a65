using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PlatformManagement.Core
{
    /// <summary>
    /// The repository of installed platforms: a directory holding one
    /// sub-directory, with its manifest.xml, for each platform. The repository
    /// directory and the default platform are kept in PlatformManager.xml
    /// under the user's application data folder.
    /// </summary>
    public static class PlatformManager
    {
        private const string ManifestFileName = "manifest.xml";

        private static string SettingsPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
                    Environment.SpecialFolderOption.Create), "Talvavan", "Brew MP", "PlatformManager.xml");
            }
        }

        /// <summary>
        /// Gets the fully qualified path of the repository, or null when none is set
        /// </summary>
        public static string RepositoryDirectory
        {
            get { return ReadSetting("RepositoryDirectory"); }
        }

        /// <summary>
        /// Gets or sets the fully qualified path of the default platform's directory
        /// </summary>
        internal static string DefaultPlatform
        {
            get { return ReadSetting("DefaultPlatform"); }
            set { WriteSetting("DefaultPlatform", value); }
        }

        /// <summary>
        /// Makes the directory the repository, creating it when it does not exist
        /// </summary>
        public static void SetRepositoryDirectory(string path)
        {
            string fullPath = Path.GetFullPath(path);

            Directory.CreateDirectory(fullPath);
            WriteSetting("RepositoryDirectory", fullPath);
        }

        /// <summary>
        /// Gets the platforms in the repository, in directory name order
        /// </summary>
        public static Platform[] GetPlatforms()
        {
            List<Platform> platforms = new List<Platform>();
            string repository = RepositoryDirectory;

            if (string.IsNullOrEmpty(repository) || !Directory.Exists(repository))
            {
                return platforms.ToArray();
            }

            string[] directories = Directory.GetDirectories(repository);
            Array.Sort(directories, StringComparer.Ordinal);

            foreach (string directory in directories)
            {
                string manifestPath = Path.Combine(directory, ManifestFileName);
                if (File.Exists(manifestPath))
                {
                    platforms.Add(new Platform(directory, manifestPath));
                }
            }

            return platforms.ToArray();
        }

        /// <summary>
        /// Gets the platform with the given name or, failing that, the given
        /// directory name or path; null when there is none
        /// </summary>
        public static Platform GetPlatform(string value)
        {
            Platform[] platforms = GetPlatforms();

            foreach (Platform platform in platforms)
            {
                if (platform.Name == value)
                {
                    return platform;
                }
            }

            foreach (Platform platform in platforms)
            {
                if (Path.GetFileName(platform.DirectoryPath) == value || platform.DirectoryPath == value)
                {
                    return platform;
                }
            }

            return null;
        }

        /// <summary>
        /// Deletes the platform's directory with all its files
        /// </summary>
        public static void Remove(Platform platform)
        {
            Directory.Delete(platform.DirectoryPath, true);
        }

        /// <summary>
        /// Removes every platform in the repository
        /// </summary>
        public static void RemoveAll()
        {
            foreach (Platform platform in GetPlatforms())
            {
                Remove(platform);
            }
        }

        private static string ReadSetting(string name)
        {
            string settingsPath = SettingsPath;
            if (!File.Exists(settingsPath))
            {
                return null;
            }

            XmlDocument settings = new XmlDocument();
            settings.Load(settingsPath);

            XmlNode node = settings.DocumentElement.SelectSingleNode(name);
            return node == null ? null : node.InnerText;
        }

        private static void WriteSetting(string name, string value)
        {
            string settingsPath = SettingsPath;
            XmlDocument settings = new XmlDocument();

            if (File.Exists(settingsPath))
            {
                settings.Load(settingsPath);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
                settings.AppendChild(settings.CreateElement("PlatformManager"));
            }

            XmlNode node = settings.DocumentElement.SelectSingleNode(name);
            if (node == null)
            {
                node = settings.DocumentElement.AppendChild(settings.CreateElement(name));
            }

            node.InnerText = value;
            settings.Save(settingsPath);
        }
    }
}
