using System.Collections.Generic;

namespace Dratevia.Beauty.Models
{
    /// <summary>
    /// One page of items, and whether another page follows.
    /// </summary>
    public class PagedSource<T>
    {
        public IEnumerable<T> Items { get; set; }
        public bool HasMore { get; set; }
        public int PageIndex { get; set; }
        public int TotalCount { get; set; }
    }
}
