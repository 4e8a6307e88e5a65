/*
 * Prints the platform repository directory held by PlatformManager.RepositoryDirectory and returns
 * 0, or reports that none is configured and returns -1. It takes no parameters. Only the -o flag
 * matters, and it redirects the message to the results file through OutputHelper.
 */
using System;
using System.Collections.Generic;

using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class GetRepositoryDirectoryCommand : CLICommand
    {
        #region Overrides
        public override string Name
        {
            get { return "GetRepositoryDirectory"; }
        }

        public override string Alias
        {
            get
            {
                return "grd";
            }
        }

        public override string HelpSummary
        {
            get
            {
                return "Writes the fully qualified path to the platform repository to the console";
            }
        }

        public override string Usage
        {
            get
            {
                return "GetRepositoryDirectory";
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
        #endregion

        public override int Execute(List<string> unnamedParameters,
            Dictionary<string, string> namedParameters, List<string> flags)
        {
            // Both spellings of the output flag are checked, so either the long name or its alias
            // turns on file output.
            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            string path = PlatformManager.RepositoryDirectory;

            // Both null and an empty string count as not configured.
            if (string.IsNullOrEmpty(path))
            {
                OutputHelper.WriteResults("A repository is not configured.", -1, outputToFile);
                return -1;
            }
            else
            {
                // The property is read a second time here instead of reusing path, so the printed
                // value comes from this second read.
                OutputHelper.WriteResults(PlatformManager.RepositoryDirectory, 0, outputToFile);
                return 0;
            }
        }
    }
}
