/*
 * Runs the built mxcmdline.exe under Mono as a child process in a fresh temporary working
 * directory and checks its exit codes, console text and side effects. Start builds the process,
 * with or without a pseudo-terminal, and Run feeds it no input and collects both output streams.
 * The import tests lay out source and destination files under that directory. The remoting test
 * hosts an IPC server in the test process to record the commands the exe sends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using NorriNex;
using Xunit;

namespace mxcmdline.Tests
{
    // mxcmdline registers its IPC channel once a process, so each run is the built exe under Mono.
    public class ProgramTests
    {
        const string PartsFolder = "C:/Users/Public/Documents/GarroZo/Parts/";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty directory,
        /// used as the child's working directory.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mxcmdline-" + Guid.NewGuid())).FullName;

        // Under a terminal (script(1) lends one), as a verbose run needs: Mono's ReadKey waits only there.
        Process Start(bool terminal, params string[] args)
        {
            string command = "mono \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mxcmdline.exe") + "\" " + string.Join(" ", args);
            // Without a terminal, Substring(5) drops the leading "mono " so the rest of the
            // command becomes the arguments of a direct mono start.
            var start = terminal ? new ProcessStartInfo("script", "-qfec '" + command + "' /dev/null") : new ProcessStartInfo("mono", command.Substring(5));
            start.WorkingDirectory = dir;
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            return Process.Start(start);
        }

        (int, string) Run(params string[] args)
        {
            using (Process p = Start(false, args))
            {
                // Closing input at once gives the child end of file instead of a blocked read.
                p.StandardInput.Close();
                // Standard error is read asynchronously while standard output is read
                // synchronously, so neither pipe can fill and stall the child.
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd() + error.Result;
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        /// <summary>
        /// Splitting on the part yields one piece more than its occurrences: "aXbX" split on "X"
        /// gives 3 pieces, so 2.
        /// </summary>
        static int Count(string text, string part) => text.Split(new[] { part }, StringSplitOptions.None).Length - 1;

        [Fact]
        public void NoArgumentsExitsWithMinusTwo()
        {
            // A process exit status keeps only its low byte, so -2 is observed as 254.
            Assert.Equal(-2 & 0xFF, Run().Item1);
        }

        [Fact]
        public void HelpAndUnknownOptionPrintTheParserTextAndExitWithMinusOne()
        {
            var (code, output) = Run("--help");
            Assert.Equal(-1 & 0xFF, code);
            Assert.Contains("Import file to Mx Parts Dir", output);

            (code, output) = Run("--bogus");
            Assert.Equal(-1 & 0xFF, code);
            Assert.Contains("Option 'bogus' is unknown.", output);
        }

        [Fact]
        public void ImportCopiesTheFileIntoThePartsFolder()
        {
            File.WriteAllText(Path.Combine(dir, "part.mx"), "part data");
            // PartsFolder is not rooted on Unix, so Path.Combine places it under the temporary
            // directory, with "C:" as an ordinary folder name.
            Directory.CreateDirectory(Path.Combine(dir, PartsFolder));

            Assert.Equal(0, Run("--import", "part.mx").Item1);
            Assert.Equal("part data", File.ReadAllText(Path.Combine(dir, PartsFolder, "part.mx")));
        }

        [Fact]
        public void ImportReportsAMissingSourceAMissingPartsFolderAndAFailedCopy()
        {
            Assert.Contains("Source File Could Not Be Found", Run("--import", "missing.mx").Item2);

            File.WriteAllText(Path.Combine(dir, "part.mx"), "part data");
            // The source now exists but the parts folder has not been created.
            Assert.Contains("Destination Could Not Be Found", Run("--import", "part.mx").Item2);

            // A folder holds the file's name (Mono copies into a folder, so its inner one too): access is denied.
            Directory.CreateDirectory(Path.Combine(dir, PartsFolder, "part.mx", "part.mx"));
            Assert.Contains("File Could Not Be Copied", Run("--import", "part.mx").Item2);
        }

        [Fact]
        public void CommandsReachM3InTheirFixedOrder()
        {
            var received = new List<string>();
            // Remoting calls can arrive on other threads, so appends are locked.
            ZalrorelRemoteObject.ProcessNow = entry => { lock (received) received.Add(entry); return entry; };
            var channel = new IpcServerChannel("localhost:9090");
            ChannelServices.RegisterChannel(channel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ZalrorelRemoteObject), "ZalrorelRemoteObject.rem", WellKnownObjectMode.Singleton);
            try
            {
                var (code, output) = Run("--run", "--load", "a.bmp", "--tell", "hi", "--message", "hello", "--open", "part1");
                Assert.Equal(0, code);
                Assert.DoesNotContain("No M3 Instance Found!", output);
            }
            finally
            {
                // Stopping and unregistering in finally releases the channel even when an
                // assertion fails.
                channel.StopListening(null);
                ChannelServices.UnregisterChannel(channel);
            }
            // The expected order differs from the argument order, with connect sent first.
            Assert.Equal(new[] { "connect MxCMD", "openProgram part1", "message hello", "tell hi", "load a.bmp", "runProgram" }, received);
        }

        [Fact]
        public void EachSendReportsThatNoM3IsRunning()
        {
            var (code, output) = Run("--tell", "hi", "--run");
            Assert.Equal(0, code);
            // The three reports match the connect, tell and runProgram sends seen in the order
            // test.
            Assert.Equal(3, Count(output, "No M3 Instance Found!"));
        }

        [Fact]
        public void VerbosePrintsEachStepAndWaitsForAKey()
        {
            using (Process p = Start(true, "--verbose", "--tell", "hi", "--run"))
            {
                // Standard error is drained so the child never blocks writing to it.
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                string line;
                while ((line = p.StandardOutput.ReadLine()) != null && !line.Contains(" Call tell")) { }
                Assert.NotNull(line);
                // Still running a second after the tell step means the child is waiting for a key.
                Assert.False(p.WaitForExit(1000));

                // Two characters are written and input closed, so any further key wait gets a key
                // or end of file.
                p.StandardInput.Write("kk");
                p.StandardInput.Close();
                string rest = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Contains(" Call runProgram", rest);
                Assert.Equal(0, p.ExitCode);
            }
        }
    }
}
