/*
 * Checks Request, which runs actions over the socket. A success hands the answer to the callback
 * and fires OnEndAction. A failure shows the error dialog and frees the action's button. Requests
 * wait while the network is down, and unusable answers or error codes never reach the success
 * callback. Private Request methods are reached by reflection: the network queue takes a delegate
 * placed ahead of a request, and HandleSocketResponse receives a made-up answer that Handle builds
 * as gzipped, base64-encoded JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class RequestTests
    {
        [Fact]
        public void AnActionGetsTheServersAnswer()
        {
            TestGame.Start();
            GetDevices.Result result = null;
            bool ended = false;
            Action onEnd = () => ended = true;
            AbstractAction.OnEndAction += onEnd;
            new GetDevices().Run(r => result = r);
            TestGame.RunUntil(() => result != null);
            // The handler is detached once the answer is in, so it does not outlive the test.
            AbstractAction.OnEndAction -= onEnd;

            // This device is found in the list by its token.
            Assert.Contains(result.devices, d => d.token == App.instance.deviceIdentifier.GetToken());
            Assert.True(ended);
        }

        [Fact]
        public void AFailedActionShowsTheServersMessageAndFreesItsButton()
        {
            TestGame.Start();
            var button = new GameObject("Rename").AddComponent<Button>();
            // The token "unknown" makes the server fail the rename.
            var device = new GetDevices.UserDevice { token = "unknown" };
            new RenameDevice(new ActionButton(button), device, "New name").Run();
            // The button is disabled while the action runs; it comes back once the failure is
            // handled, which is what the wait below looks for.
            Assert.False(button.interactable);

            TestGame.RunUntil(() => button.interactable);
            Dialog dialog = App.instance.dialog;
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("Error", dialog.titleText.text);
            Assert.StartsWith("renameDevice failed", dialog.text.text);
            dialog.okButton.onClick.Invoke();
            UnityEngine.Object.Destroy(button.gameObject);
        }

        // The network is down: the request waits and is sent once it is back.
        [Fact]
        public void ARequestWaitsForTheNetwork()
        {
            TestGame.Start();
            GetDevices.Result result = null;
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                new GetDevices().Run(r => result = r);
                // After 20 frames without a network, the callback has not run.
                TestGame.Frames(20);
                Assert.Null(result);
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            TestGame.RunUntil(() => result != null);
        }

        // The network drops again while the queue is sent: the request behind the drop waits anew.
        [Fact]
        public void ARequestQueuedWhenTheNetworkDropsAgainIsSentLater()
        {
            TestGame.Start();
            GetDevices.Result result = null;
            // Looked up by name with non-public binding; if the name does not match, GetMethod
            // returns null and the Invoke below throws NullReferenceException.
            MethodInfo enqueue = typeof(Request).GetMethod("AddActionToWaitForNetworkAndSocketQueue", BindingFlags.Instance | BindingFlags.NonPublic);
            Action drop = () => Application.internetReachability = NetworkReachability.NotReachable;
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                // CreateDelegate turns the drop lambda into the delegate type the method's
                // parameter needs. Queued ahead of GetDevices, it switches the network off again
                // as soon as the queue runs.
                enqueue.Invoke(App.instance.request, new object[] { Delegate.CreateDelegate(enqueue.GetParameters()[0].ParameterType, drop.Target, drop.Method) });
                new GetDevices().Run(r => result = r);
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                TestGame.Frames(1);
                // After one frame the queued drop has run, so the network is down again and
                // GetDevices waits anew.
                Assert.Equal(NetworkReachability.NotReachable, Application.internetReachability);
            }
            finally
            {
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            TestGame.RunUntil(() => result != null);
        }

        [Theory]
        [InlineData(400, "{\"statusCode\":\"OK\"}", "ended with status 400")]
        [InlineData(200, "<html>", "answer of action getDevices is unreadable")]
        [InlineData(200, "null", "answer of action getDevices is unreadable")]
        [InlineData(200, "{\"statusCode\":9}", "status code not supported = 9")]
        public void UnusableAnswersAreLoggedAndNotHandedOn(int status, string json, string logged)
        {
            TestGame.Start();
            bool called = false;
            List<string> lines = Handle(new GetDevices(), status, json, () => called = true);

            // Each row's message is among the logged lines; for example, status 400 logs "ended
            // with status 400" even though the body says OK.
            Assert.Contains(lines, l => l.Contains(logged));
            Assert.False(called);
        }

        [Theory]
        [InlineData("ERROR_BLOCKED")]
        [InlineData("ERROR_UPDATE")]
        [InlineData("ERROR_FEEDBACK")]
        public void ErrorCodesShowTheirScreen(string code)
        {
            TestGame.Start();
            bool called = false;
            Handle(new GetDevices(), 200, "{\"statusCode\":\"" + code + "\",\"message\":\"" + code + "\"}", () => called = true);

            App app = App.instance;
            // Blocked shows userBlocked, update shows updateWarning, and feedback shows the
            // dialog.
            GameObject shown = code == "ERROR_BLOCKED" ? app.userBlocked.gameObject
                : code == "ERROR_UPDATE" ? app.updateWarning.gameObject : app.dialog.gameObject;
            Assert.True(shown.activeSelf);
            Assert.False(called);
            // Only ERROR_FEEDBACK puts the server's message into the dialog text.
            Assert.Equal(code == "ERROR_FEEDBACK", app.dialog.text.text == code);
            // Hides the screen again so later tests start without it.
            shown.SetActive(false);
        }

        // Hands a made-up socket answer to Request, as the socket does, and gives the lines it logged.
        private static List<string> Handle(GetDevices action, int status, string json, Action onSuccess)
        {
            // Fills the private onSuccess field, so a success inside HandleSocketResponse would
            // set called.
            ScenePart.Set(action, "onSuccess", (Action<GetDevices.Result>)(r => onSuccess()));
            var zipped = new MemoryStream();
            // The GZipStream is disposed before ToArray so the compressed data is complete;
            // reading zipped earlier would cut off its end.
            using (var gzip = new GZipStream(zipped, CompressionMode.Compress))
            {
                gzip.Write(Encoding.UTF8.GetBytes(json));
            }
            var answer = new SocketConnection.HttpSocketResponse { id = 1, statusCode = status, body = Convert.ToBase64String(zipped.ToArray()) };
            var lines = new List<string>();
            // Catches only the lines logged while HandleSocketResponse runs, since the handler is
            // removed right after the call.
            Application.LogCallback log = (condition, stacktrace, type) => lines.Add(condition + " " + stacktrace);
            Application.logMessageReceived += log;
            // HandleSocketResponse is generic in the result type, so it is bound to
            // GetDevices.Result before Invoke.
            typeof(Request).GetMethod("HandleSocketResponse", BindingFlags.Instance | BindingFlags.NonPublic)
                .MakeGenericMethod(typeof(GetDevices.Result))
                .Invoke(App.instance.request, new object[] { action, DateTime.UtcNow, answer });
            Application.logMessageReceived -= log;
            return lines;
        }
    }
}
