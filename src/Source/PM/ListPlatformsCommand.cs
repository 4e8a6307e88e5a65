/*
 * Prints the names of installed platforms, optionally split by whether each name contains a fixed
 * marker substring. Names are collected in GetPlatforms order, one entry per platform. They are
 * then written once through OutputHelper with exit code 0.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class ListPlatformsCommand : CLICommand
    {
        #region Overrides

        public override string Name
        {
            get
            {
                return "ListPlatforms";
            }
        }

        public override string Alias
        {
            get
            {
                return "lp";
            }
        }

        public override string HelpSummary
        {
            get
            {
                return "Lists all of the installed platforms.";
            }
        }

        public override string Usage
        {
            get
            {
                return "ListPlatforms [-l] [-m]";
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                flags.Add(new CLIFlag("Legacy", "l",
                    "only list brew 3.x and 4.x platform."));

                flags.Add(new CLIFlag("BREWMP", "m",
                    "only list BREWMP platforms"));

                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }

        public override int Execute(List<string> unnamedArgs,
            Dictionary<string, string> namedArgs,
            List<string> flags)
        {
            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            StringBuilder sb = new StringBuilder();
            foreach (Platform platform in PlatformManager.GetPlatforms())
            {

                // The l/L filter keeps names that contain the marker, using a case-sensitive
                // Contains. The m/M filter below keeps the rest, so giving both lists every
                // platform exactly once.
                if (flags.Contains("l") || flags.Contains("L"))
                {
                    if (platform.Name.Contains("BREW"))
                    {
                        sb.Append(platform.Name);
                        // Entries are separated by the two-character backslash-n sequence. It
                        // becomes a line break on the console but stays as typed in the results
                        // file.
                        sb.Append("\\n");
                    }
                }

                if (flags.Contains("m") || flags.Contains("M"))
                {
                    if (!platform.Name.Contains("BREW"))
                    {
                        sb.Append(platform.Name);
                        sb.Append("\\n");
                    }
                }

                // The unfiltered branch runs only when neither filter letter is given and the flag
                // list is either empty or holds o/O. For example, "-o" alone lists every name into
                // the file.
                if ((flags.Count == 0 || flags.Contains("o") || flags.Contains("O")) &&
                    !flags.Contains("l") && !flags.Contains("L") &&
                    !flags.Contains("m") && !flags.Contains("M"))
                {
                    sb.Append(platform.Name);
                    sb.Append("\\n");
                }
            }

            // The list is written even when empty, and the code is 0 however many names matched.
            OutputHelper.WriteResults(sb.ToString(), 0, outputToFile);
            return 0;

        }

        #endregion
    }
}
