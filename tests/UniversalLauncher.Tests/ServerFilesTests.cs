/*
 * Checks that the JSON files in the server folder next to the test binaries deserialize into
 * FileItemSettings and FileItem with every checked value filled in.
 */
using System.IO;
using Newtonsoft.Json;
using Universal_Launcher;
using Xunit;

namespace UniversalLauncher.Tests
{
    // The shipped server files, read the way LoadSetting and LoadTextNews read them
    public class ServerFilesTests
    {
        /// <summary>
        /// Paths resolve under the test output directory, so both files must be copied there; a
        /// missing file throws and fails the test.
        /// </summary>
        private static string Server(string name) => File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "server", name));

        [Fact]
        public void SettingsJsonFillsEveryValueThatLoadSettingUses()
        {
            // Ties the local file being checked to the name in the download address, so renaming
            // either one breaks this test.
            Assert.EndsWith("/settings.json", SettingsLauncher.Settings.url_settings_json);
            var settings = JsonConvert.DeserializeObject<SettingsLauncher.FileItemSettings>(Server("settings.json"));

            Assert.Equal("127.0.0.1", settings.Ip);
            Assert.Equal(7777, settings.Port);
            // A key absent from the JSON leaves its link null, which IsNullOrEmpty catches.
            Assert.All(new[] { settings.LinkINST, settings.LinkTg, settings.LinkDs, settings.LinkYt, settings.LinkForum, settings.LinkSite },
                link => Assert.False(string.IsNullOrEmpty(link)));
            Assert.False(settings.Eventsx2);
            // VersionTopical: a current launcher does not start the updater
            Assert.Equal(SettingsLauncher.Launcher.app_version, settings.PathVersion);
        }

        [Fact]
        public void NewsJsonFillsEveryValueThatLoadTextNewsUses()
        {
            Assert.EndsWith("/news.json", SettingsLauncher.NewsLauncher.url_link_text_news);
            var news = JsonConvert.DeserializeObject<FileItem>(Server("news.json"));

            Assert.All(new[] { news.text1, news.text2, news.text3, news.linknews1, news.linknews2, news.linknews3 },
                value => Assert.False(string.IsNullOrEmpty(value)));
        }
    }
}
