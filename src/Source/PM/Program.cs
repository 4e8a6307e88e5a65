/*
 * Entry point that registers each PM command with a CLIEngine named "PM.exe" and returns the
 * engine's Execute result as the process exit code.
 */
using CLI.Core;

namespace PM
{
    class Program
    {
        static int Main(string[] args)
        {
            CLIEngine cli = new CLIEngine("PM.exe");

            // Registration happens before cli.Execute runs, and a command not added here is absent
            // from this engine's Commands list.
            cli.Commands.Add(new GetRepositoryDirectoryCommand());
            cli.Commands.Add(new SetRepositoryDirectoryCommand());
            cli.Commands.Add(new ListPlatformsCommand());
            cli.Commands.Add(new GetPlatformDirectoryCommand());
            cli.Commands.Add(new GetDefaultCommand());
            cli.Commands.Add(new SetDefaultCommand());
            cli.Commands.Add(new RemovePlatformCommand());
            cli.Commands.Add(new RemoveAllPlatformsCommand());
            cli.Commands.Add(new ListIncludePathsCommand());
            cli.Commands.Add(new QueryXPathValue());

            return cli.Execute(args);
        }

    }
}
