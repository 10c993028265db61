namespace Dratevia.Beauty.Domain
{
    public class CommentInfo
    {
    }
}
