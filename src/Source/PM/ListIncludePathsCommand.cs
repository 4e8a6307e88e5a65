/*
 * Lists every include path of one platform, chosen by name or as the current default. Platform
 * lookup works as in the other path commands: an empty name falls back to the first default
 * platform, and an unknown name fails with -1. Console output prints the paths one per line as it
 * goes. File output gathers them into one block and writes a single results record at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class ListIncludePathsCommand : CLICommand
    {
        #region Overrides
        public override string Name
        {
            get { return "ListIncludePaths"; }
        }

        public override string Alias
        {
            get { return "li"; }
        }

        public override string HelpSummary
        {
            get { return "Lists of the include paths of a platform"; }
        }

        public override string Usage
        {
            get { return "ListIncludePaths [PlatformName]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> parms = new List<CLIUnnamedParameter>();

                parms.Add(new CLIUnnamedParameter("PlatformName",
                    "The name of the platform to get the include path."));

                return parms.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("PlatformName is optional. If it is not specified, the ");
                sb.Append("include paths of the current default platform are listed.");

                return sb.ToString();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }

        public override int Execute(List<string> unnamedParameters,
            Dictionary<string, string> namedParameters, List<string> flags)
        {
            string platformName = string.Empty;
            // Only the second unnamed entry is read as the platform name, and any further entries
            // are ignored.
            if (unnamedParameters.Count >= 2)
            {
                platformName = unnamedParameters[1];
            }

            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            Platform platform = null;

            // With no name, the first platform whose IsDefault is set is used, and the loop breaks
            // there.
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

                // With no default and no name there is nothing to list, so the command stops with
                // -1 before touching IncludePath.
                if (platform == null)
                {
                    OutputHelper.WriteResults("A default platform is not defined. \\nPlease specify a platform by name or set the default.", -1, outputToFile);
                    return -1;
                }
            }
            else
            {
                platform = PlatformManager.GetPlatform(platformName);
                if (platform == null)
                {
                    string outputMessage = string.Format("Platform \"{0}\" does not exist.", platformName);
                    OutputHelper.WriteResults(outputMessage, -1, outputToFile);
                    return -1;
                }
            }

            StringBuilder outputMessages = new StringBuilder();
            // Each path is either written straight to the console or collected, so console mode
            // never calls OutputHelper for the list itself.
            foreach (string path in platform.IncludePath)
            {
                if (outputToFile)
                {
                    outputMessages.Append(path);
                    // A literal backslash-n pair separates the entries. It stays as typed in the
                    // results file, because OutputHelper converts it only for console output.
                    outputMessages.Append("\\n");
                }
                else
                {
                    Console.WriteLine(path);
                }
            }

            if (outputToFile)
            {
                // The whole list goes out as one record with code 0. An empty IncludePath still
                // writes a record, with empty output.
                OutputHelper.WriteResults(outputMessages.ToString(), 0, outputToFile);
            }

            return 0;
        }
        #endregion
    }
}
