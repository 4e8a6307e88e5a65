/*
 * Runs each platform command of the built program through PMSession and checks exit codes, printed
 * text, and effects on the repository and results file. Most tests start from the three-platform
 * repository of WithPlatforms. A bare session is used where no repository should be configured.
 */
using System.IO;
using Xunit;

namespace PM.Tests
{
    public class PlatformCommandsTests
    {
        [Fact]
        public void SetRepositoryDirectoryCreatesAndKeepsIt()
        {
            using (PMSession pm = new PMSession())
            {
                // The path does not exist yet, so this checks that srd creates missing parents and
                // that grd returns the path unchanged.
                string repository = Path.Combine(pm.Root, "new", "repo");
                Assert.Equal(0, pm.Run("srd", repository).ExitCode);
                Assert.True(Directory.Exists(repository));
                Assert.Equal(repository, pm.Run("grd").Output.Trim());
            }
        }

        [Fact]
        public void ListPlatformsListsAllLegacyOrBrewMP()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // Names come in folder order; -l keeps only the first platform and -m the other
                // two.
                Assert.Equal(new[] { "BREW 3.1.5", "Brew MP 1.0.4", "Brew MP 1.0.5" }, pm.Run("lp").Lines);
                Assert.Equal(new[] { "BREW 3.1.5" }, pm.Run("lp", "-l").Lines);
                Assert.Equal(new[] { "Brew MP 1.0.4", "Brew MP 1.0.5" }, pm.Run("lp", "-m").Lines);
                // With -o the result goes to the file: its second line holds the output quoted,
                // with the newline written as backslash and n.
                pm.Run("lp", "-l", "-o");
                Assert.Equal("Output:\"BREW 3.1.5\\n\"", File.ReadAllLines(pm.ResultsFile)[1]);
            }
        }

        [Fact]
        public void SetDefaultByNameFolderOrFirstPlatform()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // With no argument, sd picks the first listed platform; a second run reports it is
                // already the default.
                Assert.Equal("Successfully changed default to \"BREW 3.1.5\"", pm.Run("sd").Output.Trim());
                Assert.Equal("The default platform is already configured to \"BREW 3.1.5\"", pm.Run("sd").Output.Trim());

                // A platform is found by folder name as well as by manifest name.
                Assert.Equal(0, pm.Run("sd", "brewmp105").ExitCode);
                Assert.Equal("Brew MP 1.0.5", pm.Run("gd").Output.Trim());
                Assert.Equal(0, pm.Run("sd", "Brew MP 1.0.4").ExitCode);
                Assert.Equal("Brew MP 1.0.4", pm.Run("gd").Output.Trim());
            }
        }

        [Fact]
        public void GetPlatformDirectoryFollowsTheManifest()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                pm.Run("sd", "Brew MP 1.0.4");
                // The default's manifest sets a variable to "{PLATFORM}/sdk", and the expected
                // directory replaces the placeholder with the platform folder. The platform
                // without that variable is expected to give its folder plus "/platform", and with
                // -r and -s the folder itself.
                Assert.Equal(pm.Repository + "/brewmp104/sdk", pm.Run("gpd").Output.Trim());
                Assert.Equal(pm.Repository + "/brewmp105/platform", pm.Run("gpd", "Brew MP 1.0.5").Output.Trim());
                Assert.Equal(pm.Repository + "/brewmp105", pm.Run("gpd", "Brew MP 1.0.5", "-r", "-s").Output.Trim());
            }
        }

        [Fact]
        public void ListIncludePathsCombinesRelativePathsWithThePlatform()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // Path.Combine returns the second path unchanged when it is rooted, so the
                // absolute include path is not prefixed.
                Assert.Equal(new[] { pm.Repository + "/brew315/inc", "/opt/brew/inc" },
                    pm.Run("li", "BREW 3.1.5").Lines);
            }
        }

        [Fact]
        public void QueryXPathValueOfTheDefaultPlatform()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                pm.Run("sd", "brewmp105");
                // No platform is named, so the query runs on the default chosen just before.
                PMResult result = pm.Run("qxp", "-xpath=/Platform/Name");
                Assert.Equal(0, result.ExitCode);
                Assert.Equal("Brew MP 1.0.5", result.Output.Trim());
            }
        }

        [Fact]
        public void RemovePlatformAsksFirst()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                string folder = Path.Combine(pm.Repository, "brewmp104");

                // The answer comes from standard input: "n" cancels and keeps the folder, "y"
                // deletes it.
                Assert.Contains("Operation cancelled.", pm.RunWithInput("n\n", "rp", "Brew MP 1.0.4").Output);
                Assert.True(Directory.Exists(folder));

                Assert.Contains("was successfully removed.", pm.RunWithInput("y\n", "rp", "Brew MP 1.0.4").Output);
                Assert.False(Directory.Exists(folder));
            }
        }

        [Fact]
        public void RemoveAllKeepsTheRepository()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // -s skips confirmation; only platform folders are deleted, so the repository
                // stays and is empty.
                Assert.Equal(0, pm.Run("RemoveAll", "-s").ExitCode);
                Assert.Empty(Directory.GetFileSystemEntries(pm.Repository));
                Assert.Empty(pm.Run("lp").Lines);
            }
        }

        [Fact]
        public void OutputToFileWritesResultsInsteadOfTheConsole()
        {
            using (PMSession pm = PMSession.WithPlatforms())
            {
                // Even a failing command writes nothing to the console under -o, and writes a time
                // stamp, its message and error code -1 to the file.
                PMResult result = pm.Run("gd", "-o");
                Assert.Equal("", result.Output);
                string[] lines = File.ReadAllLines(pm.ResultsFile);
                Assert.StartsWith("Time stamp:", lines[0]);
                Assert.Equal("Output:\"Failed to find default platform. \\nPlease set a valid platform as the default.\"", lines[1]);
                Assert.Equal("Error code:-1", lines[2]);
            }
        }

        [Fact]
        public void FailuresSayWhyAndExitNonZero()
        {
            using (PMSession pm = new PMSession())
            {
                // A new session has no settings file, so no repository is configured.
                pm.Run("grd").AssertFails("A repository is not configured.");
                pm.Run("srd").AssertFails("A path must be specified.");
            }

            using (PMSession pm = PMSession.WithPlatforms())
            {
                pm.Run("gd").AssertFails("Failed to find default platform.");
                pm.Run("gpd").AssertFails("A default platform is not defined.");
                pm.Run("sd", "nope").AssertFails("Unable to find platform \"nope\"");
                pm.Run("gpd", "nope").AssertFails("Platform \"nope\" does not exist.");
                pm.Run("li", "nope").AssertFails("Platform \"nope\" does not exist.");
                pm.Run("qxp", "-x=/Platform/Nothing", "brew315").AssertFails("No value was found");
                // count() yields a number rather than a node, so the selection throws an
                // XPathException whose message is printed.
                pm.Run("qxp", "-x=count(/Platform)", "brew315").AssertFails("Expression must evaluate to a node-set.");
                // Without a named parameter, the command rejects the call.
                pm.Run("qxp", "brew315").AssertFails("qxp must have exactly one named parameter");
            }
        }
    }
}
