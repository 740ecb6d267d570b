/*
 * Tests the local streaming add-in with a fake java that is the only one on PATH. WithJava writes
 * a shell script named java into a fresh temporary folder, makes PATH that folder alone, runs the
 * test body and then restores PATH. The script either echoes one answer word, which the add-in
 * turns into a message, or changes to the test binaries' folder and runs the real java with the
 * same arguments, so the server really starts. Start calls StartBroadcast on a shown form with its
 * own channel and discards the output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BriviRa.Quamelix.AddinFramework;
using Host;
using Xunit;

namespace AddIns.Tests
{
    public class LocalStreamingTests
    {
        /// <summary>
        /// Runs the action with PATH holding only a folder whose "java" (if any) runs the given
        /// script. The add-in runs java in the broadcaster's folder, which under the test runner is
        /// the runner's own; the script can move to the folder that holds the server.
        /// </summary>
        static void WithJava(string script, Action action)
        {
            var dir = Path.Combine(Path.GetTempPath(), "fake-java-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            if (script != null)
            {
                var java = Path.Combine(dir, "java");
                File.WriteAllText(java, "#!/bin/sh\n" + script + "\n");
                // chmod runs before PATH is replaced, so it is still found on the real PATH. The
                // script must be executable for the add-in's java call to run it.
                System.Diagnostics.Process.Start("chmod", "+x " + java).WaitForExit();
            }
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir);
            try { action(); }
            finally
            {
                // PATH is restored in finally, so a failing body does not leave later tests with a
                // PATH of one temporary folder.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        static StartStreamArgs Start(ChannelProps form, AddinHost host)
        {
            return Broadcaster.StartBroadcast(form, host, form.Channel, TextWriter.Null);
        }

        [Fact]
        public void BroadcastStartsTheLocalServerAndANewStartStopsThePreviousOne()
        {
            Channel channel = null;
            string output = null;
            // The real java is looked up before WithJava replaces PATH. The first folder holding a
            // file named java wins, and First throws when no folder has one.
            var realJava = Environment.GetEnvironmentVariable("PATH").Split(':').Select(d => Path.Combine(d, "java")).First(File.Exists);
            var inServersFolder = "cd '" + AppDomain.CurrentDomain.BaseDirectory + "' && exec '" + realJava + "' \"$@\"";
            WithJava(inServersFolder, () =>
                output = Ui.RunHost("LocalStreaming", new AddinHost(), form => form.AcceptButton.PerformClick(), out channel));
            Assert.Equal("Local Streaming", channel.Name);
            // Group 1 is the whole RTMP URL up to /app and group 2 is its port. The viewer link
            // checked below must carry that same URL.
            var url = Regex.Match(output, @"RTMP URL: (rtmp://127\.0\.0\.1:(\d+)/app)");
            Assert.True(url.Success, output);
            Assert.Contains("Stream name: stream", output);
            Assert.Contains("view.html?id=stream&url=" + url.Groups[1].Value + "&buffer=1", output);

            var host = new AddinHost();
            WithJava(inServersFolder, () => Ui.WithForm("LocalStreaming", host, channel, form =>
            {
                var first = new Uri(Start(form, host).RtmpUrl);
                // Connecting and closing at once proves that the first server listens.
                using (var client = new TcpClient("127.0.0.1", first.Port)) { }
                var second = new Uri(Start(form, host).RtmpUrl);
                Assert.NotEqual(first.Port, second.Port);
                // After the second start the first port refuses connections, so the new start
                // stopped the previous server rather than adding a second one.
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", first.Port));
                using (var client = new TcpClient("127.0.0.1", second.Port)) { }
            }));
        }

        [Theory]
        [InlineData("error", "Unable to find valid port for Local Streaming plugin server")]
        [InlineData("permission", "Unable to load Local Streaming plugin server")]
        [InlineData("invalidargs", "Invalid parameters supplied to Local Streaming plugin server")]
        public void TheServersAnswerGivesItsMessage(string answer, string message)
        {
            var host = new AddinHost();
            // The fake java only prints the answer word, so each row checks how the add-in maps
            // that word to a ShowMessageException text.
            WithJava("echo " + answer, () => Ui.WithForm("LocalStreaming", host, null, form =>
            {
                var args = Start(form, host);
                Assert.IsType<ShowMessageException>(args.Exception);
                Assert.Equal(message, args.Exception.Message);
            }));
        }

        [Fact]
        public void WithoutJavaTheGetJavaWindowOpensAndTheStartFails()
        {
            var host = new AddinHost();
            // A null script leaves the folder empty, so PATH holds no java at all.
            WithJava(null, () => Ui.WithForm("LocalStreaming", host, null, form =>
            {
                var args = Start(form, host);
                Assert.IsType<HandledException>(args.Exception);
                Assert.StartsWith("Please ensure that Java Runtime Environment", args.Exception.Message);
            }));
            Form prompt = null;
            // The prompt may appear only after the start has returned, so the test polls for it up
            // to 100 times at 50 ms, five seconds in all.
            for (int i = 0; i < 100 && prompt == null; i++)
            {
                Thread.Sleep(50);
                prompt = Ui.OpenForms().FirstOrDefault(f => f.GetType().FullName == "LocalStreaming.JavaInstallForm");
            }
            Assert.NotNull(prompt);
            // BeginInvoke closes the form on the thread that owns it rather than on this test
            // thread.
            prompt.BeginInvoke(new Action(prompt.Close));
        }
    }
}
