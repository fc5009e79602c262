/*
 * Checks GoogleTranslatorLib.TransAuto both ways against StandInServer's word table.
 */
using GoogleTranslator;
using Xunit;

namespace DailySentence.Tests
{
    [Collection("StandIn")]
    public class GoogleTranslatorTests
    {
        [Fact]
        public void EnglishComesBackInChineseAndChineseInEnglish()
        {
            var google = new GoogleTranslatorLib();

            Assert.Equal("你好 世界", google.TransAuto("hello world"));
            // This holds a Chinese character, so it comes back in English; good is not in the
            // table and is kept.
            Assert.Equal("good morning", google.TransAuto("good 早上"));
        }
    }
}
