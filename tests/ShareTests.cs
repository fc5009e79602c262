/*
 * Checks Share's INI settings, which are read with defaults and written per section and key, and
 * its autostart switch.
 */
using System;
using System.IO;
using DailySentenceLib;
using Xunit;

namespace DailySentence.Tests
{
    public class ShareTests
    {
        [Fact]
        public void SettingsFileKeepsWhatIsWrittenUnderItsSectionAndKey()
        {
            // The INI file in the base directory is deleted first, so the test starts with no
            // saved settings and the read gets its default.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DailySentence.ini"));
            Assert.Equal("T", Share.WIniFiles.ReadString("DailySentenceCfg", "Key", "T"));

            Share.WIniFiles.WriteBool("DailySentenceCfg", "IsHotkey", true);
            Share.WIniFiles.WriteString("DailySentenceCfg", "Key", "T");
            // Key is written in OtherCfg between two writes in DailySentenceCfg, which checks that
            // sections stay apart and that the later write replaces the earlier one.
            Share.WIniFiles.WriteString("OtherCfg", "Key", "Q");
            Share.WIniFiles.WriteString("DailySentenceCfg", "Key", "K");

            Assert.True(Share.WIniFiles.ReadBool("DailySentenceCfg", "IsHotkey", false));
            Assert.Equal("K", Share.WIniFiles.ReadString("DailySentenceCfg", "Key", "T"));
            Assert.Equal("Q", Share.WIniFiles.ReadString("OtherCfg", "Key", "T"));
            // ControlKey was never written, so its default comes back; these are the same defaults
            // RegisterHotkey uses.
            Assert.Equal("Alt", Share.WIniFiles.ReadString("DailySentenceCfg", "ControlKey", "Alt"));
            Assert.True(Share.WIniFiles.ReadBool("OtherCfg", "IsHotkey", true));
        }

        [Fact]
        public void AutostartShowsWhileItIsOn()
        {
            Share.RunWhenStart(true, "DailySentenceTest", "/opt/DailySentence.exe");
            try
            {
                Assert.True(Share.IsAutoStartup("DailySentenceTest"));
            }
            finally
            {
                // Autostart is turned off in finally, so a failed assertion leaves no entry
                // behind.
                Share.RunWhenStart(false, "DailySentenceTest", "/opt/DailySentence.exe");
            }
            Assert.False(Share.IsAutoStartup("DailySentenceTest"));
        }
    }
}
