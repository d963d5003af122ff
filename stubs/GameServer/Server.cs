// Stand-in of the game's server (rafting_api/api.php): records users' logouts, answers logins with the time since.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public class Server
    {
        public const string ApiPath = "/rafting_api/api.php";

        private readonly string _usersPath;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, long> _lastLogouts = new Dictionary<string, long>();
        private Task _loop;

        /// <summary>
        /// Port 0 picks a free port.
        /// </summary>
        public Server(int port, string usersPath)
        {
            Port = port != 0 ? port : FreePort();
            _usersPath = Path.GetFullPath(usersPath);
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        }

        public int Port { get; }

        public string Url => $"http://127.0.0.1:{Port}{ApiPath}";

        /// <summary>
        /// The server's time; tests move it.
        /// </summary>
        public Func<DateTimeOffset> Clock { get; set; } = () => DateTimeOffset.UtcNow;

        public void Start()
        {
            if (File.Exists(_usersPath))
            {
                using JsonDocument users = JsonDocument.Parse(File.ReadAllText(_usersPath));
                foreach (JsonProperty user in users.RootElement.EnumerateObject())
                {
                    _lastLogouts[user.Name] = user.Value.GetInt64();
                }
            }
            _listener.Start();
            _loop = Task.Run(Serve);
        }

        public void Stop()
        {
            _listener.Close();
            _loop?.Wait();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"Game server stand-in: {e.Message}");
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != ApiPath)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(body);
            byte[] reply = Encoding.UTF8.GetBytes(Call(form["method"], form["user_onesignal_id"] ?? string.Empty));
            response.ContentType = "application/json";
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            response.Close();
        }

        private string Call(string method, string userId)
        {
            long now = Clock().ToUnixTimeSeconds();
            switch (method)
            {
                case "game.userLogout":
                    _lastLogouts[userId] = now;
                    Directory.CreateDirectory(Path.GetDirectoryName(_usersPath));
                    var users = new List<string>();
                    foreach (KeyValuePair<string, long> user in _lastLogouts)
                    {
                        users.Add($"\"{JsonEncodedText.Encode(user.Key)}\":{user.Value}");
                    }
                    File.WriteAllText(_usersPath, "{" + string.Join(",", users) + "}");
                    return Reply(true, "null", string.Empty, now);
                case "game.userLogin":
                    long timeDiff = _lastLogouts.TryGetValue(userId, out long logout) ? Math.Max(0, now - logout) : 0;
                    return Reply(true, $"{{\"time_diff\":{timeDiff}}}", string.Empty, now);
                default:
                    return Reply(false, "null", $"Unknown method: {method}", now);
            }
        }

        private static string Reply(bool success, string data, string errorText, long time)
        {
            return $"{{\"success\":{(success ? "true" : "false")},\"data\":{data},\"error_text\":\"{JsonEncodedText.Encode(errorText)}\",\"time\":{time}}}";
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
