/*
 * Marks a platform as the default. With a name argument the platform comes from
 * PlatformManager.GetPlatform. With none, an existing default is kept, and only when no default
 * exists does the first platform from GetPlatforms become the default. The change itself is
 * Platform.MakeDefault, whose exceptions are caught and reported as -1 instead of being rethrown.
 * All messages go through OutputHelper, so -o sends them to the results file. The command declares
 * Administrator as its required role.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Principal;

using CLI.Core;
using PlatformManagement.Core;

namespace PM
{
    class SetDefaultCommand : CLICommand
    {
        #region Overrides
        public override string Name
        {
            get { return "SetDefault"; }
        }

        public override string Alias
        {
            get
            {
                return "sd";
            }
        }

        public override string HelpSummary
        {
            get { return "Sets the default platform to be used by tools."; }
        }

        public override string Usage
        {
            get { return "SetDefault [Platform Name|Directory]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> parms = new List<CLIUnnamedParameter>();

                // Both entries feed the help text. Execute reads the second unnamed entry and
                // passes it to GetPlatform, which does the matching.
                parms.Add(new CLIUnnamedParameter("Platform Name",
                    "The name of the platform to set as the default."));
                parms.Add(new CLIUnnamedParameter("Platform Directory",
                    "The directory name of a platform to set as the default."));

                return parms.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("If no platform is specified AND no existing default ");
                sb.Append("exists, the first platform found will become the new ");
                sb.Append("default. If a default does exist and no platform is ");
                sb.Append("specified, the default is left unchanged.");
                sb.AppendLine();

                sb.Append("If a platform is specified, a match is first attempted ");
                sb.Append("based on platform name. If no matching platform is found ");
                sb.Append("the value supplied is treated as a directory name. If the ");
                sb.Append("specified value does not correspond with a valid platform, ");
                sb.Append("the operation fails.");

                return sb.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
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

        public override int Execute(List<string> unnamedArgs,
            Dictionary<string, string> namedArgs,
            List<string> flags)
        {

            bool outputToFile = false;
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            Platform platform = null;

            // A count above one means a value follows the first entry. That value alone decides
            // the platform, and any later entries are ignored.
            if (unnamedArgs.Count > 1)
            {
                // If the user specifies a platform, look for that platform
                string platformName = unnamedArgs[1];

                platform = PlatformManager.GetPlatform(platformName);

                // A null from GetPlatform fails with -1 before MakeDefault is called, so the
                // current default is left untouched.
                if (platform == null)
                {
                    string outputMessage = string.Format("Unable to find platform \"{0}\"", platformName);
                    OutputHelper.WriteResults(outputMessage, -1, outputToFile);
                    return -1;
                }
            }
            else
            {
                // If no platform is specified, we are either keeping or changing the existing default

                // If a default already exists, there is nothing to do, so get out!
                Platform existingDefault = FindDefaultPlatform();

                // An already configured default counts as success with code 0, and the message
                // names that platform.
                if (existingDefault != null)
                {
                    string outputMessage = string.Format("The default platform is already configured to \"{0}\"", existingDefault.Name);
                    OutputHelper.WriteResults(outputMessage, 0, outputToFile);
                    return 0;
                }

                // If there currently is no default set, make the first platform the new default.
                Platform[] platforms = PlatformManager.GetPlatforms();

                // With no platforms at all there is nothing to promote, so this case fails with
                // -1, unlike the already-configured case above.
                if (platforms.Length < 1)
                {
                    OutputHelper.WriteResults("There are no available platforms to set as the default.", -1, outputToFile);
                    return -1;
                }

                // Array order decides the choice. If GetPlatforms returns [A, B] and neither is
                // the default, A becomes the default.
                platform = platforms[0];
            }

            try
            {
                // Both paths meet here, so a named platform and a first-found platform are handled
                // the same way from this point.
                platform.MakeDefault();
            }
            catch (Exception e)
            {
                // Only the exception message is reported. The exception is swallowed and the
                // command returns -1 instead of throwing, unlike the remove commands.
                OutputHelper.WriteResults(e.Message, -1, outputToFile);
                return -1;
            }

            string message = string.Format("Successfully changed default to \"{0}\"", platform.Name);
            OutputHelper.WriteResults(message, 0, outputToFile);
            return 0;
        }

        /// <summary>
        /// Returns the first platform with IsDefault set, or null when none is flagged. It is the
        /// same scan the other commands write out inline.
        /// </summary>
        private Platform FindDefaultPlatform()
        {
            Platform defaultPlatform = null;

            foreach(Platform platform in PlatformManager.GetPlatforms())
            {
                if (platform.IsDefault)
                {
                    defaultPlatform = platform;
                    break;
                }
            }

            return defaultPlatform;
        }
    }
}
