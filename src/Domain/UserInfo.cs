/*
 * The user attached to a video or a comment: ID and name.
 */
namespace Dratevia.Beauty.Domain
{
    public class UserInfo
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
