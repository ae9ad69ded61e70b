/*
 * Checks the NetworkStatus signs. When reachability is set to none, the no-connection sign appears
 * and later the lost-connection dialog. While the test server's lock is held, a request first
 * shows the slow sign and is then given up. Reachability is always set back in finally, so later
 * tests have a network again.
 */
using System.Threading;
using drataVio;
using drataVio.core.actions;
using UnityEngine;
using Xunit;

namespace tests
{
    public class NetworkStatusTests
    {
        [Fact]
        public void NoNetworkShowsNoConnectionAndAfterTenSecondsTheDialog()
        {
            TestGame.Start();
            var status = App.instance.GetComponent<NetworkStatus>();
            // The dialog is hidden first, so the wait below sees it opened by the drop.
            App.instance.dialog.gameObject.SetActive(false);
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                TestGame.RunUntil(() => status.noConnection.activeSelf);
                TestGame.RunUntil(() => App.instance.dialog.gameObject.activeSelf);
                Assert.Equal("The connection to the server is lost.", App.instance.dialog.text.text);
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            TestGame.RunUntil(() => !status.noConnection.activeSelf);
            // Closes the dialog so later tests start without it.
            App.instance.dialog.okButton.onClick.Invoke();
        }

        // The server holds its answer: the request is slow after 3 s, and given up after 20 s, when the
        // no-connection sign shows for a few seconds.
        [Fact]
        public void ASlowRequestShowsSlowConnectionUntilItTimesOut()
        {
            TestGame.Start();
            var status = App.instance.GetComponent<NetworkStatus>();
            // The inner _state of the test server's _state; holding its monitor keeps the server
            // from answering.
            object state = ScenePart.Get<object>(ScenePart.Get<object>(TestGame.server, "_state"), "_state");
            bool answered = false;
            Monitor.Enter(state);
            try
            {
                new GetDevices().Run(r => answered = true);
                TestGame.RunUntil(() => status.slowConnection.activeSelf);
                TestGame.RunUntil(() => status.noConnection.activeSelf);
                // Once the request is given up, the slow sign gives way to the no-connection sign.
                Assert.False(status.slowConnection.activeSelf);
            }
            finally
            {
                Monitor.Exit(state);
            }
            TestGame.RunUntil(() => !status.noConnection.activeSelf);
            // The callback never ran, even after the lock was released.
            Assert.False(answered);
        }
    }
}
