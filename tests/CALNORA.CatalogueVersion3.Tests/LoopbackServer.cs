using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CALNORA.CatalogueVersion3.Tests
{
    /// <summary>
    /// Stands in for the download server: an HTTP server on 127.0.0.1 (a free port) serving the
    /// files of its folder; HEAD answers with the Content-Length, a missing file with 404.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Folder { get; private set; }

        /// <summary>"http://127.0.0.1:&lt;port&gt;", without a trailing slash.</summary>
        public string Address { get; private set; }

        /// <summary>How long a GET waits before it answers (to catch a download while it runs).</summary>
        public int DelayInMilliseconds { get; set; }

        public LoopbackServer()
        {
            Folder = TestEnvironment.NewFolder("server");
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Address = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Address + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Polls until the condition holds; false when it did not within the time.</summary>
        public static bool WaitUntil(Func<bool> condition, int timeoutInMilliseconds = 30000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutInMilliseconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public string Url(string fileName)
        {
            return Address + "/" + fileName;
        }

        public string WriteFile(string fileName, byte[] content)
        {
            File.WriteAllBytes(Path.Combine(Folder, fileName), content);
            return Url(fileName);
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string path = Path.Combine(Folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
                if (!File.Exists(path))
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] content = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = content.Length;
                    if (context.Request.HttpMethod != "HEAD")
                    {
                        Thread.Sleep(DelayInMilliseconds);
                        context.Response.OutputStream.Write(content, 0, content.Length);
                    }
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client went away (a cancelled download)
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
