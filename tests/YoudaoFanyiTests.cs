/*
 * Checks YoudaoFanyi.Fanyi against StandInServer: a table word fills all four fields, other text
 * leaves three of them empty, and special query characters arrive intact.
 */
using System;
using YoudaoFanyiApi;
using Xunit;

namespace DailySentence.Tests
{
    [Collection("StandIn")]
    public class YoudaoFanyiTests
    {
        [Fact]
        public void WordInTheTableFillsAllFourSections()
        {
            var youdao = new YoudaoFanyi();

            var result = youdao.Fanyi("world");

            Assert.Equal("世界", youdao.翻译);
            Assert.Equal("wɜːld", youdao.音标);
            Assert.Equal("n. 世界" + Environment.NewLine + "n. 领域", youdao.基本释义);
            // The web meaning is expected as the key, a colon, then the web entries joined by
            // spaces.
            Assert.Equal("world:世界 天下", youdao.网络释义);
            Assert.Equal(youdao.网络释义, result["网络释义"]);
        }

        [Fact]
        public void TextOutsideTheTableIsTranslatedWithoutPhoneticOrMeanings()
        {
            var youdao = new YoudaoFanyi();

            youdao.Fanyi("hello cat");

            Assert.Equal("你好 cat", youdao.翻译);
            // The trimmed text is not one table word, so the answer has no basic or web element.
            Assert.Equal("", youdao.音标);
            Assert.Equal("", youdao.基本释义);
            Assert.Equal("", youdao.网络释义);
        }

        [Fact]
        public void AmpersandPlusAndHashReachTheServiceInTheQuery()
        {
            var youdao = new YoudaoFanyi();

            youdao.Fanyi("hello & world + book #1");

            // Sent unescaped, & and # would cut the query short and + would turn into a space, so
            // the words after them would not come back translated.
            Assert.Equal("你好 & 世界 + 书 #1", youdao.翻译);
        }
    }
}
