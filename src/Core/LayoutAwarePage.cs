/*
 * Base page that shows or hides the status bar once loaded, depending on ShowStatusBar, and on
 * backward navigation away clears the hosting frame's page cache and turns off its own caching, so
 * a page left by going back is built anew rather than reused. The frame reference is only captured
 * in the Loaded handler, and ResetPageCache relies on it.
 */
using System;
using Dratevia.Beauty.Domain;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using Windows.UI.ViewManagement;

namespace Dratevia.Beauty.Core
{
    public class LayoutAwarePage : Page
    {
        private Frame _frame;
        public bool ShowStatusBar { get; set; }

        public LayoutAwarePage()
        {
            Loaded += LayoutAwarePage_Loaded;
        }

        /// <summary>
        /// Dropping the cache size to zero discards the frame's cached pages; restoring the old
        /// value lets caching resume for later navigation.
        /// </summary>
        private void ResetPageCache()
        {
            var cacheSize = _frame.CacheSize;
            _frame.CacheSize = 0;
            _frame.CacheSize = cacheSize;
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            if (e.NavigationMode == NavigationMode.Back)
            {
                ResetPageCache();
                NavigationCacheMode = NavigationCacheMode.Disabled;
            }
        }

        private async void LayoutAwarePage_Loaded(object sender, RoutedEventArgs e)
        {
            var statusbar = StatusBar.GetForCurrentView();
            if (ShowStatusBar)
            {
                await statusbar.ShowAsync();
            }
            else
            {
                await statusbar.HideAsync();
            }
            // Taken after the status bar call, so it is set only once loading finishes.
            _frame = (Frame)Parent;
        }
    }
}
