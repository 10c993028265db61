/*
 * A video related to another, carrying only its ID and title.
 */
namespace Dratevia.Beauty.Domain
{
    public class RelatedInfo
    {
        public string ID { get; set; }
        public string Title { get; set; }
    }
}
