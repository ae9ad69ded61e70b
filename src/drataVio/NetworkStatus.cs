/*
 * Shows a slow-connection banner while any tracked request is slow, and a no-connection banner
 * from a periodic check that is registered 10 seconds after Start. SocketConnection events add and
 * remove request IDs in a shared set. A timeout also forces the no-connection banner for the next
 * three checks. The check reopens the socket when the network is reachable but the socket is
 * closed. It shows an error dialog once a run of failed checks reaches the limit.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;
using prefabs;
using UnityEngine;

namespace drataVio
{
    public class NetworkStatus : MonoBehaviour
    {
        private const float START_UP_WAIT = 10f;
        private const int NO_CONNECTION_DIALOG_SECONDS = 10;

        public GameObject slowConnection;
        public GameObject noConnection;

        private int _timeoutTicks;
        private int _noConnectionSeconds;
        private readonly HashSet<int> _slowRequests = new HashSet<int>();

        void Start()
        {
            SocketConnection.OnSlowRequest += OnSlowRequest;
            SocketConnection.OnCancelRequest += OnCancelRequest;
            SocketConnection.OnTimeoutRequest += OnTimeoutRequest;
            SocketConnection.OnEndRequest += OnEndRequest;

            App.promiseTimer.WaitFor(START_UP_WAIT)
                .Then(
                    () => TimerController.RegisterUpTimer(DateTime.UtcNow, CheckConnectionHandler)
                )
                .Done();
        }

        private void OnSlowRequest(int requestID)
        {
            _slowRequests.Add(requestID);
            ManageSlowConnection();
        }

        private void OnTimeoutRequest(int requestID)
        {
            _slowRequests.Remove(requestID);
            ManageSlowConnection();
            // The next three checks show the no-connection banner even with an open socket, and
            // only the fourth can clear it.
            _timeoutTicks = 3;
        }

        private void OnCancelRequest(int requestID)
        {
            if (_slowRequests.Remove(requestID))
            {
                ManageSlowConnection();
            }
        }

        private void OnEndRequest(int requestID)
        {
            if (_slowRequests.Remove(requestID))
            {
                ManageSlowConnection();
            }
        }

        private void ManageSlowConnection()
        {
            // The slow banner stays hidden while the no-connection banner is active.
            slowConnection.SetActive(!noConnection.activeSelf && _slowRequests.Count > 0);
        }

        private void CheckConnectionHandler(double elapsedSeconds)
        {
            bool isReachable = (Application.internetReachability != NetworkReachability.NotReachable);
            bool isConnected = SocketConnection.IsOpen();
            if (isReachable && !isConnected)
            {
                SocketConnection.Open();
            }
            // Counts consecutive checks that lack reachability or an open socket; a timeout alone
            // does not add to the count. The dialog fires only on the tenth failed check, not on
            // later ones, and a good check resets the count.
            _noConnectionSeconds = isReachable && isConnected ? 0 : _noConnectionSeconds + 1;
            bool connectionOk = isReachable && isConnected && _timeoutTicks == 0;
            noConnection.SetActive(!connectionOk);
            if (_timeoutTicks > 0)
            {
                _timeoutTicks--;
            }
            if (_noConnectionSeconds == NO_CONNECTION_DIALOG_SECONDS)
            {
                Dialog.Error(Models.i18n.Get("connection.dead"), null);
            }
        }
    }
}
