using System.Collections.Generic;
using System.Security.Principal;

namespace CLI.Core
{
    /// <summary>
    /// A command that the CLIEngine can execute
    /// </summary>
    public abstract class CLICommand
    {
        /// <summary>
        /// Gets the official name of this command
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the alias of this command
        /// </summary>
        public virtual string Alias
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the help summary for this command
        /// </summary>
        public abstract string HelpSummary { get; }

        /// <summary>
        /// Gets the string listing out the usage of the command
        /// </summary>
        public abstract string Usage { get; }

        /// <summary>
        /// Gets any unnamed parameters to the command
        /// </summary>
        public virtual CLIUnnamedParameter[] UnNamedParameters
        {
            get { return new CLIUnnamedParameter[0]; }
        }

        /// <summary>
        /// Gets any named parameters (-name=value) to the command
        /// </summary>
        public virtual CLINamedParameter[] NamedParameters
        {
            get { return new CLINamedParameter[0]; }
        }

        /// <summary>
        /// Gets any flags (on/off switches) to the command
        /// </summary>
        public virtual CLIFlag[] Flags
        {
            get { return new CLIFlag[0]; }
        }

        /// <summary>
        /// Gets any additional notes or usage help for a command
        /// </summary>
        public virtual string Notes
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the minimum level of access required to execute this command
        /// </summary>
        public virtual WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.User; }
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="unnamedArgs">The command word, then the unnamed arguments passed into the command.</param>
        /// <param name="namedArgs">A dictionary of named parameters (key/value pairs) passed into the command.</param>
        /// <param name="flags">A list of flags (on/off switches) passed into the command.</param>
        /// <returns>The result of executing the command (-1 for error, 0 for success)</returns>
        public abstract int Execute(List<string> unnamedArgs,
            Dictionary<string, string> namedArgs,
            List<string> flags);
    }
}
