/*
 * Checks which game log lines go to the reporting page. The first test captures printed output
 * with Printed and waits until a report carrying the warning appears. The theory reads the Logging
 * component's private _logMessages queue through ScenePart.Get and counts how many entries one
 * line, written twice, adds. The user and game levels are changed on the shared models and always
 * put back in finally.
 */
using System;
using System.Collections;
using drataVio;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using Xunit;

namespace tests
{
    public class LoggingTests
    {
        [Fact]
        public void WarningsReachTheReportingPage()
        {
            TestGame.Start();
            // A GUID makes the message unique, so a match cannot come from an earlier test.
            string message = "shop failed " + Guid.NewGuid();
            using (var printed = new Printed())
            {
                UnityEngine.Debug.LogWarning(message);
                // A plain Log line at the start levels is expected not to be reported, as checked
                // below.
                UnityEngine.Debug.Log("hidden " + message);
                // Waits for both the report marker and this message's JSON condition, so the
                // assertions below read a finished report.
                TestGame.RunUntil(() => printed.Has("report:") && printed.Has("\"condition\":\"" + message));

                Assert.Contains("version=" + App.APP_VERSION, printed.text);
                Assert.Contains("token=" + App.instance.deviceIdentifier.GetToken(), printed.text);
                Assert.Contains("\"logType\":\"Warning\"", printed.text);
                Assert.DoesNotContain("\"condition\":\"hidden", printed.text);
            }
        }

        // The user's level, capped by the game's, decides which lines are reported; filtered and repeated
        // lines never are.
        [Theory]
        [InlineData(Log.LogLevel.info, Log.LogLevel.info, LogType.Log, "tapped", true)]
        [InlineData(Log.LogLevel.info, Log.LogLevel.info, LogType.Log, "[PLM] failed", false)]
        [InlineData(Log.LogLevel.error, Log.LogLevel.info, LogType.Warning, "slow", false)]
        [InlineData(Log.LogLevel.error, Log.LogLevel.info, LogType.Error, "broken", true)]
        [InlineData(Log.LogLevel.none, Log.LogLevel.info, LogType.Error, "broken", false)]
        [InlineData(Log.LogLevel.warn, Log.LogLevel.warn, LogType.Error, "[verbose] broken", false)]
        public void LevelAndFilterRules(Log.LogLevel userLevel, Log.LogLevel maxLevel, LogType type, string condition, bool reported)
        {
            TestGame.Start();
            var logging = App.instance.GetComponent<Logging>();
            var queued = ScenePart.Get<IList>(logging, "_logMessages");
            Log.LogLevel oldUser = Models.user.logLevel, oldMax = Models.con.game.maxLogLevel;
            Models.user.logLevel = userLevel;
            Models.con.game.maxLogLevel = maxLevel;
            try
            {
                int before = queued.Count;
                // The unique suffix keeps earlier tests' lines from counting as repeats, so the
                // second write is the only repeat.
                condition += " " + Guid.NewGuid();
                Write(type, condition);
                Write(type, condition);
                // The repeat never adds an entry, so the count grows by at most one. In the third
                // row the user level is error, so a Warning adds nothing and the count stays at
                // before.
                Assert.Equal(reported ? before + 1 : before, queued.Count);
            }
            finally
            {
                Models.user.logLevel = oldUser;
                Models.con.game.maxLogLevel = oldMax;
            }
        }

        /// <summary>
        /// Sends the line through the Debug call that matches its type; every type other than Error
        /// and Warning goes through Log.
        /// </summary>
        private static void Write(LogType type, string condition)
        {
            if (type == LogType.Error)
            {
                UnityEngine.Debug.LogError(condition);
            }
            else if (type == LogType.Warning)
            {
                UnityEngine.Debug.LogWarning(condition);
            }
            else
            {
                UnityEngine.Debug.Log(condition);
            }
        }
    }
}
