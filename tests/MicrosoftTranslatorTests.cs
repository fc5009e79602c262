/*
 * Checks MicrosoftTranslator.TranslateAuto both ways through StandInServer.
 */
using MicrosoftTranslatorAPI;
using Xunit;

namespace DailySentence.Tests
{
    [Collection("StandIn")]
    public class MicrosoftTranslatorTests
    {
        [Fact]
        public void EnglishComesBackInChineseAndChineseInEnglish()
        {
            var microsoft = new MicrosoftTranslator();

            // The & has to survive both the query escaping and the XML answer, whose InnerText
            // gives it back unescaped.
            Assert.Equal("书 & 你好", microsoft.TranslateAuto("book & hello"));
            Assert.Equal("hello world", microsoft.TranslateAuto("你好世界"));
        }
    }
}
