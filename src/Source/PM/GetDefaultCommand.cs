/*
 * Prints the name of the platform flagged as default, or an error, and returns 0 or -1 as the exit
 * code. It scans PlatformManager.GetPlatforms in order, and OutputHelper sends the text to the
 * console or, with -o, to the results file.
 */
using System;
using System.Collections.Generic;

using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class GetDefaultCommand : CLICommand
    {
        #region Overrides
        public override string Name
        {
            get { return "GetDefault"; }
        }

        public override string Alias
        {
           get {   return "gd"; }
        }

        public override string HelpSummary
        {
            get { return "Writes the name of the default platform to the console."; }
        }

        public override string Usage
        {
            get { return "GetDefault"; }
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
            bool outputToFile = false;
            // Both spellings are checked, so either the long name or its alias turns on file
            // output.
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            bool defaultFound = false;
            // Only the first platform with IsDefault set is reported, because the break stops the
            // scan and any later default is ignored.
            foreach (Platform platform in PlatformManager.GetPlatforms())
            {
                if (platform.IsDefault)
                {
                    OutputHelper.WriteResults(platform.Name, 0, outputToFile);
                    defaultFound = true;
                    break;
                }

            }

            if (!defaultFound)
            {
                // The "\\n" in this literal is a backslash followed by n. OutputHelper turns it
                // into a real line break only for console output.
                OutputHelper.WriteResults("Failed to find default platform. \\nPlease set a valid platform as the default.", -1, outputToFile);
                return -1;
            }

            return 0;

        }

    }
}
