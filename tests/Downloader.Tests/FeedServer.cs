/*
 * A minimal HTTP/1.1 server for the tests, listening on a loopback port the OS picks. The
 * constructor starts listening and a background accept thread; each connection then gets its own
 * background thread. That thread reads only the request line's path, skips the headers, writes one
 * response with Connection: close and disposes the client. Feed item i links to (i+1).wav unless
 * its title is "slow", which links to slow.wav. Dispose stops the listener, which ends the accept
 * loop; answer threads still running, like a slow one, stop when a write fails or the process
 * exits.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Downloader.Tests
{
    /// <summary>
    /// Serves on 127.0.0.1 an RSS feed at /feed.xml whose items' enclosures are short WAV files
    /// (/1.wav, /2.wav, ...), made here; /slow.wav trickles out and never ends; anything else is 404.
    /// </summary>
    sealed class FeedServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port; Url reads the chosen one back from LocalEndpoint
        /// after Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string[] titles;

        public FeedServer(params string[] titles)
        {
            this.titles = titles;
            listener.Start();
            // Background threads do not keep the test process alive while blocked in accept or
            // writing slow.wav.
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public string Url(string path) => $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/{path}";

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Answer(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Answer(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    // The request line looks like "GET /feed.xml HTTP/1.1"; its second token
                    // without the leading slash is the path, here "feed.xml".
                    string path = reader.ReadLine().Split(' ')[1].TrimStart('/');
                    // Reads header lines up to the blank line that ends them, so the request is
                    // drained before answering.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                    if (path == "feed.xml")
                    {
                        var items = new StringBuilder();
                        for (int i = 0; i < titles.Length; i++)
                        {
                            // File names are 1-based, so titles ("Primeira", "Segunda") link to
                            // 1.wav and 2.wav; a "slow" title links to slow.wav at any position.
                            string file = titles[i] == "slow" ? "slow.wav" : $"{i + 1}.wav";
                            // length 8044 is the size Wav() returns: 44 header bytes plus 8000
                            // samples.
                            items.Append($"<item><title>{titles[i]}</title><enclosure url=\"{Url(file)}\" type=\"audio/wav\" length=\"8044\"/></item>");
                        }
                        Send(stream, "200 OK", "application/rss+xml", Encoding.UTF8.GetBytes(
                            $"<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Teste</title>{items}</channel></rss>"));
                    }
                    else if (path == "slow.wav")
                    {
                        byte[] wav = Wav();
                        // Declares 100 times the file size, 804400 bytes, so the client keeps
                        // waiting for far more than ever arrives.
                        Head(stream, "200 OK", "audio/wav", wav.Length * 100);
                        // Sends the 44-byte WAV header, then the same 100 sample bytes every 200
                        // ms, about 500 bytes a second; only an IOException after the client goes
                        // away ends the loop.
                        stream.Write(wav, 0, 44);
                        while (true)
                        {
                            stream.Write(wav, 44, 100);
                            Thread.Sleep(200);
                        }
                    }
                    else if (path.EndsWith(".wav") && int.TryParse(path.Replace(".wav", ""), out int n) && n <= titles.Length)
                    {
                        Send(stream, "200 OK", "audio/wav", Wav());
                    }
                    else
                    {
                        Send(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found"));
                    }
                }
                catch (IOException) { }
            }
        }

        static void Head(Stream stream, string status, string type, int length)
        {
            // Content-Length together with Connection: close tells the client where the body ends
            // without chunking.
            byte[] head = Encoding.ASCII.GetBytes(
                $"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
        }

        static void Send(Stream stream, string status, string type, byte[] body)
        {
            Head(stream, status, type, body.Length);
            stream.Write(body, 0, body.Length);
        }

        /// <summary>One second of silence: 8 kHz, 8-bit, mono PCM.</summary>
        static byte[] Wav()
        {
            const int samples = 8000;
            var memory = new MemoryStream();
            var writer = new BinaryWriter(memory);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size counts everything after its own 8 bytes: 4 for "WAVE", 24 for the fmt
            // chunk and 8 for the data chunk header, plus the samples, giving 36 + 8000.
            writer.Write(36 + samples);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // fmt chunk: length 16, format 1 (PCM), 1 channel, 8000 samples per second, 8000 bytes
            // per second, block align 1, 8 bits per sample.
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(8000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(samples);
            // 0x80 is the midpoint of unsigned 8-bit PCM, so every sample is silence.
            for (int i = 0; i < samples; i++) writer.Write((byte)0x80);
            return memory.ToArray();
        }

        /// <summary>
        /// Stopping the listener makes the blocked AcceptTcpClient throw, which Accept catches to
        /// leave its loop.
        /// </summary>
        public void Dispose() => listener.Stop();
    }
}
