namespace Universal_Launcher
{
    /// <summary>
    /// Тексти новин та їх посилання з news.json
    /// </summary>
    public class FileItem
    {
        public string text1 { get; set; }
        public string text2 { get; set; }
        public string text3 { get; set; }
        public string linknews1 { get; set; }
        public string linknews2 { get; set; }
        public string linknews3 { get; set; }
    }
}
