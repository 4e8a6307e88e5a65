/*
 * Checks CLIEngine end to end by running the built program through PMSession. The tests cover help
 * output, case-insensitive command lookup, flag and named-parameter handling, and how the two
 * exception types are reported. One case instead registers a private command on an in-process
 * engine, to see the exact flags list that Execute receives.
 */
using System.Collections.Generic;
using System.IO;
using CLI.Core;
using Xunit;

namespace PM.Tests
{
    public class CLIEngineTests
    {
        [Fact]
        public void HelpListsTheCommandsAndDescribesOne()
        {
            using (PMSession pm = new PMSession())
            {
                PMResult all = pm.Run("help");
                Assert.Equal(0, all.ExitCode);
                Assert.Contains("PM.exe <command> [parameters] [flags]", all.Output);
                foreach (string name in new[] { "GetRepositoryDirectory (grd)", "SetRepositoryDirectory (srd)",
                    "ListPlatforms (lp)", "GetPlatformDirectory (gpd)", "GetDefault (gd)", "SetDefault (sd)",
                    "RemovePlatform (rp)", "RemoveAll", "ListIncludePaths (li)", "QueryXPathValue (qxp)" })
                {
                    Assert.Contains(name, all.Output);
                }
                // Running with no arguments must print exactly the general help.
                Assert.Equal(all.Output, pm.Run().Output);

                // The alias selects the command's help, which must show its usage, parameters,
                // flags and notes.
                PMResult one = pm.Run("help", "sd");
                Assert.Contains("SetDefault [Platform Name|Directory]", one.Output);
                Assert.Contains("Platform Directory", one.Output);
                Assert.Contains("-OutputToFile (-o)", one.Output);
                Assert.Contains("the operation fails.", one.Output);
            }
        }

        [Fact]
        public void CommandsAreFoundByNameOrAliasIgnoringCase()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // An upper-case alias and a lower-case full name both resolve, because lookup
                // ignores case.
                Assert.Equal(pm.Repository, pm.Run("GRD").Output.Trim());
                Assert.Equal(pm.Repository, pm.Run("getrepositorydirectory").Output.Trim());
            }
        }

        [Fact]
        public void LongFlagNamesArriveAsTheirAliases()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // Long flag names in any casing behave like their short aliases, because the
                // engine rewrites them to the alias. Expected paths use "/", so these process
                // tests assume a Unix-style file system.
                Assert.Equal(new[] { "BREW 3.1.5" }, pm.Run("lp", "-Legacy").Lines);
                Assert.Equal(pm.Repository + "/brew315", pm.Run("gpd", "BREW 3.1.5", "-ROOT").Output.Trim());

                // Run sends empty input, so this also shows that -Silent skips the confirmation
                // prompt rather than answering it.
                PMResult removed = pm.Run("rp", "BREW 3.1.5", "-Silent");
                Assert.Equal(0, removed.ExitCode);
                Assert.DoesNotContain("Are you sure", removed.Output);
                Assert.False(Directory.Exists(Path.Combine(pm.Repository, "brew315")));
            }

            // a flag without an alias arrives by its name
            FlagCommand command = new FlagCommand();
            CLIEngine engine = new CLIEngine("PM.exe");
            engine.Commands.Add(command);
            // The flag has no alias, so "-verbose" is rewritten to its declared name in its
            // declared casing, "Verbose".
            Assert.Equal(0, engine.Execute(new[] { "flag", "-verbose" }));
            Assert.Equal(new[] { "Verbose" }, command.Received);
        }

        [Fact]
        public void NamedParametersArriveByKeyAndKeepAnEqualsSignInTheirValue()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // The engine passes the key "x" or "xpath" as typed, and the test expects the
                // command to accept both. The positional platform name may follow the named
                // parameter. In the second query, the '=' inside the predicate survives because
                // only the first '=' splits.
                Assert.Equal("Brew MP 1.0.5", pm.Run("qxp", "-x=/Platform/Name", "Brew MP 1.0.5").Output.Trim());
                Assert.Equal("{PLATFORM}/sdk", pm.Run("qxp", "Brew MP 1.0.4",
                    "-xpath=/Platform/EnvironmentVariables/Variable[@Name='BREWMP_PLATFORM']/@Value").Output.Trim());
            }
        }

        [Fact]
        public void ErrorsArePrintedAndExitNonZero()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                pm.Run("NoSuchCommand").AssertFails("Unknown command \"NoSuchCommand\"");
                pm.Run("help", "NoSuchCommand").AssertFails("Unknown command \"NoSuchCommand\"");

                // CLIParameterException: the message, then the usage
                PMResult parameter = pm.Run("rp");
                // A missing platform raises a CLIParameterException, so the usage line follows the
                // message.
                Assert.Equal(255, parameter.ExitCode);
                Assert.Equal(new[] { "A platform must be specified.", "Usage: PM.exe RemovePlatform Platform [-Silent]" },
                    parameter.Lines);

                // CLIExecutionException: the message alone
                PMResult execution = pm.Run("rp", "nope");
                Assert.Equal(255, execution.ExitCode);
                Assert.Equal(new[] { "Platform \"nope\" does not exist." }, execution.Lines);
            }
        }

        /// <summary>
        /// Test double that keeps the flags list it was given; Received stays null until Execute
        /// runs.
        /// </summary>
        private class FlagCommand : CLICommand
        {
            public List<string> Received;

            public override string Name { get { return "flag"; } }

            public override string HelpSummary { get { return ""; } }

            public override string Usage { get { return "flag [-Verbose]"; } }

            public override CLIFlag[] Flags
            {
                get { return new[] { new CLIFlag("Verbose", null, "") }; }
            }

            public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs, List<string> flags)
            {
                Received = flags;
                return 0;
            }
        }
    }
}
