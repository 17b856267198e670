/*
 * Gathers the launcher's fixed server addresses and version as static strings in nested static
 * classes, plus FileItemSettings, the shape that the tests deserialize settings.json into with
 * Newtonsoft.Json.
 */
namespace Universal_Launcher
{
    /// <summary>
    /// Адреси файлів лаунчера на сервері та його версія
    /// </summary>
    public static class SettingsLauncher
    {
        public static class Settings
        {
            public static string url = "https://updates.example/launcher/game.zip";
            public static string url_check = "https://updates.example/launcher/check.txt";
            public static string url_garphis_hd = "https://updates.example/launcher/hd.zip";
            public static string url_garphis_winter = "https://updates.example/launcher/winter.zip";
            public static string url_garphis_NewSounds = "https://updates.example/launcher/NewSounds.zip";
            public static string url_garphis_TimeCycle = "https://updates.example/launcher/TimeCycle.zip";
            /// <summary>
            /// The file at this address maps onto FileItemSettings, and the tests require the
            /// address to end in /settings.json.
            /// </summary>
            public static string url_settings_json = "https://updates.example/launcher/settings.json";
        }

        public static class NewsLauncher
        {
            public static string url_link_img_news1 = "https://updates.example/launcher/news1.png";
            public static string url_link_img_news2 = "https://updates.example/launcher/news2.png";
            public static string url_link_img_news3 = "https://updates.example/launcher/news3.png";
            /// <summary>
            /// The JSON at this address maps onto FileItem, and the tests require the address to
            /// end in /news.json.
            /// </summary>
            public static string url_link_text_news = "https://updates.example/launcher/news.json";
        }

        public static class Launcher
        {
            /// <summary>
            /// The tests expect PathVersion in the server's settings.json to equal this string, so
            /// changing it means changing that file too.
            /// </summary>
            public static string app_version = "1.0.0";
        }

        /// <summary>
        /// Налаштування сервера з settings.json
        /// </summary>
        public class FileItemSettings
        {
            public string Ip { get; set; }
            /// <summary>
            /// Must be a JSON number; if the key is absent it stays 0, and the shipped file is
            /// expected to give 7777.
            /// </summary>
            public int Port { get; set; }
            public string LinkINST { get; set; }
            public string LinkTg { get; set; }
            public string LinkDs { get; set; }
            public string LinkYt { get; set; }
            public string LinkForum { get; set; }
            public string LinkSite { get; set; }
            public bool Eventsx2 { get; set; }
            public string PathVersion { get; set; }
        }
    }
}
