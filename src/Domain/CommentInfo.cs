/*
 * A comment on a video: the user who wrote it and its text.
 */
namespace Dratevia.Beauty.Domain
{
    public class CommentInfo
    {
        public UserInfo User { get; set; }
        public string Content { get; set; }
    }
}
