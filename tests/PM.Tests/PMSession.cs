/*
 * Gives each test an isolated run of the program. A fresh temporary root holds a config folder,
 * used as the application data location, and a repository path that tests fill with platform
 * folders. Run starts the program through dotnet with the given arguments and input, and returns
 * its exit code and combined output. Dispose deletes the root.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PM.Tests
{
    /// <summary>
    /// Runs the built PM.dll as a process, with its own application data
    /// folder and a platform repository that the test writes
    /// </summary>
    public sealed class PMSession : IDisposable
    {
        public PMSession()
        {
            Root = Directory.CreateTempSubdirectory("pm-tests-").FullName;
            Directory.CreateDirectory(Path.Combine(Root, "config"));
            // Only the path is set here; the folder appears when AddPlatform first runs, since
            // CreateDirectory also makes missing parents.
            Repository = Path.Combine(Root, "repo");
        }

        public string Root { get; private set; }

        public string Repository { get; private set; }

        public string ResultsFile
        {
            // This path sits under Root/config because RunWithInput sets XDG_CONFIG_HOME there.
            get { return Path.Combine(Root, "config", "Talvavan", "Brew MP", "PM", "Results.txt"); }
        }

        /// <summary>
        /// A repository of three platforms, set with SetRepositoryDirectory
        /// </summary>
        public static PMSession WithPlatforms()
        {
            PMSession session = new PMSession();
            // The three folder names sort ordinally in the order they are added, which fixes
            // listing order. The first manifest has one relative and one absolute include path,
            // the second has one environment variable, and the third has only a name.
            session.AddPlatform("brew315", "<Platform><Name>BREW 3.1.5</Name>" +
                "<IncludePaths><Path>inc</Path><Path>/opt/brew/inc</Path></IncludePaths></Platform>");
            session.AddPlatform("brewmp104", "<Platform><Name>Brew MP 1.0.4</Name><EnvironmentVariables>" +
                "<Variable Name=\"BREWMP_PLATFORM\" Value=\"{PLATFORM}/sdk\" /></EnvironmentVariables></Platform>");
            session.AddPlatform("brewmp105", "<Platform><Name>Brew MP 1.0.5</Name></Platform>");
            // The repository is registered through the program itself, and setup fails if that
            // call does not exit 0.
            Assert.Equal(0, session.Run("srd", session.Repository).ExitCode);
            return session;
        }

        public void AddPlatform(string folder, string manifest)
        {
            Directory.CreateDirectory(Path.Combine(Repository, folder));
            File.WriteAllText(Path.Combine(Repository, folder, "manifest.xml"), manifest);
        }

        public PMResult Run(params string[] args)
        {
            return RunWithInput(string.Empty, args);
        }

        public PMResult RunWithInput(string input, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet");
            // PM.dll must sit next to the test assembly.
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PM.dll"));
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            // On Linux, .NET places ApplicationData under XDG_CONFIG_HOME, so the program's
            // settings land inside Root.
            info.Environment["XDG_CONFIG_HOME"] = Path.Combine(Root, "config");
            info.Environment["HOME"] = Root;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;

            using (Process process = Process.Start(info))
            {
                // Closing input signals its end, so a command reading a line gets what was written
                // or nothing, instead of waiting.
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                // Standard output is read fully before standard error, so the two are joined, not
                // interleaved.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return new PMResult(process.ExitCode, output);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    public class PMResult
    {
        public PMResult(int exitCode, string output)
        {
            ExitCode = exitCode;
            Output = output;
        }

        public int ExitCode { get; private set; }

        public string Output { get; private set; }

        public string[] Lines
        {
            // Trimming also strips '\r', and empty lines are dropped, so blank lines never count.
            get { return Output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries); }
        }

        /// <summary>
        /// The command returned -1 (255 as the shell sees it, not a crash) and said why
        /// </summary>
        public void AssertFails(string message)
        {
            Assert.Equal(255, ExitCode);
            Assert.Contains(message, Output);
        }
    }
}
