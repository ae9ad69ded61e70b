/*
 * Collects Unity log messages and unhandled promise exceptions, and drops them by allowed level,
 * configured substrings and immediate repeats. Every 3 seconds it posts the queued batch as a JSON
 * array. Unity's log callback feeds ApplicationOnLogMessageReceived, which appends to a shared
 * list. The PumpLogMessage coroutine snapshots and clears that list before sending. Unhandled
 * promise errors are re-logged through Unity so they take the same path. AddSimpleLogMessage lets
 * other code queue a plain message once this component has woken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BestHTTP;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

namespace drataVio
{
    public class Logging : MonoBehaviour
    {
        #region Inner Classes
        /// <summary>
        /// One captured log entry, stamped with estimated server time when it is created rather
        /// than when it is sent.
        /// </summary>
        private struct LogMessage
        {
            private readonly DateTime _when;
            private readonly string _condition;
            private readonly string _stacktrace;
            private readonly LogType _logType;

            public LogMessage(string condition, string stacktrace, LogType logType)
            {
                _when = App.ServerNow;
                _condition = condition;
                _stacktrace = stacktrace;
                _logType = logType;
            }

            /// <summary>
            /// Writes the entry as one JSON object, with the time as Unix milliseconds and the log
            /// type as its enum name.
            /// </summary>
            public void AddTo(JsonWriter writer)
            {
                writer.WriteStartObject();

                writer.WritePropertyName("when");
                writer.WriteValue(_when.ToUnixMillis());

                writer.WritePropertyName("condition");
                writer.WriteValue(_condition);

                writer.WritePropertyName("stacktrace");
                writer.WriteValue(_stacktrace);

                writer.WritePropertyName("logType");
                writer.WriteValue(_logType.ToString());
                
                writer.WriteEndObject();
            }
        }
        #endregion

        private readonly List<LogMessage> _logMessages = new List<LogMessage>();
        /// <summary>
        /// Only the immediately previous condition is kept. An exact repeat is dropped, but the
        /// sequence A, B, A records all three.
        /// </summary>
        private string _lastCondition;
        private static Logging _instance;

        void Awake()
        {
            _instance = this;
            Promise.UnhandledException += OnPromiseUnhandledException;
            Application.logMessageReceived += ApplicationOnLogMessageReceived;
            // The pump runs as a coroutine on this object, so it stops if the object is disabled
            // or destroyed.
            StartCoroutine(PumpLogMessage());
        }

        private void OnPromiseUnhandledException(object sender, ExceptionEventArgs e)
        {
            // Cancelled promises are not logged. Any other error goes to Unity's log and so comes
            // back through ApplicationOnLogMessageReceived.
            if (e.Exception is PromiseCancelledException)
            {
                return;
            }
            UnityEngine.Debug.LogException(e.Exception);
        }

        public static void AddSimpleLogMessage(string condition)
        {
            // Messages arriving before Awake are dropped without notice.
            if (_instance == null)
            {
                return;
            }
            _instance.ApplicationOnLogMessageReceived(condition, string.Empty, LogType.Log);
        }

        private void ApplicationOnLogMessageReceived(string condition, string stacktrace, LogType type)
        {
            // While the models are not loaded, the cap defaults to info and the user level to
            // warn. The user's level is lowered to the cap when it compares higher in the LogLevel
            // enum.
            Log.LogLevel maxLevel = Models.con == null ? Log.LogLevel.info : Models.con.game.maxLogLevel;
            Log.LogLevel userLevel = Models.user == null ? Log.LogLevel.warn : Models.user.logLevel;
            if (userLevel > maxLevel)
            {
                userLevel = maxLevel;
            }

            // none drops everything. error keeps only errors, asserts and exceptions, and warn
            // also keeps warnings. info keeps plain logs too, but strips their stack trace and
            // drops messages tagged [PLM]. Levels not listed pass unfiltered.
            switch (userLevel)
            {
                case Log.LogLevel.none:
                    return;
                case Log.LogLevel.error:
                    if (type == LogType.Log || type == LogType.Warning)
                    {
                        return;
                    }
                    break;
                case Log.LogLevel.warn:
                    if (type == LogType.Log)
                    {
                        return;
                    }
                    break;
                case Log.LogLevel.info:
                    if (condition.StartsWith("[PLM]"))
                    {
                        return;
                    }
                    if (type == LogType.Log)
                    {
                        stacktrace = string.Empty;
                    }
                    break;
            }

            // A message that contains any configured filter substring is dropped. With no
            // constants loaded, nothing is filtered.
            string[] filters = Models.con == null ? new string[0] : Models.con.game.logFilters;
            foreach (string filter in filters)
            {
                if (condition.Contains(filter))
                {
                    return;
                }
            }

            // The repeat check comes after the level and filter checks, so a dropped message does
            // not change _lastCondition.
            if (condition == _lastCondition)
            {
                return;
            }
            _lastCondition = condition;

            _logMessages.Add(new LogMessage(condition, stacktrace, type));
        }

        /// <summary>
        /// Loops for the lifetime of the coroutine, checking every 3 seconds. The list is copied
        /// and cleared before the request is built, so messages logged meanwhile go to the next
        /// batch and a failed build loses only this one.
        /// </summary>
        private IEnumerator PumpLogMessage()
        {
            while (true)
            {
                yield return new WaitForSeconds(3f);
                if (_logMessages.Count == 0)
                {
                    continue;
                }
                LogMessage[] logMessages = _logMessages.ToArray();
                _logMessages.Clear();
                try
                {
                    var request = new HTTPRequest(
                        new Uri(Request.BASE_URL, "request/reporting.rq.php"),
                        HTTPMethods.Post
                    );
                    request.AddField("platform", App.instance.deviceIdentifier.GetPlatformName());
                    request.AddField("version", App.APP_VERSION);
                    request.AddField("token", App.instance.deviceIdentifier.GetToken());
                    using (var stringWriter = new StringWriter())
                    {
                        using (var jsonWriter = new JsonTextWriter(stringWriter))
                        {
                            jsonWriter.WriteStartArray();
                            foreach (LogMessage logMessage in logMessages)
                            {
                                logMessage.AddTo(jsonWriter);
                            }
                            jsonWriter.WriteEndArray();
                            // The whole array is sent as a single form field named logs, alongside
                            // the platform, version and token fields.
                            request.AddField("logs", stringWriter.ToString());
                        }
                    }
                    // No response callback is attached, so only exceptions thrown while building
                    // or starting the request reach the catch below.
                    request.Send();
                }
                catch (Exception e)
                {
                    // The [PLM] prefix lets ApplicationOnLogMessageReceived skip this message at
                    // info level, so reporting failures do not feed back into the queue.
                    UnityEngine.Debug.Log("[PLM] failed w/ " + e.Message);
                }
            }
        }
    }
}
