/*
 * Holds one archive download job: the constructor copies its four strings unchanged into public
 * fields, storing null or empty arguments as given.
 */
namespace Universal_Launcher
{
    /// <summary>
    /// Архів, що чекає на завантаження та розпакування
    /// </summary>
    public class DownloadInfo
    {
        public string url;
        public string path;
        public string nameArhive;
        public string text;

        public DownloadInfo(string url, string path, string nameArhive, string text)
        {
            this.url = url;
            this.path = path;
            this.nameArhive = nameArhive;
            this.text = text;
        }
    }
}
