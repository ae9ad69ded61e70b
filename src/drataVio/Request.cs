/*
 * Sends typed actions over the socket connection and routes each outcome back to its action.
 * SendSocketRequest sends at once when the network and socket are up. Otherwise it opens the
 * socket and parks the call in a queue, which one coroutine drains when both are available.
 * HandleSocketResponse checks the HTTP status, updates App's server clock offset, deserializes the
 * JSON into Response<T> and dispatches on its status code. Exceptions in either step are logged
 * and not rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using drataVio.core;
using drataVio.core.actions;
using Newtonsoft.Json;
using UnityEngine;
using Debug = drataVio.core.Debug;
using Dialog = prefabs.Dialog;

namespace drataVio
{
    public class Request : MonoBehaviour
    {
        /// <summary>
        /// Taken from the GAME_SERVER_URL environment variable when it is set, otherwise from the
        /// built-in default. Logging also posts its reports relative to this base.
        /// </summary>
        public static readonly Uri BASE_URL = new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://api.game-server.example");
        public static readonly Uri PAYMENT_BASE_URL = new Uri("https://pay.game-server.example");

        private delegate void WaitForNetworkDelegate();

        /// <summary>
        /// Holds deferred sends. While it is non-empty, a wait coroutine started by the first
        /// addition is normally running.
        /// </summary>
        private readonly List<WaitForNetworkDelegate> _networkActionQueue = new List<WaitForNetworkDelegate>();

        #region Socket

        private IEnumerator WaitForNetworkAndSocket()
        {
            // Polls once per frame until the device reports reachability and the socket is
            // connected.
            while (Application.internetReachability == NetworkReachability.NotReachable || !SocketConnection.IsConnected())
            {
                yield return null;
            }

            // The queue is emptied before sending, so a request that finds the socket gone again queues
            // itself anew and starts the next wait.
            WaitForNetworkDelegate[] requests = _networkActionQueue.ToArray();
            _networkActionQueue.Clear();
            foreach (WaitForNetworkDelegate request in requests)
            {
                request();
            }
        }

        private void AddActionToWaitForNetworkAndSocketQueue(WaitForNetworkDelegate callback)
        {
            _networkActionQueue.Add(callback);
            // Only the first queued call starts the coroutine; later calls join the same wait.
            if (_networkActionQueue.Count == 1)
            {
                StartCoroutine(WaitForNetworkAndSocket());
            }
        }

        public void SendSocketRequest<T>(RequestAction<T> action) where T : AResult
        {
            try
            {
                // initApp is always called outside if wait for network - status quo treats initApp as request to check connectivity
                if (action.GetName() != "initApp")
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable || !SocketConnection.IsConnected())
                    {
                        SocketConnection.Open();
                        // The deferred call re-enters this method, so the connectivity check runs
                        // again when the queue is drained.
                        AddActionToWaitForNetworkAndSocketQueue(() => SendSocketRequest(action));
                        return;
                    }
                }

                // clientOut is taken just before sending and captured by the callback for the
                // round-trip time and the clock offset.
                DateTime clientOut = DateTime.UtcNow;
                SocketConnection.SendHttpRequest(action, httpSocketResponse => HandleSocketResponse(action, clientOut, httpSocketResponse));
            }
            catch (Exception e)
            {
                Debug.LogException("sending request for action " + action.GetName() + " failed w/ " + e.Message, e);
            }
        }

        private void HandleSocketResponse<T>(RequestAction<T> action, DateTime clientOut, SocketConnection.HttpSocketResponse httpSocketResponse) where T : AResult
        {
            try
            {
                // http level error
                int status = httpSocketResponse.statusCode;
                // Statuses outside 200 to 399 go to OnHttpError and skip timing and parsing. 3xx
                // codes continue to parsing.
                if (status < 200 || status >= 400)
                {
                    action.OnHttpError(httpSocketResponse);
                    return;
                }

                DateTime clientIn = DateTime.UtcNow;
                DateTime? serverIn = httpSocketResponse.GetServerIn();
                DateTime? serverOut = httpSocketResponse.GetServerOut();
                // The offset is updated only when the response carries both server timestamps.
                if (serverIn != null && serverOut != null)
                {
                    // One-way network time: the round trip minus server processing, halved.
                    // Example: sent at 0 ms and received at 300 ms, with server in 1000 and out
                    // 1100, gives (300 − 100) × 0.5 = 100 ms. Server time at receipt is then 1200,
                    // so the delta is 900 ms.
                    double serverTime = (clientIn - clientOut - (serverOut.Value - serverIn.Value)).TotalMilliseconds * 0.5;
                    App.serverTimeDelta = serverOut.Value.AddMilliseconds(serverTime) - clientIn;
                }

                UnityEngine.Debug.Log("request '" + action.GetType() + "' took " + (clientIn - clientOut).TotalMilliseconds.ToString("N0") + " ms");

                string json = httpSocketResponse.GetDecompressedResponse();

                // json converter (deserialize json)
                Response<T> response;

                try
                {
                    // The action supplies the binder that TypeNameHandling.Auto uses to resolve
                    // embedded type names. Null values and unknown members are ignored.
                    response = JsonConvert.DeserializeObject<Response<T>>(
                        json,
                        new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore,
                            TypeNameHandling = TypeNameHandling.Auto,
                            Binder = action.GetBinder()
                        }
                    );
                    // A null result, such as from a JSON null body, is treated like a parse
                    // failure and goes to OnJsonError.
                    if (response == null)
                    {
                        throw new InvalidOperationException("response is null after deserialize");
                    }
                }
                catch (Exception e)
                {
                    action.OnJsonError(e);
                    return;
                }

                switch (response.statusCode)
                {
                    case core.Response.StatusCode.OK:
                        action.OnSuccess(response);
                        break;
                    case core.Response.StatusCode.ERROR:
                    case core.Response.StatusCode.ERROR_FEEDBACK:
                        action.OnError(response);
                        break;
                    // Blocked and update statuses open App's screens and never call back into the
                    // action.
                    case core.Response.StatusCode.ERROR_BLOCKED:
                        App.instance.ShowBlockedScreen();
                        break;
                    case core.Response.StatusCode.ERROR_UPDATE:
                        App.instance.ShowUpdateScreen();
                        break;
                    default:
                        // An unknown status is thrown into the outer catch, so it is only logged
                        // and the action gets no callback.
                        throw new InvalidOperationException("status code not supported = " + response.statusCode);
                }
            }
            catch (Exception e)
            {
                Debug.LogException("handling response for action " + action.GetName() + " failed w/ " + e.Message, e);
            }
        }

        #endregion
    }
}
