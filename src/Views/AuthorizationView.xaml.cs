/*
 * Hosts a web view that opens the Weibo authorization page when this page is navigated to. It
 * hides the loading panel once that page finishes or fails to load.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using Dratevia.Beauty.Social;

namespace Dratevia.Beauty.Views
{
    public sealed partial class AuthorizationView
    {
        private SocialClientBase _clientBase;
        public AuthorizationView()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // A new client is built on every navigation to this page. Its AuthorizeUrl must be
            // absolute, or the Uri constructor throws.
            _clientBase = new WeiboClient("YOUR_APP_KEY", "YOUR_APP_SECRET", "http://auth.example/authorize");
            Browser.Navigate(new Uri(_clientBase.AuthorizeUrl, UriKind.Absolute));
        }

        private void Browser_OnNavigationCompleted(WebView sender, WebViewNavigationCompletedEventArgs args)
        {
           LoadingPanel.Visibility = Visibility.Collapsed;
        }

        private void Browser_OnNavigationFailed(object sender, WebViewNavigationFailedEventArgs e)
        {
            // Also hides the panel on failure, so it does not stay over the failed page.
            LoadingPanel.Visibility = Visibility.Collapsed;
        }
    }
}
