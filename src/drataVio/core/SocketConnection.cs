/*
 * Owns a single WebSocket connection on static state. Init must run first: it creates the hidden
 * Pump, whose Update is the only caller of Drain, so nothing queued runs without it.
 * SendHttpRequest registers each request in _pending under a new id and chains its send. The
 * receive loop queues whole text frames, and Drain runs them on the main thread through OnMessage,
 * which either ends the matching pending request or adopts a push. Drain also marks requests as
 * slow and times them out, and OnClosed cancels every request that was sent on a closing socket.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RSG;
using UnityEngine;

namespace drataVio.core
{
    // The one WebSocket to the game server, at BASE_URL with the ws/wss scheme and the path "socket".
    // Frames are UTF-8 JSON text:
    // - request (client):  {"id":7,"action":"getDevices","params":{...the action's public fields...}}
    // - answer (server):   {"id":7,"statusCode":200,"serverIn":<unix ms>,"serverOut":<unix ms>,"body":"<base64>"}
    //   where body is base64 of gzip of the UTF-8 JSON of a Response<T> of the action
    // - push (server):     {"body":"<base64>"}, with no id; the body is a Response without result whose
    //   models are adopted and whose events are stored, then OnEndServerEvent is raised
    // The socket's threads only queue the frames; a hidden component drains the queue in its Update, so
    // callbacks and events run on the main thread.
    public static class SocketConnection
    {
        /// <summary>
        /// After 3 seconds OnSlowRequest fires once. After 20 seconds the request ends with a
        /// made-up 408 answer. A request cancelled by a closing socket gets status 0.
        /// </summary>
        private const float SLOW_SECONDS = 3f;
        private const float TIMEOUT_SECONDS = 20f;
        private const int TIMEOUT_STATUS = 408;
        private const int CANCEL_STATUS = 0;

        public static event Action<int> OnSlowRequest;
        public static event Action<int> OnCancelRequest;
        public static event Action<int> OnTimeoutRequest;
        public static event Action<int> OnEndRequest;
        public static event Action OnEndServerEvent;

        public class HttpSocketResponse
        {
            public int id;
            public int statusCode;
            public long? serverIn;
            public long? serverOut;
            public string body;

            public DateTime? GetServerIn()
            {
                return serverIn.HasValue ? Utilities.FromUnixMillis(serverIn.Value) : (DateTime?)null;
            }

            public DateTime? GetServerOut()
            {
                return serverOut.HasValue ? Utilities.FromUnixMillis(serverOut.Value) : (DateTime?)null;
            }

            public string GetDecompressedResponse()
            {
                return Utilities.Unzip(Convert.FromBase64String(body));
            }
        }

        private class PendingRequest
        {
            /// <summary>
            /// The socket is recorded so that OnClosed cancels only the requests sent on the socket
            /// that closed.
            /// </summary>
            public ClientWebSocket socket;
            public Action<HttpSocketResponse> onResponse;
            public float sentAt;
            /// <summary>
            /// Set after OnSlowRequest fires, so that event is raised at most once per request.
            /// </summary>
            public bool slow;
        }

        private class Pump : MonoBehaviour
        {
            void Update()
            {
                Drain();
            }
        }

        /// <summary>
        /// The queue is concurrent because socket continuations and the receive loop add to it from
        /// other threads while Drain empties it on the main thread.
        /// </summary>
        private static readonly ConcurrentQueue<Action> _mainThreadQueue = new ConcurrentQueue<Action>();
        private static readonly Dictionary<int, PendingRequest> _pending = new Dictionary<int, PendingRequest>();
        private static ClientWebSocket _socket;
        /// <summary>
        /// The tail of the send chain; each new send waits for this task.
        /// </summary>
        private static Task _sending = Task.CompletedTask;
        /// <summary>
        /// Resolved by the first OnOpened and then cleared, so later reconnects do not resolve it
        /// again. A failed connect only logs and leaves it pending.
        /// </summary>
        private static Promise _initPromise;
        private static int _lastID;

        public static IPromise Init()
        {
            var promise = new Promise();
            _initPromise = promise;
            // DontDestroyOnLoad keeps the pump, and with it the draining and timeouts, alive
            // across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(new GameObject("SocketConnection").AddComponent<Pump>());
            Open();
            return promise;
        }

        public static void Open()
        {
            // Does nothing while a socket is open or connecting; any other state gets a fresh
            // socket.
            if (_socket != null && (_socket.State == WebSocketState.Open || _socket.State == WebSocketState.Connecting))
            {
                return;
            }

            var socket = new ClientWebSocket();
            _socket = socket;
            // The chain is reset so sends on the new socket do not wait behind tasks of the old
            // one.
            _sending = Task.CompletedTask;
            // The continuation runs off the main thread, so it only queues work and starts the
            // receive loop.
            socket.ConnectAsync(GetSocketUri(), CancellationToken.None).ContinueWith(connect =>
            {
                if (connect.IsFaulted)
                {
                    _mainThreadQueue.Enqueue(() => Debug.LogWarning("socket connect failed: " + connect.Exception.GetBaseException().Message));
                    socket.Dispose();
                    return;
                }
                _mainThreadQueue.Enqueue(() => OnOpened(socket));
                Receive(socket);
            });
        }

        public static void Close()
        {
            ClientWebSocket socket = _socket;
            if (IsOpen())
            {
                // The close goes through the send chain, so it follows any queued sends; a socket
                // that is not open is aborted instead.
                Send(() => socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None));
            }
            else if (socket != null)
            {
                socket.Abort();
            }
        }

        public static bool IsOpen()
        {
            return _socket != null && _socket.State == WebSocketState.Open;
        }

        // An open socket takes sends at once.
        public static bool IsConnected()
        {
            return IsOpen();
        }

        public static void SendHttpRequest<T>(RequestAction<T> action, Action<HttpSocketResponse> onResponse)
            where T : AResult
        {
            // The id is incremented before use, so the first id is 1 and 0 is never used.
            // OnMessage relies on this: a frame with id 0 is treated as a push.
            int id = ++_lastID;
            var frame = new JObject
            {
                { "id", id },
                { "action", action.GetName() },
                { "params", JObject.FromObject(action) }
            };
            byte[] bytes = Encoding.UTF8.GetBytes(frame.ToString(Formatting.None));
            ClientWebSocket socket = _socket;
            // The request is registered before its send is queued, so an answer cannot arrive
            // before its entry exists.
            _pending[id] = new PendingRequest { socket = socket, onResponse = onResponse, sentAt = Time.realtimeSinceStartup };
            Send(() => socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None));
        }

        private static Uri GetSocketUri()
        {
            // The relative "socket" is resolved against BASE_URL by standard URI rules: it
            // replaces the last path segment unless BASE_URL ends with a slash.
            var builder = new UriBuilder(new Uri(Request.BASE_URL, "socket"));
            // "https" becomes "wss", and any other scheme becomes "ws".
            builder.Scheme = builder.Scheme == "https" ? "wss" : "ws";
            return builder.Uri;
        }

        // A WebSocket takes one send at a time, so sends are chained; a failed send leaves its request
        // to time out.
        private static void Send(Func<Task> send)
        {
            // ContinueWith runs the next send whether the previous one succeeded or failed, so one
            // faulted send does not block later sends. Unwrap makes _sending finish only when the
            // inner send task finishes.
            _sending = _sending.ContinueWith(previous => send()).Unwrap();
        }

        private static async void Receive(ClientWebSocket socket)
        {
            // A message larger than the 16384-byte buffer is gathered over several reads in the
            // MemoryStream until EndOfMessage.
            var buffer = new byte[16384];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    using (var message = new MemoryStream())
                    {
                        WebSocketReceiveResult received;
                        do
                        {
                            received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            message.Write(buffer, 0, received.Count);
                        } while (!received.EndOfMessage);

                        // A Close frame ends the loop without queuing any text.
                        if (received.MessageType == WebSocketMessageType.Close)
                        {
                            break;
                        }
                        string text = Encoding.UTF8.GetString(message.ToArray());
                        _mainThreadQueue.Enqueue(() => OnMessage(text));
                    }
                }
            }
            catch (Exception e)
            {
                // Receive errors are only logged; in every case OnClosed is queued afterwards for
                // this socket.
                _mainThreadQueue.Enqueue(() => Debug.LogWarning("socket receive failed: " + e.Message));
            }
            _mainThreadQueue.Enqueue(() => OnClosed(socket));
        }

        private static void OnOpened(ClientWebSocket socket)
        {
            // A connect that finishes after the socket was replaced is ignored.
            if (socket != _socket)
            {
                return;
            }
            Debug.Log("socket open: " + GetSocketUri());
            Promise promise = _initPromise;
            _initPromise = null;
            if (promise != null)
            {
                promise.Resolve();
            }
        }

        // Requests still waiting get no answer on this socket: they are cancelled.
        private static void OnClosed(ClientWebSocket socket)
        {
            socket.Dispose();
            // The list is copied because EndRequest removes entries while the loop runs.
            foreach (KeyValuePair<int, PendingRequest> pending in new List<KeyValuePair<int, PendingRequest>>(_pending))
            {
                if (pending.Value.socket == socket)
                {
                    EndRequest(pending.Key, OnCancelRequest, new HttpSocketResponse { id = pending.Key, statusCode = CANCEL_STATUS });
                }
            }
        }

        private static void OnMessage(string text)
        {
            var response = JsonConvert.DeserializeObject<HttpSocketResponse>(text);
            // For an answer, the body is left encoded; the request's onResponse callback receives
            // the whole frame.
            if (response.id != 0)
            {
                // an answer after its request timed out is dropped
                if (_pending.ContainsKey(response.id))
                {
                    EndRequest(response.id, OnEndRequest, response);
                }
                return;
            }

            // TypeNameHandling.Auto, together with ServerEventStore's binder, turns each event's
            // "$type" into its event class.
            var push = JsonConvert.DeserializeObject<Response>(
                response.GetDecompressedResponse(),
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    TypeNameHandling = TypeNameHandling.Auto,
                    Binder = ServerEventStore.binder
                }
            );
            push.Adopt();
            if (OnEndServerEvent != null)
            {
                OnEndServerEvent();
            }
        }

        private static void EndRequest(int id, Action<int> requestEvent, HttpSocketResponse response)
        {
            // The entry is removed before the event and the callback run, so the callback already
            // sees the request as finished.
            Action<HttpSocketResponse> onResponse = _pending[id].onResponse;
            _pending.Remove(id);
            if (requestEvent != null)
            {
                requestEvent(id);
            }
            onResponse(response);
        }

        private static void Drain()
        {
            Action action;
            while (_mainThreadQueue.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            // Timeouts are checked once per frame. For example, a request sent at 10.0 s is marked
            // slow on the first frame at or after 13.0 s and ends with 408 on the first frame at
            // or after 30.0 s; a later answer for it is then dropped.
            float now = Time.realtimeSinceStartup;
            foreach (KeyValuePair<int, PendingRequest> pending in new List<KeyValuePair<int, PendingRequest>>(_pending))
            {
                float waited = now - pending.Value.sentAt;
                if (waited >= TIMEOUT_SECONDS)
                {
                    EndRequest(pending.Key, OnTimeoutRequest, new HttpSocketResponse { id = pending.Key, statusCode = TIMEOUT_STATUS });
                }
                else if (!pending.Value.slow && waited >= SLOW_SECONDS)
                {
                    pending.Value.slow = true;
                    if (OnSlowRequest != null)
                    {
                        OnSlowRequest(pending.Key);
                    }
                }
            }
        }
    }
}
