/*
 * Tests that drive LoginForm end to end through LoginDriver, aimed either at a string that is not
 * a URL or at a local FeedServer, and then check what Form2 showed, which message boxes came up,
 * whether Form2 closed and which files landed in a fresh temp folder. The two stop tests share
 * StopSlowDownload. It waits until Form2's progress text shows yt-dlp has started writing, records
 * the yt-dlp process id by reflection and then stops the download through the given action. Those
 * tests afterwards require that the process is gone and that no mp3 was left behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Downloader.Tests
{
    /// <summary>Mono's Windows Forms talks to X from one place: tests of one class run one at a time.</summary>
    public class DownloadTests
    {
        static string NewFolder()
        {
            // The "N" format writes the Guid as 32 hex digits with no dashes, so each call gets
            // its own empty folder and file checks never see another run's output.
            string folder = Path.Combine(Path.GetTempPath(), "downloader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void BadUrlShowsTheMessageClosesForm2AndLeavesLoginFormOpen()
        {
            var run = new LoginDriver().Run("abc", NewFolder());

            // Messages holds the text of every message box LoginDriver closed, so this passes
            // whatever else was shown alongside.
            Assert.Contains("A URL fornecida não é válida!", run.Messages);
            Assert.True(run.Form2Closed);
            Assert.True(run.LoginOpenAfterForm2);
        }

        [Fact]
        public void PlaylistOfTwoBecomesTwoMp3FilesListedInOrderAndForm2Closes()
        {
            string folder = NewFolder();
            // The feed lists two items served as 1.wav and 2.wav; the expected names join each
            // item's 1-based position with its title, and the label shows the last position, 2.
            using (var server = new FeedServer("Primeira", "Segunda"))
            {
                var run = new LoginDriver().Run(server.Url("feed.xml"), folder);

                Assert.Equal(new[] { "1 - Primeira.mp3", "2 - Segunda.mp3" }, run.Items);
                Assert.Equal("Música atual: 2", run.Label);
                Assert.True(run.Form2Closed);
                Assert.True(File.Exists(Path.Combine(folder, "1 - Primeira.mp3")));
                Assert.True(File.Exists(Path.Combine(folder, "2 - Segunda.mp3")));
            }
        }

        [Fact]
        public void FeedThatAnswers404ShowsAnErrorLineAndForm2StillCloses()
        {
            using (var server = new FeedServer("Primeira"))
            {
                // Any path other than feed.xml or a listed wav gets a 404 from FeedServer; only
                // some progress line starting with "Erro: " is required, not its wording.
                var run = new LoginDriver().Run(server.Url("missing.xml"), NewFolder());

                Assert.Contains(run.Progress.Split('\n'), line => line.StartsWith("Erro: "));
                Assert.True(run.Form2Closed);
            }
        }

        /// <summary>
        /// Starts a download that never ends, and once yt-dlp is writing, stops it through
        /// <paramref name="stop"/>; returns the yt-dlp process id and the seconds Form2 took to close.
        /// </summary>
        static (LoginDriver run, int pid, double seconds, string folder) StopSlowDownload(Action<Form> stop)
        {
            string folder = NewFolder();
            using (var server = new FeedServer("slow"))
            {
                int pid = 0;
                DateTime stoppedAt = DateTime.MaxValue;
                var run = new LoginDriver
                {
                    WhileForm2Open = form2 =>
                    {
                        // The pid == 0 check makes stop run only once; the "Destination:" line
                        // means yt-dlp has begun writing, so ytDlpProcess is set and running by
                        // then.
                        if (pid == 0 && form2.Controls["txtProgress"].Text.Contains("[download] Destination:"))
                        {
                            pid = LoginDriver.Field<Process>(form2, "ytDlpProcess").Id;
                            // stoppedAt starts at DateTime.MaxValue, so if stop is never reached
                            // the returned seconds come out hugely negative and InRange(0, 7)
                            // fails, as does the pid check.
                            stoppedAt = DateTime.Now;
                            stop(form2);
                        }
                    }
                }.Run(server.Url("feed.xml"), folder);
                // The measured time runs from the stop until Run returned, so it also covers
                // LoginForm closing.
                return (run, pid, (DateTime.Now - stoppedAt).TotalSeconds, folder);
            }
        }

        [Fact]
        public void ConcluirStopsARunningDownloadAndClosesForm2WithoutError()
        {
            var (run, pid, seconds, folder) = StopSlowDownload(form2 => ((Button)form2.Controls["btnCancel"]).PerformClick());

            Assert.NotEqual(0, pid);
            Assert.True(run.Form2Closed);
            Assert.InRange(seconds, 0, 7);
            Assert.DoesNotContain(run.Messages, message => message.StartsWith("Erro ao cancelar"));
            // Uses the id captured while yt-dlp ran; the process must be gone, not just detached
            // from Form2.
            Assert.DoesNotContain(Process.GetProcesses(), process => process.Id == pid);
            // A download stopped midway must not leave an mp3 in the folder.
            Assert.Empty(Directory.GetFiles(folder, "*.mp3"));
        }

        [Fact]
        public void ClosingForm2WhileYtDlpRunsKillsIt()
        {
            // Closes the window itself instead of pressing btnCancel, so ending yt-dlp must also
            // happen on the close path.
            var (run, pid, _, _) = StopSlowDownload(form2 => form2.Close());

            Assert.NotEqual(0, pid);
            Assert.True(run.Form2Closed);
            Assert.DoesNotContain(Process.GetProcesses(), process => process.Id == pid);
        }
    }
}
