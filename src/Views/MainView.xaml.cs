/*
 * Counts visits to this page in stored settings and, once the count passes five and no review flag
 * is set, shows a dark-themed dialog asking for a store review. Accepting sets the flag for good
 * and opens the store's review page. Declining resets the counter, so the prompt returns on the
 * sixth later visit.
 */
using System;
using System.Net.Http;
using Windows.UI.Xaml.Controls;
using Windows.System;
using Dratevia.Beauty.Beauty.Core;

namespace Dratevia.Beauty.Views
{
    public sealed partial class MainView : Page
    {
        public MainView()
        {
            this.InitializeComponent();
            // Required keeps this page instance cached, so the constructor runs once while
            // OnNavigatedTo runs on every visit.
            NavigationCacheMode = Windows.UI.Xaml.Navigation.NavigationCacheMode.Required;


        }
        protected async override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            SettingHelper.Save("OnLaunchedCount", SettingHelper.Get<int>("OnLaunchedCount", 0) + 1);
            // Counts 1 to 5 return early, and the dialog first appears when the count reaches 6.
            if (SettingHelper.Get<bool>("IsReview", false) || SettingHelper.Get<int>("OnLaunchedCount", 0) <= 5)
            {
                return;
            }
            var dlg = new ContentDialog();
            dlg.Title = "提示";
            dlg.Content = "求好评，您已经使用有一段时间了，如果您觉得我的APP还不错，请给个好品吧；有了好评我们会更加努力的！！！";
            dlg.PrimaryButtonText = "给个好评";
            dlg.SecondaryButtonText = "下次再说";
            dlg.Foreground = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.White);
            dlg.RequestedTheme = Windows.UI.Xaml.ElementTheme.Dark;
            dlg.PrimaryButtonClick += async (ps, pe) =>
            {
                SettingHelper.Save("IsReview", true);
                // The app's store id fills the ms-windows-store review URI.
                var productIdForUri = Windows.ApplicationModel.Store.CurrentApp.AppId;
                Uri reviewUri = new Uri(string.Format("ms-windows-store:reviewapp?appid={0}", productIdForUri));
                await Launcher.LaunchUriAsync(reviewUri);

            };
            dlg.SecondaryButtonClick += (ss,se)=>
            {
                // A reset to 0 means five more silent visits before the next prompt.
                SettingHelper.Save("OnLaunchedCount", 0);
            };
            await dlg.ShowAsync();

        }
        
    }
}
