/*
 * Deletes one named platform after an optional confirmation. Execute requires a platform name,
 * finds it by exact name among GetPlatforms, asks Y/N on the console unless silenced, and then
 * calls PlatformManager.Remove. Missing or unknown names and removal failures throw CLI
 * exceptions, and when -o is set the message is first recorded in the results file. Success writes
 * a message and returns 0. The command declares Administrator as its required role.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Principal;

using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class RemovePlatformCommand : CLICommand
    {
        #region Overrides

        public override string Name
        {
            get { return "RemovePlatform"; }
        }

        public override string Alias
        {
            get
            {
                return "rp";
            }
        }

        public override string HelpSummary
        {
            get { return "Removes a platform from the repository."; }
        }

        public override string Usage
        {
            get { return "RemovePlatform Platform [-Silent]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> parms = new List<CLIUnnamedParameter>();

                parms.Add(new CLIUnnamedParameter("Platform",
                    "The name of the platform to delete."));

                return parms.ToArray();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                flags.Add(new CLIFlag("Silent", "s",
                    "Removes the platform without prompting for confirmation."));
                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("Removing a platform from the repository permanently ");
                sb.Append("deletes all files within the platform. The only way to ");
                sb.Append("restore the platform is to reinstall it.");

                return sb.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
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

            // The platform name is the second unnamed entry, so fewer than two entries means no
            // platform was given and a CLIParameterException is thrown.
            if (unnamedArgs.Count < 2)
            {
                OutputHelper.WriteException("A platform must be specified.", null, outputToFile);
                throw new CLIParameterException("A platform must be specified.");
            }

            string platformName = unnamedArgs[1];

            Platform platform = null;

            // Matching is an exact, case-sensitive string comparison. There is no break, so if
            // several platforms shared the name the last one would be kept.
            foreach (Platform p in PlatformManager.GetPlatforms())
            {
                if (p.Name == platformName)
                {
                    platform = p;
                }
            }

            // An unknown name is treated as an execution error and thrown, not returned as -1 as
            // the lookup commands do.
            if (platform == null)
            {
                string msg = string.Format("Platform \"{0}\" does not exist.", platformName);
                OutputHelper.WriteException(msg, null, outputToFile);
                throw new CLIExecutionException(msg);
            }

            // If the -Silent argument was not specified, ask if the user is sure they want to remove the Platform.
            if (!flags.Contains("s") && !flags.Contains("S") && !flags.Contains("o") && !flags.Contains("O"))
            {
                Console.WriteLine("Are you sure you want to remove platform \"{0}\"?", platformName);
                Console.Write("[Y/N]:");
                string strInput = Console.ReadLine();
                // Any reply other than "y" in either case cancels and still returns 0. An o or O
                // flag also skips this prompt.
                if (strInput.ToLower() != "y")
                {
                    Console.WriteLine("Operation cancelled.");
                    return 0;
                }
            }

            try
            {
                // Remove receives the Platform object found above, not the name, so the name check
                // has already succeeded when deletion starts.
                PlatformManager.Remove(platform);
            }
            catch (Exception e)
            {
                // This message uses platform.Name, while the messages before and after use the
                // typed name. The two are equal because of the exact match above.
                string msg = string.Format("Unable to remove platform \"{0}\"", platform.Name);
                OutputHelper.WriteException(msg, e.ToString(), outputToFile);
                throw new CLIExecutionException(msg, e);
            }

            // This point is reached only if Remove returned without throwing.
            string results = string.Format("Platform \"{0}\" was successfully removed.", platformName);
            OutputHelper.WriteResults(results, 0, outputToFile);

            return 0;
        }
        #endregion
    }
}
