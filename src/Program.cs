using System;
using System.Windows.Forms;

namespace Downloader
{
    internal static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop runs until LoginForm, from the DownloadBar namespace, closes.
            Application.Run(new DownloadBar.LoginForm());
        }
    }
}
