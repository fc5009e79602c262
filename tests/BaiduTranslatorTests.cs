/*
 * Runs BaiduTranslator.TranslateAuto through StandInServer in both directions.
 */
using System;
using BaiduTranslateAPI;
using Xunit;

namespace DailySentence.Tests
{
    [Collection("StandIn")]
    public class BaiduTranslatorTests
    {
        [Fact]
        public void EnglishComesBackInChineseAndChineseInEnglish()
        {
            // No Chinese here, so to is zh; each input line comes back as its own dst, and they
            // are joined with Environment.NewLine.
            Assert.Equal("你好 世界" + Environment.NewLine + "书", BaiduTranslator.TranslateAuto("hello world\nbook"));
            Assert.Equal("hello world", BaiduTranslator.TranslateAuto("你好世界"));
        }
    }
}
