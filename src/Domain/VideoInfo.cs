/*
 * One video read from the API's JSON, its properties matched to JSON keys without regard to case.
 */
using System;

namespace Dratevia.Beauty.Domain
{
    public class VideoInfo
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public UserInfo User { get; set; }
        public string Play { get; set; }
        public int Plays { get; set; }
        public DateTime Date { get; set; }
    }
}
