using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Dratevia.Beauty.Beauty.Core;
using Dratevia.Beauty.ViewModels;
using Dratevia.Beauty.Views;
using UmengSDK;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.Store;
using Windows.Storage;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dratevia.Beauty.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Starts the app as the host does, on a phone with no saved settings.
        /// </summary>
        internal static Frame Launch()
        {
            // The stubbed LocalSettings is one static dictionary, so without this, counters and
            // flags saved by an earlier test would carry into the next.
            ApplicationData.Current.LocalSettings.Values.Clear();
            Application.Launch(p => new App());
            return (Frame)Window.Current.Content;
        }

        /// <summary>
        /// Each round opens the settings page and goes back, showing the previous page again; the
        /// rate-prompt tests count these returns.
        /// </summary>
        private static void Visit(Frame frame, int times)
        {
            for (var i = 0; i < times; i++)
            {
                frame.Navigate(typeof(SettingView));
                frame.GoBack();
            }
        }

        [Fact]
        public void HostPromptsOnTheSixthVisitAndExitsWhenInputCloses()
        {
            var start = new ProcessStartInfo("dotnet", "Beauty.dll") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            using (var host = Process.Start(start))
            {
                // Five round trips to settings, then 1 as the answer to the prompt that the sixth
                // showing of the main page brings, the launch being the first.
                host.StandardInput.Write(string.Concat(Enumerable.Repeat("ShowSetting\nback\n", 5)) + "1\n");
                host.StandardInput.Close();
                // Reading all output before WaitForExit keeps the host from blocking on a full
                // output pipe.
                var output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                Assert.StartsWith("page: MainView, view model: MainViewModel", output);
                Assert.Contains("dialog: 提示", output);
                // Choosing 1 is expected to open the Store review address, printed by the stub
                // Launcher with the stub's fixed app id.
                Assert.Contains("launch: ms-windows-store:reviewapp?appid=" + CurrentApp.AppId, output);
            }
        }

        [Fact]
        public async Task LaunchSetsUpTheFrameAndTheSessionFollowsTheLifecycle()
        {
            var frame = Launch();
            Assert.IsType<MainViewModel>(Assert.IsType<MainView>(frame.Content).DataContext);
            Assert.True(UmengAnalytics.IsTracking && UmengAnalytics.UpdateChecked);
            var resources = Application.Current.Resources;
            Assert.Equal(-32, ((Thickness)resources["TitleBorderThemeThickness"]).Top);
            Assert.Equal(480.0, resources["OneColumnGridWidth"]);
            Assert.Equal(222.0, resources["TwoColumnGridWidth"]);
            // Suspend ends the tracked session; Resume, or an activation after a suspend, starts
            // it again.
            await Application.Current.Suspend();
            Assert.False(UmengAnalytics.IsTracking);
            Application.Current.Resume();
            Assert.True(UmengAnalytics.IsTracking);
            await Application.Current.Suspend();
            // A fresh LaunchActivatedEventArgs carries NotRunning, the enum's first value, as the
            // previous state.
            Application.Current.Activate(new LaunchActivatedEventArgs());
            Assert.True(UmengAnalytics.IsTracking);
        }

        [Fact]
        public void RatePromptComesEverySixthVisitUntilTheUserReviews()
        {
            var frame = Launch();
            Visit(frame, 4);
            Assert.Null(ContentDialog.Current);
            Visit(frame, 1);
            ContentDialog.Current.Answer(ContentDialogResult.Secondary);
            // Declining resets the count to zero; the default of -1 makes a missing key fail this
            // check.
            Assert.Equal(0, SettingHelper.Get("OnLaunchedCount", -1));
            // Counting starts again from the reset, so five rounds pass quietly and the sixth
            // prompts.
            Visit(frame, 5);
            Assert.Null(ContentDialog.Current);
            Visit(frame, 1);
            // Noting the count first proves that accepting opens exactly one Store launch.
            var launched = Launcher.Launched.Count;
            ContentDialog.Current.Answer(ContentDialogResult.Primary);
            Assert.True(SettingHelper.Get("IsReview", false));
            Assert.Equal(launched + 1, Launcher.Launched.Count);
            // Once IsReview is set, twelve more rounds, two full periods, bring no prompt.
            Visit(frame, 12);
            Assert.Null(ContentDialog.Current);
        }

        [Fact]
        public async Task SettingsReviewTheAppAndClearTheCache()
        {
            var frame = Launch();
            ((MainViewModel)((Page)frame.Content).DataContext).ShowSetting();
            var view = Assert.IsType<SettingView>(frame.Content);
            Assert.IsType<SettingViewModel>(view.DataContext);
            var buttons = view.Descendants().OfType<Button>().ToList();
            buttons.Single(b => Equals(b.Content, "Rate and review")).RaiseClick();
            Assert.Equal("ms-windows-store:reviewapp?appid=" + CurrentApp.AppId, Launcher.Launched.Last().ToString());
            buttons.Single(b => Equals(b.Content, "Clear cache")).RaiseClick();
            Assert.Equal(Visibility.Visible, view.ProgressStackPanel.Visibility);
            Assert.True(view.ProgressRing.IsActive);
            await Task.Delay(2500);
            Assert.Equal(Visibility.Collapsed, view.ProgressStackPanel.Visibility);
            Assert.False(view.ProgressRing.IsActive);
        }

        [Fact]
        public void SignInShowsTheAuthorizePageAndHidesTheLoadingPanelEitherWay()
        {
            var frame = Launch();
            ((MainViewModel)((Page)frame.Content).DataContext).ShowAuthorization();
            var view = Assert.IsType<AuthorizationView>(frame.Content);
            Assert.Equal("https://api.weibo.com/oauth2/authorize?client_id=YOUR_APP_KEY&redirect_uri=http%3A%2F%2Fauth.example%2Fauthorize&response_type=code", view.Browser.Source.AbsoluteUri);
            Assert.Equal(Visibility.Collapsed, view.LoadingPanel.Visibility);
            // The panel is shown by hand so the failed navigation has something to collapse.
            view.LoadingPanel.Visibility = Visibility.Visible;
            view.Browser.RaiseNavigationFailed();
            Assert.Equal(Visibility.Collapsed, view.LoadingPanel.Visibility);
        }
    }
}
