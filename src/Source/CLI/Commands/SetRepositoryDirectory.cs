using CLI.Core;
using System.Security.Principal;
using System.Collections.Generic;
using System.Text;
using PlatformManagement.Core;

namespace PM
{
    /// <summary>
    /// Sets the directory that is used as the root to store platforms 
    /// </summary>
    class SetRepositoryDirectoryCommand : CLICommand
    {

        /// <summary>
        /// Gets the official name of this command
        /// </summary>
        public override string Name
        {
            get
            {
                return "SetRepositoryDirectory";
            }
        }

        /// <summary>
        /// Gets the alias of this command
        /// </summary>
        public override string Alias
        {
            get
            {
                return "srd";
            }
        }

        /// <summary>
        /// Gets the help summary for this command
        /// </summary>
        public override string HelpSummary
        {
            get
            {
                return "Changes the location used for the platform repository.";
            }
        }

        /// <summary>
        /// Gets the string listing out the usage of the command
        /// </summary>
        public override string Usage
        {
            get
            {
                return "SetRepositoryDirectory Path";
            }
        }

        /// <summary>
        /// Gets any unnamed parameters to the command
        /// </summary>
        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unnamedParams = new List<CLIUnnamedParameter>();
                unnamedParams.Add(
                    new CLIUnnamedParameter("Path",
                    "A fully qualified path to a directory that " +
                    "will become the new location for the " +
                    "repository."));
                return unnamedParams.ToArray();
            }
        }

        /// <summary>
        /// Gets any additional notes or usage help for a command
        /// </summary>
        public override string Notes
        {
            get
            {
                StringBuilder value = new StringBuilder();
                // Keep this text in step with the behaviour of
                // PlatformManager.SetRepositoryDirectory, since users rely on it to know the old
                // platforms stay where they are.
                value.Append("If the directory specified does not exist, it ");
                value.Append("will be created. Platforms in the existing ");
                value.Append("repository will not be moved, modified, "); 
                value.Append("or affected by this command. However, changing ");
                value.Append("the repository location will prevent ");
                value.Append("platforms in the old repository from being found.");

                return value.ToString();
            }
        }

        /// <summary>
        /// Gets the minimum level of access required to execute this command
        /// </summary>
        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get
            {
                // Changing the repository location affects every later lookup of platforms, so the
                // command demands the Administrator role.
                return WindowsBuiltInRole.Administrator;
            }
        }

        /// <summary>
        /// Gets any flags (on/off switches) to the command
        /// </summary>
        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> flags = new List<CLIFlag>();

                // The name and alias given here must match the strings Execute checks for, or the
                // switch is silently ignored.
                flags.Add(new CLIFlag("OutputToFile",
                    "o",
                    "Outputs the results to a file results.txt in " +
                    "folder PM under user's application data folder."));

                return flags.ToArray();
            }
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="unnamedArgs">A list of unnamed arguments passed into the comand.</param>
        /// <param name="namedArgs">A dictionary of named parameters (key/value pairs) passed into the command.</param>
        /// <param name="flags">A list of flags (on/off switches) passed into the command.</param>
        /// <returns>The result of executing the command (-1 for error, 0 for success)</returns>
        public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs, List<string> flags)
        {
            bool outputToFile = false;
            // A flag may arrive under its full name or its alias, so both are checked. Either one
            // sends every result below to the file instead of only the console.
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {//Set this to true.
                outputToFile = true;
            }

            // The path is read from index 1, so fewer than two unnamed arguments means no path was
            // given. The error is reported and -1 returned before the repository is touched.
            if (unnamedArgs.Count < 2)
            {//The path must be specified.
                OutputHelper.WriteResults("A path must be specified.", -1, 
                    outputToFile);
                return -1;
            }
            
            //Set the repository directory.
            try
            {
                PlatformManager.SetRepositoryDirectory(unnamedArgs[1]);
            }
            catch (System.Exception e)
            {//An error occurred.
                // Any exception from the change is reduced to its message and an exit code of -1,
                // so the caller always gets a result line rather than an unhandled exception.
                OutputHelper.WriteResults(e.Message, -1, outputToFile);
                return -1;
            }
            
            //If we made it this far, we were successful.
            string message = string.Format(
                "Successfully changed platform repository to \"{0}\"",
                unnamedArgs[1]);

            // Reached only when SetRepositoryDirectory returned without throwing. The message
            // echoes the path exactly as typed, not a normalized form.
            OutputHelper.WriteResults(message, 0, outputToFile);
            return 0;
        }
    }
}
