/*
 * Deletes every platform through PlatformManager.RemoveAll, after a console Y/N confirmation
 * unless that is skipped. The command reports Administrator as its required role. If removal
 * fails, the failure is logged to the results file in file mode and rethrown as
 * CLIExecutionException wrapping the original exception. Success writes a confirmation message and
 * returns 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Principal;
using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class RemoveAllPlatformsCommand : CLICommand
    {
        #region Overrides
        public override string Name
        {
            get { return "RemoveAll"; }
        }

        public override string HelpSummary
        {
            get { return "Removes all platforms in the repository"; }
        }

        public override string Usage
        {
            get { return "RemoveAll [-Silent]"; }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                flags.Add(new CLIFlag("Silent", "s",
                    "Reoves all platforms without prompting for confirmation."));
                flags.Add(new CLIFlag("OutputToFile", "o", "Outputs the results to a file results.txt in folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("Removing a platform permanently deletes all files within ");
                sb.Append("the platform. The only way to restore the platform is to ");
                sb.Append("reinstall it.");

                return sb.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            // Administrator is the role this command declares through the CLICommand override.
            get { return WindowsBuiltInRole.Administrator; }
        }
        #endregion

        public override int Execute(List<string> unnamedArgs,
            Dictionary<string, string> namedArgs,
            List<string> flags)
        {

            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            // The prompt is skipped when s, S, o or O is present. Requesting file output therefore
            // also removes without asking, and the command does not wait on console input.
            if (!flags.Contains("s") && !flags.Contains("S") && !flags.Contains("o") && !flags.Contains("O"))
            {
                Console.WriteLine("Are you sure you want to remove all platforms?");
                Console.Write("[Y/N]:");
                string strInput = Console.ReadLine();
                // Any reply other than "y" in either case, including an empty line, cancels the
                // operation. It returns exit code 0, the same code as success.
                if (strInput.ToLower() != "y")
                {
                    Console.WriteLine("Operation cancelled.");
                    return 0;
                }
            }

            try
            {
                PlatformManager.RemoveAll();
            }
            catch (Exception e)
            {
                // The failure is recorded in the results file before the throw, since the throw
                // skips the success message below.
                OutputHelper.WriteException("Unable to remove platforms.", e.ToString(), outputToFile);
                throw new CLIExecutionException("Unable to remove platforms.", e);
            }

            OutputHelper.WriteResults("All platforms were successfully removed.", 0, outputToFile);
            return 0;
        }
    }
}
