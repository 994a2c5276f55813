/*
 * Runs yt-dlp as a hidden child process that downloads a playlist as MP3 files into a folder, and
 * shows its progress in a borderless, always-on-top window. The constructor stores the URL and
 * folder, and Load checks the URL and starts the process. Its stdout and stderr lines arrive on
 * background threads and are marshalled with Invoke onto the UI thread, which appends them to the
 * text box and lists each finished file. When the process exits or the button is pressed, a sound
 * plays and the form closes. ytDlpProcess and isCancelled are shared by these paths so FormClosing
 * knows whether the cancel path has already stopped and released the process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Downloader
{
    public partial class Form2 : Form
    {
        // Chamada para SetWindowPos
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Win32 values for SetWindowPos: -1 puts the window in the topmost band, and NOSIZE with
        /// NOMOVE makes the call ignore the zero position and size arguments.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_SHOWWINDOW = 0x0040;

        private string playlistUrl;
        private string outputPath;
        /// <summary>
        /// Null until StartPlaylistDownload runs; set back to null once the closing or cancel path
        /// has released it.
        /// </summary>
        private Process ytDlpProcess;
        private TextBox txtProgress;
        private Button btnCancel;
        private Label labelMusicaAtual;
        private ListBox listBoxMusicasBaixadas;
        private PictureBox pictureBox1;

        /// <summary>
        /// Set only by the cancel thread after it has stopped the process, so that FormClosing does
        /// not try to kill it a second time.
        /// </summary>
        private bool isCancelled = false;
        private bool downloadIniciado = false;

        public static class ProcessHelper
        {
            [DllImport("kernel32.dll", SetLastError = true)]
            static extern bool GenerateConsoleCtrlEvent(uint dwCtrlEvent, uint dwProcessGroupId);

            /// <summary>
            /// Event code 0 is CTRL_C_EVENT; the process id is passed as the console process group
            /// id.
            /// </summary>
            public static void SendCtrlC(Process process)
            {
                GenerateConsoleCtrlEvent(0, (uint)process.Id);
            }
        }

        public Form2(string playlistUrl, string outputPath)
        {
            InitializeComponent();
            this.playlistUrl = playlistUrl;
            this.outputPath = outputPath;
            FormBorderStyle = FormBorderStyle.None;
            // Together with the SetWindowPos call in Load, this keeps the borderless window above
            // other windows.
            TopMost = true;
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            // The flag keeps a repeated Load from starting a second yt-dlp process.
            if (!downloadIniciado)
            {
                StartDownload();
                downloadIniciado = true;
            }

            FormClosing += Form2_FormClosing;

            int screenWidth = Screen.PrimaryScreen.Bounds.Width;

            // Define posição inicial no topo, centralizada horizontalmente
            StartPosition = FormStartPosition.Manual;
            // Centres the form horizontally 40 pixels from the top: on a 1920-pixel screen with
            // the 1128-pixel form, X = (1920 - 1128) / 2 = 396.
            Location = new System.Drawing.Point((screenWidth - this.Width) / 2, 40);

            // Garante visibilidade e posição no topo
            SetWindowPos(this.Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_SHOWWINDOW);

            // Configura ListBox para ownerDraw com ícone
            listBoxMusicasBaixadas.DrawMode = DrawMode.OwnerDrawFixed;
            // 32 matches the icon size drawn in ListBoxMusicasBaixadas_DrawItem.
            listBoxMusicasBaixadas.ItemHeight = 32;
            listBoxMusicasBaixadas.DrawItem += ListBoxMusicasBaixadas_DrawItem;
        }

        private void StartDownload()
        {
            if (!IsValidUrl(playlistUrl))
            {
                MessageBox.Show("A URL fornecida não é válida!", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing here happens inside Load, so the window never stays open with an
                // unusable URL.
                Close();
                return;
            }

            StartPlaylistDownload();
        }

        private bool IsValidUrl(string url)
        {
            Uri uriResult;
            return Uri.TryCreate(url, UriKind.Absolute, out uriResult)
                   && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        private void StartPlaylistDownload()
        {
            string ytDlpPath = Path.Combine(Application.StartupPath, "app", "yt-dlp.exe");
            string ffmpegPath = Path.Combine(Application.StartupPath, "app", "ffmpeg.exe");

            ProcessStartInfo ytDlpStartInfo = new ProcessStartInfo
            {
                FileName = ytDlpPath,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            // Arguments is one string: the URL, the output template and the ffmpeg path are quoted
            // because they may hold spaces.
            ytDlpStartInfo.Arguments = $"\"{playlistUrl}\" -o "
                + $"\"{outputPath}/%(playlist_index)s - %(title)s.%(ext)s\""
                + " --extract-audio --audio-format mp3 --audio-quality 0"
                + $" --ffmpeg-location \"{ffmpegPath}\"";

            // EnableRaisingEvents is required for the Exited event to fire.
            ytDlpProcess = new Process
            {
                StartInfo = ytDlpStartInfo,
                EnableRaisingEvents = true
            };

            // Handlers are attached before Start, and the async line readers are begun right after
            // it, so no output is read before the handlers exist.
            ytDlpProcess.OutputDataReceived += YtDlpProcess_OutputDataReceived;
            ytDlpProcess.ErrorDataReceived += YtDlpProcess_ErrorDataReceived;
            ytDlpProcess.Exited += YtDlpProcess_Exited;

            ytDlpProcess.Start();
            ytDlpProcess.BeginOutputReadLine();
            ytDlpProcess.BeginErrorReadLine();
        }

        private void YtDlpProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Lines arrive on background threads; Invoke needs a created handle and blocks the
            // reader until the UI thread has handled the line.
            if (!string.IsNullOrEmpty(e.Data) && IsHandleCreated)
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed)
                    {
                        txtProgress.AppendText(e.Data + Environment.NewLine);

                        if (e.Data.Contains("[ExtractAudio] Destination:"))
                        {
                            // For "[ExtractAudio] Destination: C:\Music/3 - Song.mp3", parts[1] is
                            // " C:\Music/3 - Song.mp3", and after Trim and GetFileName the list
                            // gets "3 - Song.mp3".
                            string[] parts = e.Data.Split(new string[] { "Destination:" }, StringSplitOptions.None);
                            if (parts.Length > 1)
                            {
                                string musicPath = parts[1].Trim();
                                string musicName = Path.GetFileName(musicPath);

                                // Adiciona música à ListBox
                                listBoxMusicasBaixadas.Items.Add(musicName);

                                // Atualiza o label indicando quantas músicas foram baixadas
                                int downloadedCount = listBoxMusicasBaixadas.Items.Count;
                                // The label shows the number of finished files, not a name: after
                                // the first file it reads "Música atual: 1".
                                labelMusicaAtual.Text = $"Música atual: {downloadedCount}";
                            }
                        }
                    }
                }));
            }
        }

        private void YtDlpProcess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data) && IsHandleCreated)
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (!IsDisposed)
                    {
                        // stderr lines go into the same text box, marked with the "Erro: " prefix.
                        txtProgress.AppendText("Erro: " + e.Data + Environment.NewLine);
                    }
                }));
            }
        }

        private void YtDlpProcess_Exited(object sender, EventArgs e)
        {
            // The pause runs on its own thread, so the Exited callback returns at once; after 500
            // ms the sound and Close run on the UI thread.
            new System.Threading.Thread(() =>
            {
                System.Threading.Thread.Sleep(500);

                if (IsHandleCreated)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        // The form may already have been closed by the button, so nothing is done
                        // once it is disposed.
                        if (!IsDisposed)
                        {
                            // song.wav sits next to the executable, whatever the working directory.
                            var player = new System.Media.SoundPlayer(Path.Combine(Application.StartupPath, "song.wav"));
                            player.Play();
                            Close();
                        }
                    }));
                }
            }).Start();
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing while yt-dlp runs kills it; an ended process is closed too. The cancel path
            // has already nulled the process by the time it closes.
            if (!isCancelled && ytDlpProcess != null)
            {
                // Any exception from these calls is swallowed so the form still closes; the field
                // is then left as it was.
                try
                {
                    if (!ytDlpProcess.HasExited) ytDlpProcess.Kill();
                    ytDlpProcess.Close();
                    ytDlpProcess = null;
                }
                catch { }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            var player = new System.Media.SoundPlayer(Path.Combine(Application.StartupPath, "song.wav"));

            player.Play();

            // A running process is stopped on a background thread, so the up-to-five-second wait
            // does not freeze the window; otherwise the form closes at once.
            if (ytDlpProcess != null && !ytDlpProcess.HasExited)
            {
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        ProcessHelper.SendCtrlC(ytDlpProcess);
                        // Waits up to 5000 ms for yt-dlp to end after Ctrl+C, then kills it if it
                        // is still running.
                        ytDlpProcess.WaitForExit(5000);

                        if (!ytDlpProcess.HasExited)
                        {
                            ytDlpProcess.Kill();
                        }

                        ytDlpProcess.Close();
                        ytDlpProcess = null;
                        // If any step above throws, isCancelled stays false and the field may
                        // still hold the process, so FormClosing makes its own attempt to kill and
                        // close it.
                        isCancelled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Erro ao cancelar: " + ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Close must run on the UI thread, so it is marshalled with Invoke; it is
                    // called whether or not the cancel succeeded.
                    if (IsHandleCreated)
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            Close();
                        }));
                    }
                }).Start();
            }
            else
            {
                Close();
            }
        }

        // DrawItem para exibir ícone + texto dentro da ListBox
        private void ListBoxMusicasBaixadas_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw.
            if (e.Index < 0) return;

            e.DrawBackground();
            e.DrawFocusRectangle();

            // Tenta carregar o ícone na pasta "icons"
            try
            {
                string iconPath = Path.Combine(Application.StartupPath, "icons", "music.png");

                if (File.Exists(iconPath))
                {
                    // The icon is read from disk for each item drawn and disposed right after; if
                    // the file is missing, only the text is drawn.
                    using (var icon = Image.FromFile(iconPath))
                    {
                        e.Graphics.DrawImage(icon, e.Bounds.Left, e.Bounds.Top, 32, 32);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao carregar o ícone: " + ex.Message);
            }

            // Texto ao lado do ícone
            string text = listBoxMusicasBaixadas.Items[e.Index].ToString();
            using (var brush = new SolidBrush(e.ForeColor))
            {
                // The text starts 40 pixels from the left, past the 32-pixel icon, and 6 pixels
                // down inside the 32-pixel row.
                e.Graphics.DrawString(text, e.Font, brush,
                    e.Bounds.Left + 40, e.Bounds.Top + 6);
            }
        }
    }
}
