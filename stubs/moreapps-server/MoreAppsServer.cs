// Stand-in for the More Apps server: serves the files of a data folder by the request's path, also to requests sent to it as an HTTP proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    /// <summary>
    /// Serves files from a data folder over loopback HTTP: Start binds a listener (port 0 takes a
    /// free port), accepts clients on a background thread, runs Serve for each on the thread pool
    /// and returns the bound port. Serve uses only the request line, dropping any absolute-URL
    /// prefix, query and fragment, and answers with the file, 405 for non-GET or 404.
    /// </summary>
    public static class MoreAppsServer
    {
        public static int Start(string dataFolder = null, int port = 0)
        {
            string root = Path.GetFullPath(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "data"));
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Run(() => Serve(client, root));
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public static void Main(string[] args)
        {
            int port = Start(args.Length > 1 ? args[1] : null, args.Length > 0 ? int.Parse(args[0]) : 8089);
            Console.WriteLine("More Apps server on http://127.0.0.1:" + port + "/ (use it as http_proxy)");
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Serve(TcpClient client, string root)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                if (target.StartsWith("http://") || target.StartsWith("https://"))
                {
                    int slash = target.IndexOf('/', target.IndexOf("//") + 2);
                    target = slash < 0 ? "/" : target.Substring(slash);
                }
                int cut = target.IndexOfAny(new[] { '?', '#' });
                if (cut >= 0)
                {
                    target = target.Substring(0, cut);
                }
                string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(target).TrimStart('/')));

                byte[] body;
                string status = "200 OK";
                string type = ContentType(Path.GetExtension(file));
                if (parts[0] != "GET" || !file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    status = parts[0] != "GET" ? "405 Method Not Allowed" : "404 Not Found";
                    body = Encoding.UTF8.GetBytes(status + "\n");
                    type = "text/plain";
                }
                else
                {
                    body = File.ReadAllBytes(file);
                }
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        private static string ContentType(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".txt": return "text/plain";
                case "": case ".json": return "application/json";
                default: return "application/octet-stream";
            }
        }
    }
}
