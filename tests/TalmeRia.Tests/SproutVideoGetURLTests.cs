/*
 * Checks that the URL is taken from "http" up to the next quote, or to the end of the text when no
 * quote follows, and that text without "http" throws ArgumentException.
 */
using System;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class SproutVideoGetURLTests
    {
        [Fact]
        public void GetURLTakesTheTextFromHttpToTheNextQuote()
        {
            var getter = new SproutVideoGetURL();

            Assert.Equal("https://videos.example/embed/1", getter.GetURL("<iframe src='https://videos.example/embed/1' width='6'>"));
            Assert.Equal("https://videos.example/embed/1", getter.GetURL("see https://videos.example/embed/1"));
            Assert.Throws<ArgumentException>(() => getter.GetURL("<iframe src='x'>"));
        }
    }
}
