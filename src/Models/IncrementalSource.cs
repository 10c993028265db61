using System;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Windows.UI.Xaml.Data;

namespace Dratevia.Beauty.Models
{
    /// <summary>
    /// A list that the phone's list view pages through: each LoadMoreItemsAsync adds the next page
    /// from the loader while HasMoreItems holds. A null page adds nothing and changes nothing.
    /// </summary>
    public class IncrementalSource<T> : BindableCollection<T>, ISupportIncrementalLoading
    {
        private readonly Func<Task<PagedSource<T>>> _loadPage;

        public IncrementalSource(Func<Task<PagedSource<T>>> loadPage)
        {
            _loadPage = loadPage;
            HasMoreItems = true;
        }

        public bool HasMoreItems { get; private set; }

        public async Task<LoadMoreItemsResult> LoadMoreItemsAsync(uint count)
        {
            var page = await _loadPage();
            if (page == null) return new LoadMoreItemsResult();
            var items = page.Items.ToList();
            AddRange(items);
            HasMoreItems = page.HasMore;
            return new LoadMoreItemsResult { Count = (uint)items.Count };
        }
    }
}
