/*
 * Pins the formatting and checking helpers of Utilities and the sequence helpers of Extensions
 * with table-driven cases.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using drataVio.core;
using Xunit;

namespace tests
{
    public class UtilitiesTests
    {
        [Theory]
        [InlineData(0, "00m 00s")]
        [InlineData(59, "00m 59s")]
        [InlineData(3661, "01h 01m")]
        [InlineData(90061, "01d 01h")]
        [InlineData(150 * 86400 + 7200, "150d")]
        public void TimeShowsItsTwoLargestUnits(double seconds, string shown)
        {
            // Below an hour, minutes and seconds are shown (59 gives 00m 59s). 3661 is 1h 1m 1s
            // and shows 01h 01m. 90061 is 1d 1h 1m 1s and shows 01d 01h. A three-digit day count
            // shows the days alone and drops the two hours.
            Assert.Equal(shown, Utilities.FormatTime(seconds));
        }

        [Theory]
        [InlineData(999, false, "999")]
        [InlineData(0, true, "0")]
        [InlineData(5, true, "+5")]
        [InlineData(1230, false, "1.23k")]
        [InlineData(45678, true, "+45.6k")]
        [InlineData(999999, false, "999k")]
        [InlineData(-1500, true, "-1.50k")]
        [InlineData(1234567, false, "1.23M")]
        [InlineData(2.5e9, false, "2.50B")]
        public void NumbersAreShortenedToThreeDigits(double num, bool signed, string shown)
        {
            TestGame.Start();
            // The culture is forced to en-US so the decimal separator is a dot in every expected
            // string.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            // Three digits are kept by cutting, not rounding: 45678 gives 45.6k and 999999 gives
            // 999k. Signed zero gets no plus sign, while -1500 keeps its minus and shows 1.50k.
            Assert.Equal(shown, Utilities.ShortNum(num, signed));
        }

        [Theory]
        [InlineData("a@b.de", true)]
        [InlineData("\"odd name\"@mail.de", true)]
        [InlineData("a@b.c", false)]
        [InlineData("first..last@mail.de", false)]
        public void EmailAddressesAreChecked(string email, bool valid)
        {
            Assert.Equal(valid, Utilities.IsValidEmail(email));
        }

        [Fact]
        public void TooLongEmailAddressesAndShortInputAreRejected()
        {
            Assert.False(Utilities.IsValidEmail(new string('a', 56) + "@mail.de"));
            // 55 letters plus the eight characters of @mail.de make 63 characters and pass; one
            // more letter makes 64 and fails.
            Assert.True(Utilities.IsValidEmail(new string('a', 55) + "@mail.de"));
            Assert.False(Utilities.ShouldValidateEmail("a@b.d"));
            // Five characters of input are not yet validated, six are.
            Assert.True(Utilities.ShouldValidateEmail("ab@c.d"));
        }

        [Fact]
        public void TakeLastKeepsTheLastItems()
        {
            Assert.Equal(new[] { 3, 4 }, Extensions.TakeLast(new[] { 1, 2, 3, 4 }, 2));
            // A count larger than the sequence returns all of it, and a count of zero throws.
            Assert.Equal(new[] { 1, 2 }, Extensions.TakeLast(new[] { 1, 2 }, 5));
            Assert.Throws<ArgumentException>(() => Extensions.TakeLast(new[] { 1 }, 0));
        }

        [Fact]
        public void MaxByTakesTheFirstGreatest()
        {
            var words = new[] { "ab", "cde", "fgh", "i" };
            Assert.Equal("cde", Extensions.MaxBy(words, w => w.Length));
            // This comparer reports equal keys as greater, so the later of the two three-letter
            // words wins.
            Assert.Equal("fgh", Extensions.MaxBy(words, w => w.Length, Comparer<int>.Create((a, b) => a >= b ? 1 : -1)));
            Assert.Throws<InvalidOperationException>(() => Extensions.MaxBy(new string[0], w => w.Length));
        }

        [Fact]
        public void ShuffleKeepsEveryItem()
        {
            int[] numbers = Enumerable.Range(0, 20).ToArray();
            // The same seed of 7 gives the same order on every call, which makes the assertion on
            // the next line possible.
            int[] once = Extensions.Shuffle(numbers, 7).ToArray();
            Assert.Equal(once, Extensions.Shuffle(numbers, 7));
            Assert.NotEqual(numbers, once);
            Assert.Equal(numbers, once.OrderBy(n => n));

            int[] inPlace = (int[])numbers.Clone();
            inPlace.Shuffle();
            Assert.Equal(numbers, inPlace.OrderBy(n => n));
            Assert.Equal(new[] { 5 }, Extensions.Shuffle(new List<int> { 5 }));
        }
    }
}
