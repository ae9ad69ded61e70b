/*
 * Static helpers shared across UI and data code: appending to arrays, building button color
 * blocks, formatting durations and dates, converting Unix milliseconds, checking emails,
 * abbreviating numbers, decoding GZip to UTF-8 text, and choosing render texture formats. Only
 * supportedFormat is mutable state; it caches the first render texture format the device supports,
 * chosen on first use. GetNaturalTime and ShortNum read localized strings from Models.i18n, so it
 * must be set before they are called.
 */
using System;
using System.IO;
using System.Linq;
using drataVio.models;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using drataVio.core;

namespace drataVio.core
{
    public static class Utilities
    {
        private static readonly DateTime EPOCH =
            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static readonly string VALID_EMAIL_REGEX =
            @"^(([^<>()\[\]\\.,;:\s@\""]+(\.[^<>()\[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";

        private static readonly RenderTextureFormat[] FallbackFormats = new[]
        {
            RenderTextureFormat.ARGBHalf, RenderTextureFormat.ARGBFloat, RenderTextureFormat.ARGB32
        };

        private static RenderTextureFormat supportedFormat = RenderTextureFormat.Default;

        /// <summary>
        /// Grows t and appends toAdd at the end. For example, t of length 3 plus two items gives
        /// length 5, with the new items at indexes 3 and 4. Because t is passed by ref, the
        /// caller's variable ends up pointing at the new array.
        /// </summary>
        public static void AddAll<T>(ref T[] t, params T[] toAdd)
        {
            Array.Resize(ref t, t.Length + toAdd.Length);
            // After the resize, t.Length - toAdd.Length equals the old length, which is the offset
            // where the appended items start.
            Array.Copy(toAdd, 0, t, t.Length - toAdd.Length, toAdd.Length);
        }

        public static ColorBlock SimpleColorBlock(Color normal, Color? highlighted = null, Color? pressed = null,
            Color? disabled = null)
        {
            // Any state color left unset falls back to normal, so that state shows no visual
            // change.
            return new ColorBlock
            {
                normalColor = normal,
                highlightedColor = highlighted.HasValue ? highlighted.Value : normal,
                pressedColor = pressed.HasValue ? pressed.Value : normal,
                disabledColor = disabled.HasValue ? disabled.Value : normal,
                colorMultiplier = 1.0f,
                fadeDuration = 0.15f
            };
        }

        /// <summary>
        /// Shows the two largest units: 1d 5h 30m gives "01d 05h", and 2h 3m 10s gives "02h 03m".
        /// Spans of 100 days or more show days only, such as "150d", and zero or negative spans
        /// give "00m 00s".
        /// </summary>
        public static string FormatTime(TimeSpan ts)
        {
            if (ts.TotalSeconds <= 0)
            {
                return "00m 00s";
            }

            if (ts.Days >= 100)
            {
                return string.Format("{0}d", ts.Days);
            }

            if (ts.Days >= 1)
            {
                return string.Format("{0:00}d {1:00}h", ts.Days, ts.Hours);
            }

            if (ts.Hours >= 1)
            {
                return string.Format("{0:00}h {1:00}m", ts.Hours, ts.Minutes);
            }

            return string.Format("{0:00}m {1:00}s", ts.Minutes, ts.Seconds);
        }

        public static string FormatTime(double seconds)
        {
            // The guard runs before TimeSpan.FromSeconds; otherwise the output is the same as the
            // TimeSpan overload.
            if (seconds <= 0)
            {
                return "00m 00s";
            }

            return FormatTime(TimeSpan.FromSeconds(seconds));
        }

        public static DateTime FromUnixMillis(long msSinceEpoch)
        {
            return EPOCH.AddMilliseconds(msSinceEpoch);
        }

        public static long ToUnixMillis(DateTime dt)
        {
            // DateTime subtraction ignores Kind, so dt must already be UTC for a correct result;
            // the cast truncates fractional milliseconds.
            return (long)(dt - EPOCH).TotalMilliseconds;
        }

        public static string FormatShortDayTime(DateTime dt)
        {
            if (dt.Kind != DateTimeKind.Local)
            {
                Debug.LogWarning("dt = " + dt + " is not local, but used for output");
                dt = dt.ToLocalTime();
            }

            // Today shows only the short time ("t"). Any other day, past or future, shows the
            // short date ("d").
            int totalDays = (DateTime.Today.Date - dt.Date).Days;

            if (totalDays == 0)
            {
                return dt.ToString("t");
            }

            return dt.ToString("d");
        }

        public static string GetNaturalTime(DateTime dt, bool twoLined = false)
        {
            if (dt.Kind != DateTimeKind.Local)
            {
                Debug.LogWarning("dt = " + dt + " is not local, but used for output");
                dt = dt.ToLocalTime();
            }

            // Zero days back is prefixed "today" and one day back "yesterday"; anything else,
            // including future dates, uses the short date. twoLined puts a newline before the
            // time.
            int totalDays = (DateTime.Today.Date - dt.Date).Days;

            if (totalDays == 0)
            {
                return Models.i18n.Get("today") + (twoLined ? "\n" : " ") + dt.ToString("t");
            }
            else if (totalDays == 1)
            {
                return Models.i18n.Get("yesterday") + (twoLined ? "\n" : " ") + dt.ToString("t");
            }
            else
            {
                return dt.ToString("d") + (twoLined ? "\n" : " ") + dt.ToString("t");
            }
        }

        public static bool ShouldValidateEmail(string email)
        {
            return email.Length > 5 && email.Contains("@");
        }

        public static bool IsValidEmail(string email)
        {
            if (!email.CheckLength(5, 63))
            {
                return false;
            }

            return System.Text.RegularExpressions.Regex.IsMatch(email,
                VALID_EMAIL_REGEX, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Values under 1000 print as whole numbers. Larger values are scaled to thousands,
        /// millions or billions and truncated to about three significant digits: 1234 gives 1.23,
        /// 45678 gives 45.6, and 999999 gives 999, each followed by the thousand suffix. Math.Floor
        /// moves negatives away from zero, so -1234 gives -1.24. signed adds "+" to positive values
        /// only.
        /// </summary>
        public static string ShortNum(double num, bool signed = false)
        {
            string result;

            double absNum = Math.Abs(num);

            if (absNum < 1000)
            {
                // N0 rounds to a whole number and inserts the current culture's group separator.
                result = num.ToString("N0");
                return signed && num > 0 ? "+" + result : result;
            }

            string postfix;
            double shortNum = num;

            if (absNum < 1.0e+06)
            {
                shortNum *= 0.001;
                postfix = Models.i18n.Get("shortNum_thousand");
            }
            else if (absNum < 1.0e+09)
            {
                shortNum *= 0.000001;
                postfix = Models.i18n.Get("shortNum_million");
            }
            else
            {
                shortNum *= 0.000000001;
                postfix = Models.i18n.Get("shortNum_billion");
            }

            double absShortNum = Math.Abs(shortNum);

            if (absShortNum < 10)
            {
                result = (Math.Floor(shortNum * 100) * 0.01).ToString("F2") + postfix;
            }
            else if (absShortNum < 100)
            {
                result = (Math.Floor(shortNum * 10) * 0.1).ToString("F1") + postfix;
            }
            else
            {
                result = Math.Floor(shortNum).ToString("F0") + postfix;
            }

            return signed && num > 0 ? "+" + result : result;
        }

        public static void CopyTo(Stream src, Stream dest)
        {
            // Copies in 16 KB chunks until Read returns 0 at end of stream; it neither rewinds nor
            // closes either stream.
            byte[] bytes = new byte[16384];

            int cnt;

            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        public static string Unzip(byte[] bytes)
        {
            // Input must be GZip data whose payload is UTF-8 text. The output buffer starts at no
            // less than 16 KB to limit regrowth.
            using (var msi = new MemoryStream(bytes))
            using (var gs = new GZipStream(msi, CompressionMode.Decompress))
            using (var mso = new MemoryStream(Math.Max(bytes.Length, 16384)))
            {
                CopyTo(gs, mso);
                return System.Text.Encoding.UTF8.GetString(mso.ToArray());
            }
        }

        public static void SetSupportedRenderTextureFormat(RenderTexture rt)
        {
            // RenderTextureFormat.Default marks "not chosen yet". The first call scans
            // FallbackFormats in order and keeps the first supported one; First throws if the
            // device supports none.
            if (supportedFormat == RenderTextureFormat.Default)
            {
                supportedFormat = FallbackFormats.First(SystemInfo.SupportsRenderTextureFormat);
            }

            if (rt.format == supportedFormat)
            {
                return;
            }

            Debug.LogWarning("updating format from " + rt.format + " to " + supportedFormat);
            rt.format = supportedFormat;
        }

        public static RenderTexture CreateRenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            var rt = new RenderTexture(width, height, depth, format);

            // Depth textures keep their format. Every other texture is switched to the cached
            // supported format, even when a different color format was requested.
            if (format != RenderTextureFormat.Depth)
            {
                SetSupportedRenderTextureFormat(rt);
            }

            // Returns null when Create fails, so callers must check the result.
            return rt.Create() ? rt : null;
        }
    }
}
