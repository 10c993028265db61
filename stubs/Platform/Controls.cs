// Stand-in for the Windows Runtime's XAML controls, brushes, navigation and incremental loading
// (Windows.UI.Xaml.Controls, .Media, .Navigation, .Data): state and events only, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace Windows.UI.Xaml.Media
{
    public enum MediaElementState { Closed, Opening, Buffering, Playing, Paused, Stopped }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace Windows.UI.Xaml.Navigation
{
    /// <summary>
    /// Only New and Back here, while the Windows Runtime enum also has Forward and Refresh.
    /// </summary>
    public enum NavigationMode { New, Back }

    public enum NavigationCacheMode { Disabled, Required, Enabled }

    public class NavigationEventArgs : EventArgs
    {
        public object Content { get; internal set; }
        public NavigationMode NavigationMode { get; internal set; }
        public object Parameter { get; internal set; }
        public Type SourcePageType { get; internal set; }
    }

    /// <summary>
    /// The Windows Runtime's Cancel property is absent, so no page can stop a navigation here.
    /// </summary>
    public class NavigatingCancelEventArgs : EventArgs
    {
        public NavigationMode NavigationMode { get; internal set; }
        public Type SourcePageType { get; internal set; }
    }
}

namespace Windows.UI.Xaml.Data
{
    public struct LoadMoreItemsResult
    {
        public uint Count;
    }

    public interface ISupportIncrementalLoading
    {
        bool HasMoreItems { get; }
        Task<LoadMoreItemsResult> LoadMoreItemsAsync(uint count);
    }
}

namespace Windows.UI.Xaml.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> RemovedItems { get; }
        public IList<object> AddedItems { get; }
    }

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public object ClickedItem { get; internal set; }
    }

    public class Control : FrameworkElement
    {
        private bool _templateApplied;
        public object DefaultStyleKey { get; set; }
        public Brush Foreground { get; set; }

        /// <summary>
        /// Runs OnApplyTemplate the first time only, as a control's template is applied once.
        /// </summary>
        public bool ApplyTemplate()
        {
            if (_templateApplied) return false;
            _templateApplied = true;
            OnApplyTemplate();
            return true;
        }

        protected virtual void OnApplyTemplate()
        {
        }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }

        internal override IEnumerable<object> LogicalChildren => new[] { Content };
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        /// <summary>
        /// The user's click on the button.
        /// </summary>
        public void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Panel : FrameworkElement
    {
        public IList<UIElement> Children { get; } = new List<UIElement>();
        public Brush Background { get; set; }

        internal override IEnumerable<object> LogicalChildren => Children;
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ProgressRing : Control
    {
        public bool IsActive { get; set; }
    }

    public class MediaElement : FrameworkElement
    {
        public MediaElementState CurrentState { get; set; }
    }

    public sealed class WebViewNavigationCompletedEventArgs
    {
    }

    public sealed class WebViewNavigationFailedEventArgs
    {
    }

    /// <summary>
    /// Navigate sets Source and reports completion; nothing is fetched.
    /// </summary>
    public class WebView : FrameworkElement
    {
        public Uri Source { get; set; }
        public event TypedEventHandler<WebView, WebViewNavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<WebViewNavigationFailedEventArgs> NavigationFailed;

        public void Navigate(Uri source)
        {
            Source = source;
            // Completion fires before Navigate returns, whereas in the Windows Runtime it comes
            // later, once the page has loaded.
            NavigationCompleted?.Invoke(this, new WebViewNavigationCompletedEventArgs());
        }

        /// <summary>
        /// The page at Source could not be reached.
        /// </summary>
        public void RaiseNavigationFailed()
        {
            NavigationFailed?.Invoke(this, new WebViewNavigationFailedEventArgs());
        }
    }

    public enum ContentDialogResult { None, Primary, Secondary }

    /// <summary>
    /// Empty here, with no Cancel or GetDeferral, so a click handler cannot keep the dialog open as
    /// it can in the Windows Runtime.
    /// </summary>
    public sealed class ContentDialogButtonClickEventArgs
    {
    }

    /// <summary>
    /// ShowAsync opens the dialog until the user answers it with Answer.
    /// </summary>
    public class ContentDialog : ContentControl
    {
        private TaskCompletionSource<ContentDialogResult> _result;
        public static ContentDialog Current { get; private set; }
        public object Title { get; set; }
        public string PrimaryButtonText { get; set; }
        public string SecondaryButtonText { get; set; }
        public event TypedEventHandler<ContentDialog, ContentDialogButtonClickEventArgs> PrimaryButtonClick;
        public event TypedEventHandler<ContentDialog, ContentDialogButtonClickEventArgs> SecondaryButtonClick;

        public Task<ContentDialogResult> ShowAsync()
        {
            Current = this;
            _result = new TaskCompletionSource<ContentDialogResult>();
            return _result.Task;
        }

        public void Answer(ContentDialogResult result)
        {
            Current = null;
            var click = result == ContentDialogResult.Primary ? PrimaryButtonClick : SecondaryButtonClick;
            click?.Invoke(this, new ContentDialogButtonClickEventArgs());
            _result.SetResult(result);
        }
    }

    public class ItemCollection : ObservableCollection<object>
    {
    }

    /// <summary>
    /// Makes a container for each added item: the item itself where it is its own container.
    /// </summary>
    public class ItemsControl : Control
    {
        private readonly List<DependencyObject> _containers = new List<DependencyObject>();

        public ItemsControl()
        {
            Items.CollectionChanged += (sender, e) =>
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    var item = e.NewItems[i];
                    var container = IsItemItsOwnContainerOverride(item) ? (DependencyObject)item : GetContainerForItemOverride();
                    container.ItemsOwner = this;
                    _containers.Insert(e.NewStartingIndex + i, container);
                    PrepareContainerForItemOverride(container, item);
                }
            };
        }

        public ItemCollection Items { get; } = new ItemCollection();
        public Style ItemContainerStyle { get; set; }

        internal override IEnumerable<object> LogicalChildren => _containers;

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ContentControl;
        }

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            return new ContentControl();
        }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var container = element as ContentControl;
            if (container != null && container != item) container.Content = item;
        }

        public int IndexFromContainer(DependencyObject container)
        {
            return _containers.IndexOf(container);
        }

        public DependencyObject ContainerFromItem(object item)
        {
            var index = Items.IndexOf(item);
            return index < 0 ? null : _containers[index];
        }

        public static ItemsControl ItemsControlFromItemContainer(DependencyObject container)
        {
            return container.ItemsOwner;
        }
    }

    public class Page : ContentControl
    {
        public Frame Frame { get; internal set; }
        public NavigationCacheMode NavigationCacheMode { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows one page at a time and keeps the pages it left on a back stack. A page left behind is
    /// kept for reuse while its NavigationCacheMode is Required, or Enabled with a CacheSize above 0.
    /// </summary>
    public class Frame : ContentControl
    {
        private readonly Dictionary<Type, Page> _cache = new Dictionary<Type, Page>();
        private readonly Stack<NavigationEventArgs> _backStack = new Stack<NavigationEventArgs>();
        private NavigationEventArgs _current;
        private int _cacheSize = 10;

        public event EventHandler<NavigationEventArgs> Navigated;

        public int CacheSize
        {
            get { return _cacheSize; }
            set
            {
                _cacheSize = value;
                foreach (var type in _cache.Keys.ToList())
                {
                    if (!Keeps(_cache[type])) _cache.Remove(type);
                }
            }
        }

        public bool CanGoBack => _backStack.Count > 0;

        public bool Navigate(Type sourcePageType, object parameter = null)
        {
            if (_current != null) _backStack.Push(_current);
            Show(sourcePageType, parameter, NavigationMode.New);
            // Always true here, whereas the Windows Runtime's Navigate can return false when a
            // navigation does not go ahead.
            return true;
        }

        /// <summary>
        /// The phone's back key.
        /// </summary>
        public void GoBack()
        {
            var entry = _backStack.Pop();
            Show(entry.SourcePageType, entry.Parameter, NavigationMode.Back);
        }

        private bool Keeps(Page page)
        {
            return page.NavigationCacheMode == NavigationCacheMode.Required
                || page.NavigationCacheMode == NavigationCacheMode.Enabled && _cacheSize > 0;
        }

        private void Show(Type sourcePageType, object parameter, NavigationMode mode)
        {
            var args = new NavigationEventArgs { NavigationMode = mode, Parameter = parameter, SourcePageType = sourcePageType };
            var old = Content as Page;
            if (old != null)
            {
                old.OnNavigatingFrom(new NavigatingCancelEventArgs { NavigationMode = mode, SourcePageType = sourcePageType });
                // Enabled pages stay cached whatever their number while CacheSize is above 0,
                // whereas the Windows Runtime drops the oldest once more than CacheSize are kept.
                if (Keeps(old)) _cache[old.GetType()] = old;
                else _cache.Remove(old.GetType());
                old.OnNavigatedFrom(args);
            }
            Page page;
            if (!_cache.TryGetValue(sourcePageType, out page)) page = (Page)Activator.CreateInstance(sourcePageType);
            args.Content = page;
            _current = args;
            Content = page;
            page.Frame = this;
            page.Parent = this;
            page.OnNavigatedTo(args);
            Navigated?.Invoke(this, args);
            foreach (var element in page.Descendants().ToList())
            {
                (element as Control)?.ApplyTemplate();
                // Loaded is raised at once, inside Navigate, whereas in the Windows Runtime it
                // comes after the page enters the live tree.
                element.RaiseLoaded();
            }
        }
    }
}
