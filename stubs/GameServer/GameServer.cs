// Plain stand-in of the game's server, not the real one: answers the client's socket actions from an
// in-memory state loaded from state.json, and prints the log reports the client posts.
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace gameServer
{
    public class GameServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly GameState _state;

        private GameServer(GameState state)
        {
            _state = state;
        }

        public static void Main(string[] args)
        {
            Start(args[0], int.Parse(args[1]), Path.Combine(AppContext.BaseDirectory, "state.json"));
            Console.WriteLine("game server stand-in listening on http://" + args[0] + ":" + args[1] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static GameServer Start(string host, int port, string statePath)
        {
            var server = new GameServer(new GameState(File.ReadAllText(statePath)));
            server._listener.Prefixes.Add("http://" + host + ":" + port + "/");
            server._listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context = await _listener.GetContextAsync();
                _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path == "/socket" && context.Request.IsWebSocketRequest)
                {
                    HttpListenerWebSocketContext webSocketContext = await context.AcceptWebSocketAsync(null);
                    await Serve(webSocketContext.WebSocket);
                    return;
                }
                if (path == "/request/reporting.rq.php" && context.Request.HttpMethod == "POST")
                {
                    PrintReport(context.Request);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("connection ended: " + e.Message);
            }
        }

        private static void PrintReport(HttpListenerRequest request)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
            var line = new StringBuilder("report:");
            foreach (string key in fields.AllKeys)
            {
                line.Append(' ').Append(key).Append('=').Append(fields[key]);
            }
            Console.WriteLine(line);
        }

        private async Task Serve(WebSocket socket)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (received.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    return;
                }
                message.Write(buffer, 0, received.Count);
                if (received.EndOfMessage)
                {
                    byte[] answer = Encoding.UTF8.GetBytes(Answer(Encoding.UTF8.GetString(message.ToArray())));
                    message.SetLength(0);
                    await socket.SendAsync(new ArraySegment<byte>(answer), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            }
        }

        private string Answer(string frame)
        {
            long serverIn = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            JObject request = JObject.Parse(frame);
            string action = (string)request["action"];
            Console.WriteLine("action " + action + " " + request["params"]?.ToString(Formatting.None));
            string body = _state.Run(action, request["params"] as JObject ?? new JObject());
            var answer = new JObject
            {
                { "id", request["id"] },
                { "statusCode", 200 },
                { "serverIn", serverIn },
                { "serverOut", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "body", Zip(body) }
            };
            return answer.ToString(Formatting.None);
        }

        private static string Zip(string json)
        {
            var zipped = new MemoryStream();
            using (var gzip = new GZipStream(zipped, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                gzip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(zipped.ToArray());
        }
    }
}
