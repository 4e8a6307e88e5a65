/*
 * Resolves a platform, either by name or as the current default, and prints a directory path for
 * it. After parsing flags, Execute picks the platform and builds the path from the platform's
 * environment-variable entry or from its DirectoryPath. Then -r replaces that path with the root
 * and -s shortens it, in that order. Every outcome goes through OutputHelper, and the return value
 * is 0 on success or -1 when no platform can be found.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using CLI.Core;
using PlatformManagement.Core;
using Common.FileSystemUtilities;

namespace PM
{
    class GetPlatformDirectoryCommand : CLICommand
    {
        #region Overrides
        public override string Name
        {
            get { return "GetPlatformDirectory"; }
        }

        public override string Alias
        {
            get
            {
                return "gpd";
            }
        }
        public override string HelpSummary
        {
            get { return "Prints the path to the platform's directory out to the console."; }
        }

        public override string Usage
        {
            get { return "GetPlatformDirectory [PlatformName] [-s][-r]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> parms = new List<CLIUnnamedParameter>();

                parms.Add(new CLIUnnamedParameter("PlatformName",
                    "The name of the platform to get the path to."));

                return parms.ToArray();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                flags.Add(new CLIFlag("ShortPath", "s",
                    "Returns the path in an 8.3 format."));

                flags.Add(new CLIFlag("Root", "r",
                    "Returns the root directory of the platform, instead of the \"platform\" sub-directory of the platform."));

                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("PlatformName is optional. If it is not specified, the ");
                sb.Append("path to the current default platform is returned.");

                return sb.ToString();
            }
        }
        #endregion

        public override int Execute(List<string> unnamedParameters,
            Dictionary<string, string> namedParameters, List<string> flags)
        {
            string platformName = string.Empty;
            // The platform name is read from the second unnamed entry. With fewer entries it stays
            // empty and the default platform is used instead.
            if (unnamedParameters.Count >= 2)
            {
                platformName = unnamedParameters[1];
            }

            bool shortPath = false;
            if (flags.Contains("ShortPath") || flags.Contains("s"))
            {
                shortPath = true;
            }

            bool root = false;
            if (flags.Contains("Root") || flags.Contains("r"))
            {
                root = true;
            }

            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            Platform platform = null;

            // An empty name falls back to the first platform with IsDefault set. If none is
            // flagged, the command fails with -1 rather than picking one.
            if (string.IsNullOrEmpty(platformName))
            {
                foreach (Platform p in PlatformManager.GetPlatforms())
                {
                    if (p.IsDefault)
                    {
                        platform = p;
                        break;
                    }
                }

                if (platform == null)
                {
                    OutputHelper.WriteResults("A default platform is not defined. \\nPlease specify a platform by name or set the default.", -1, outputToFile);
                    return -1;
                }
            }
            else
            {
                // A null from GetPlatform is treated as an unknown name and reported with the name
                // quoted.
                platform = PlatformManager.GetPlatform(platformName);
                if (platform == null)
                {
                    string outputMessage = string.Format("Platform \"{0}\" does not exist.", platformName);
                    OutputHelper.WriteResults(outputMessage, -1, outputToFile);
                    return -1;
                }
            }

            string path = string.Empty;
            // When the platform defines this environment variable, its value is used with the
            // {PLATFORM} token replaced by the platform directory; for example "{PLATFORM}\sub"
            // with DirectoryPath "C:\P\X" gives "C:\P\X\sub". Otherwise the path is DirectoryPath
            // plus "platform", giving "C:\P\X\platform".
            if (platform.EnvironmentVariables.ContainsKey("BREWMP_PLATFORM"))
            {
                path = platform.EnvironmentVariables["BREWMP_PLATFORM"].Replace("{PLATFORM}", platform.DirectoryPath);
            }
            else
            {
                path = Path.Combine(platform.DirectoryPath,
                   "platform");
            }

            // The root flag discards whatever was computed above, so -r wins over the
            // environment-variable value.
            if (root)
            {
                path = platform.DirectoryPath;
            }

            // Shortening runs last, so -r -s yields the 8.3 form of the root directory.
            if (shortPath)
            {

                path = FileSystem.MakeShortPath(path);
            }

            OutputHelper.WriteResults(path, 0, outputToFile);
            return 0;
        }

    }
}
