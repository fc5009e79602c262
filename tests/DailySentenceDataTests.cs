/*
 * Fetches today's page from StandInServer and checks each DailySentenceData field against the row
 * SentenceOf picks for today.
 */
using System;
using DailySentence.Stubs;
using DailySentenceLib;
using Xunit;

namespace DailySentence.Tests
{
    [Collection("StandIn")]
    public class DailySentenceDataTests
    {
        [Fact]
        public void TodaysSentenceComesApartIntoItsFields()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            string[] served = StandInServer.SentenceOf(DateTime.Now);

            var data = new DailySentenceData();

            Assert.Equal(today, data.Date);
            // Only the two sentence fields are trimmed, so they may carry surrounding whitespace.
            Assert.Equal(served[0], data.EnDailySentence.Trim());
            Assert.Equal(served[1], data.CnDailySentence.Trim());
            Assert.Equal(served[2], data.Description);
            // The served page holds no audio link, so Voice is expected to come from the date
            // alone.
            Assert.Equal($"http://news.iciba.com/admin/tts/{today}.mp3", data.Voice);
        }
    }
}
