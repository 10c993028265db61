/*
 * Code-behind for the settings page. One button shows a progress panel with an active ring for two
 * seconds and then hides both again. Another opens a Windows Store URI that carries the current
 * app's id. Arriving at the page does nothing extra.
 */
using System;
using System.Threading.Tasks;
using Dratevia.Beauty.Domain;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.Store;
using Windows.Foundation;
using Windows.Storage;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.ViewManagement;

namespace Dratevia.Beauty.Views
{
    public sealed partial class SettingView
    {
        public SettingView()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private async void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            ProgressStackPanel.Visibility = Windows.UI.Xaml.Visibility.Visible;
            ProgressRing.IsActive = true;
            // The await gives control back to the UI during the delay, so the page keeps
            // responding while the ring spins.
            await Task.Delay(2000);
            ProgressRing.IsActive = false;
            ProgressStackPanel.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        }

        private async void ButtonBase_OnClick1(object sender, RoutedEventArgs e)
        {
            // The ms-windows-store scheme makes the system pass the URI, with the AppId filled
            // into the appid query, to the Store app.
            var uri = new Uri(string.Format("ms-windows-store:{0}?appid={1}", "reviewapp", Windows.ApplicationModel.Store.CurrentApp.AppId));
            await Windows.System.Launcher.LaunchUriAsync(uri);
        }
    }
}
