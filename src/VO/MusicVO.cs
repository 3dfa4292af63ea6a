namespace AphroditePiano.VO
{
    /// <summary>
    /// One song of Music/Music.xml: its title, its level and its keys (PassKey).
    /// </summary>
    public class MusicVO
    {
        public string Title { get; set; }
        public string PassKey { get; set; }
        public int Level { get; set; }
    }
}
