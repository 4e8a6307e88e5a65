/*
 * Runs a command line through the CLICommand objects registered in Commands, and prints general or
 * per-command help. Execute treats an empty line or a first word of "help" as a help request.
 * Otherwise it looks the first word up by name or alias and sorts the remaining words into unnamed
 * arguments, named key/value pairs and flags. It then checks the administrator requirement and
 * calls the command's Execute. Lookup and help both walk Commands in insertion order, and failures
 * are printed and reported as -1.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace CLI.Core
{
    /// <summary>
    /// Finds the command named on the command line, hands it its arguments
    /// and prints help
    /// </summary>
    public class CLIEngine
    {
        private string _programName;
        /// <summary>
        /// Order matters here: the first command whose name or alias matches wins, and general help
        /// lists commands in this order.
        /// </summary>
        private List<CLICommand> _commands = new List<CLICommand>();

        public CLIEngine(string programName)
        {
            _programName = programName;
        }

        /// <summary>
        /// Gets the commands this engine can execute
        /// </summary>
        public List<CLICommand> Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// Executes the command named by args[0]
        /// </summary>
        /// <param name="args">The command word, then its arguments.</param>
        /// <returns>The result of the command (-1 for error, 0 for success)</returns>
        public int Execute(string[] args)
        {
            // The length test comes first so args[0] is never read from an empty array; no
            // arguments at all prints the same help as "help".
            if (args.Length == 0 || IsMatch("help", args[0]))
            {
                if (args.Length < 2)
                {
                    WriteHelp();
                    return 0;
                }

                // Only args[1] is used, so any further words after the command to describe are
                // ignored.
                return WriteCommandHelp(args[1]);
            }

            CLICommand command = FindCommand(args[0]);
            if (command == null)
            {
                WriteUnknownCommand(args[0]);
                return -1;
            }

            List<string> unnamedArgs = new List<string>();
            Dictionary<string, string> namedArgs = new Dictionary<string, string>();
            List<string> flags = new List<string>();

            // The command word stays at index 0 as typed, so a command's own positional arguments
            // start at index 1.
            unnamedArgs.Add(args[0]);
            for (int i = 1; i < args.Length; i++)
            {
                // Any word starting with "-" is never positional, whatever follows the dash.
                if (!args[i].StartsWith("-"))
                {
                    unnamedArgs.Add(args[i]);
                    continue;
                }

                string arg = args[i].Substring(1);
                int separator = arg.IndexOf('=');
                // Splitting at the first '=' keeps later ones in the value: "-xpath=/a[@b='c']"
                // gives key "xpath" and value "/a[@b='c']". The key stays as typed and is not
                // matched against NamedParameters, so aliases and casing are left to the command.
                // A repeated key keeps its last value.
                if (separator >= 0)
                {
                    namedArgs[arg.Substring(0, separator)] = arg.Substring(separator + 1);
                    continue;
                }

                // A declared flag is matched by name or alias ignoring case and passed on as its
                // alias when it has one, else its declared name. For a flag OutputToFile with
                // alias o, "-outputtofile" and "-O" both arrive as "o". An undeclared flag arrives
                // as typed, minus the dash.
                foreach (CLIFlag flag in command.Flags)
                {
                    if (IsMatch(flag.Name, arg) || IsMatch(flag.Alias, arg))
                    {
                        arg = string.IsNullOrEmpty(flag.Alias) ? flag.Name : flag.Alias;
                        break;
                    }
                }
                flags.Add(arg);
            }

            // Only the Administrator level is checked, and only after parsing; help requests
            // return before reaching it.
            if (command.RequiredExecutionLevel == WindowsBuiltInRole.Administrator &&
                !Environment.IsPrivilegedProcess)
            {
                Console.WriteLine("The command \"{0}\" requires administrator rights.", command.Name);
                return -1;
            }

            try
            {
                return command.Execute(unnamedArgs, namedArgs, flags);
            }
            catch (CLIParameterException e)
            {
                // The usage line follows the message so the user sees the expected form.
                Console.WriteLine(e.Message);
                Console.WriteLine("Usage: {0} {1}", _programName, command.Usage);
                return -1;
            }
            catch (CLIExecutionException e)
            {
                // Only one level of inner exception is printed; exception types other than these
                // two are not caught and leave Execute.
                Console.WriteLine(e.Message);
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
                return -1;
            }
        }

        private static bool IsMatch(string name, string value)
        {
            // A null alias compares unequal to any typed word, so a command or flag without an
            // alias matches by name alone.
            return string.Equals(name, value, StringComparison.OrdinalIgnoreCase);
        }

        private CLICommand FindCommand(string value)
        {
            foreach (CLICommand command in _commands)
            {
                if (IsMatch(command.Name, value) || IsMatch(command.Alias, value))
                {
                    return command;
                }
            }

            return null;
        }

        private void WriteUnknownCommand(string value)
        {
            Console.WriteLine("Unknown command \"{0}\".", value);
            Console.WriteLine("Type \"{0} help\" for a list of commands.", _programName);
        }

        private static string WithAlias(string name, string alias)
        {
            if (string.IsNullOrEmpty(alias))
            {
                return name;
            }

            return string.Format("{0} ({1})", name, alias);
        }

        private void WriteHelp()
        {
            Console.WriteLine("Usage: {0} <command> [parameters] [flags]", _programName);
            Console.WriteLine();
            Console.WriteLine("Commands:");
            foreach (CLICommand command in _commands)
            {
                // {0,-32} left-aligns the name in a 32-character column; a longer entry pushes the
                // summary right rather than being cut.
                Console.WriteLine("  {0,-32} {1}", WithAlias(command.Name, command.Alias), command.HelpSummary);
            }
            Console.WriteLine();
            Console.WriteLine("Type \"{0} help <command>\" for help on a command.", _programName);
        }

        private int WriteCommandHelp(string value)
        {
            CLICommand command = FindCommand(value);
            if (command == null)
            {
                WriteUnknownCommand(value);
                return -1;
            }

            Console.WriteLine("Usage: {0} {1}", _programName, command.Usage);
            Console.WriteLine(command.HelpSummary);

            // Each section prints only when it has entries, and Notes only when non-empty.
            if (command.UnNamedParameters.Length > 0)
            {
                Console.WriteLine();
                Console.WriteLine("Parameters:");
                foreach (CLIUnnamedParameter parameter in command.UnNamedParameters)
                {
                    Console.WriteLine("  {0,-24} {1}", parameter.Name, parameter.Description);
                }
            }

            if (command.NamedParameters.Length > 0)
            {
                Console.WriteLine();
                Console.WriteLine("Named parameters:");
                foreach (CLINamedParameter parameter in command.NamedParameters)
                {
                    Console.WriteLine("  {0,-24} {1}", WithAlias("-" + parameter.Name + "=value", "-" + parameter.Alias), parameter.Description);
                }
            }

            if (command.Flags.Length > 0)
            {
                Console.WriteLine();
                Console.WriteLine("Flags:");
                foreach (CLIFlag flag in command.Flags)
                {
                    Console.WriteLine("  {0,-24} {1}", WithAlias("-" + flag.Name, "-" + flag.Alias), flag.Description);
                }
            }

            if (!string.IsNullOrEmpty(command.Notes))
            {
                Console.WriteLine();
                Console.WriteLine("Notes:");
                Console.WriteLine(command.Notes);
            }

            return 0;
        }
    }
}
