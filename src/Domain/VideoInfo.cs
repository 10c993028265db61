namespace Dratevia.Beauty.Domain
{
    public class VideoInfo
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public UserInfo User { get; set; }
    }
}
