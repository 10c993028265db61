/*
 * Drives the app's view models against the VideoServer program, started once per test process on a
 * background thread and reached through the ServiceUrl setting. Helpers go from the main page into
 * classification 1 and on to its first featured video, and Until polls because lists load
 * asynchronously. The tests cover tab loading and paging by sixteen, switching videos in place, an
 * uploader's incremental list, the player's buffering flag, back navigation and the status bar, an
 * unreachable server and unknown ids.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Dratevia.Beauty.Beauty.Core;
using Dratevia.Beauty.Domain;
using Dratevia.Beauty.Sercies;
using Dratevia.Beauty.ViewModels;
using Dratevia.Beauty.Views;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Xunit;

namespace Dratevia.Beauty.Tests
{
    public class VideoTests
    {
        /// <summary>
        /// Null until the first test starts the server; later tests reuse the same address.
        /// </summary>
        private static string _serverUrl;

        /// <summary>
        /// Launches the app with ServiceUrl pointing at the video server, started once on a free
        /// loopback port.
        /// </summary>
        private static Frame LaunchWithServer()
        {
            if (_serverUrl == null)
            {
                // Port 0 lets the system pick a free port; the listener is stopped at once so the
                // server can bind it.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var url = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
                listener.Stop();
                var server = Assembly.Load("VideoServer").EntryPoint;
                // The server's entry point blocks in Run, so it gets a background thread that does
                // not keep the test process alive.
                new Thread(() => server.Invoke(null, new object[] { new[] { "--urls", url } })) { IsBackground = true }.Start();
                using (var client = new HttpClient())
                {
                    // A refused connection faults the task, which counts as not ready rather than
                    // throwing, so polling continues until the server answers.
                    Until(() => client.GetAsync(url + "videos/1").ContinueWith(t => t.Status == TaskStatus.RanToCompletion && t.Result.IsSuccessStatusCode).Result);
                }
                _serverUrl = url;
            }
            var frame = AppTests.Launch();
            // Saved after Launch, which clears every setting.
            SettingHelper.Save("ServiceUrl", _serverUrl);
            return frame;
        }

        private static void Until(Func<bool> condition)
        {
            // Up to 100 tries 100 ms apart, about ten seconds, then one last asserted check; the
            // condition runs again there, so a side effect such as LoadMore runs once more.
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        private static T ViewModel<T>(Frame frame)
        {
            return Assert.IsType<T>(((Page)frame.Content).DataContext);
        }

        private static VideosViewModel OpenClassification(Frame frame)
        {
            ViewModel<MainViewModel>(frame).ShowVideos("1", "美女");
            return ViewModel<VideosViewModel>(frame);
        }

        private static VideoViewModel OpenVideo(Frame frame)
        {
            var videos = OpenClassification(frame);
            Until(() => videos.Elites.Count == 16);
            videos.ItemSelected(videos.Elites[0]);
            return ViewModel<VideoViewModel>(frame);
        }

        [Fact]
        public void ClassificationVideosLoadEachTabOnceAndPageBySixteen()
        {
            var frame = LaunchWithServer();
            var videos = OpenClassification(frame);
            Assert.Equal("美女", videos.Title);
            // Switching tabs before the first page arrives must not load the featured tab twice:
            // one page of 16 plus a short page of 2 gives 18.
            videos.OnChecked(1);
            videos.OnChecked(0);
            Until(() => videos.Elites.Count == 16);
            Assert.False(videos.EliteLoaded);
            // LoadMore is called on each poll; calls after the tab is loaded are expected to add
            // nothing.
            Until(() => { videos.LoadMore(); return videos.EliteLoaded; });
            Assert.Equal(18, videos.Elites.Count);
            videos.OnChecked(1);
            Until(() => videos.Hots.Count == 16 && !videos.IsLoading);
            Assert.Equal(videos.Hots.OrderByDescending(v => v.Plays), videos.Hots);
            videos.OnChecked(2);
            Until(() => videos.News.Count == 16 && !videos.IsLoading);
            videos.LoadMore();
            // 16 plus a short page of 4 makes 20, newest first.
            Until(() => videos.NewLoaded);
            Assert.Equal(20, videos.News.Count);
            Assert.Equal(videos.News.OrderByDescending(v => v.Date), videos.News);
            Assert.False(videos.HotLoaded);
            // The hot tab already holds a page, so switching back starts no load even though it is
            // not fully loaded.
            videos.OnChecked(1);
            Assert.False(videos.IsLoading);
            videos.ItemSelected(videos.News[19]);
            Assert.Same(videos.News[19], ViewModel<VideoViewModel>(frame).Parameter);
        }

        [Fact]
        public void AVideoLoadsItsTabsAndSwitchesToTheChosenVideo()
        {
            var frame = LaunchWithServer();
            var video = OpenVideo(frame);
            Assert.Equal("清晨的海边", video.Title);
            video.OnChecked(1);
            video.OnChecked(0);
            // Toggling tabs before the comments arrive must not load them twice: 16 plus 2 gives
            // 18.
            video.OnChecked(1);
            Until(() => { video.LoadMore(); return video.ReplyLoaded; });
            Assert.Equal(18, video.CommentInfos.Count);
            video.OnChecked(2);
            Until(() => video.RelatedInfos.Count == 16);
            Assert.DoesNotContain(video.RelatedInfos, r => r.ID == "1");
            video.OnChecked(3);
            Until(() => video.Videos.Count == 16 && !video.IsLoading);
            video.LoadMore();
            Until(() => video.ProfileLoaded);
            // Picking an uploader video switches this view model in place: Parameter is null while
            // the new video loads.
            video.ItemSelected(video.Videos[17]);
            Assert.Null(video.Parameter);
            Until(() => video.Parameter != null);
            Assert.Equal("18", video.Parameter.ID);
            Assert.Equal(video.Parameter.Title, video.Title);
            // Comments and related lists are cleared, while the uploader list keeps its 18 videos.
            Assert.Empty(video.CommentInfos);
            Assert.Empty(video.RelatedInfos);
            Assert.Equal(18, video.Videos.Count);
            video.OnChecked(2);
            Until(() => video.RelatedInfos.Count == 16);
            // Picking a related video, unlike an uploader video, also empties the uploader list
            // and resets its loaded flag.
            video.RelatedItemSelected(video.RelatedInfos[1]);
            Assert.Empty(video.Videos);
            Assert.False(video.ProfileLoaded);
            Until(() => video.Parameter != null);
            Assert.Equal("2", video.Parameter.ID);
            video.DoPlay();
            Assert.Same(video.Parameter, ViewModel<PlayerViewModel>(frame).Parameter);
            frame.GoBack();
            video.DoProfileView();
            Assert.Same(video.Parameter.User, ViewModel<ProfileViewModel>(frame).Parameter);
        }

        [Fact]
        public async Task AnUploadersVideosPageBySixteenUntilAShortPage()
        {
            var frame = LaunchWithServer();
            OpenVideo(frame).DoProfileView();
            var profile = ViewModel<ProfileViewModel>(frame);
            Assert.Equal("小美的视频", profile.Title);
            // Two overlapping loads: the first gets the page of 16 and the second returns 0 items
            // instead of fetching the same page.
            var results = await Task.WhenAll(profile.Videos.LoadMoreItemsAsync(16), profile.Videos.LoadMoreItemsAsync(16));
            Assert.Equal(new uint[] { 16, 0 }, results.Select(r => r.Count));
            Assert.True(profile.Videos.HasMoreItems);
            // The next load brings the last 2, and that short page ends the list.
            await profile.Videos.LoadMoreItemsAsync(16);
            Assert.Equal(18, profile.Videos.Count);
            Assert.False(profile.Videos.HasMoreItems);
            profile.ItemSelected(profile.Videos[17]);
            Assert.Same(profile.Videos[17], ViewModel<PlayerViewModel>(frame).Parameter);
        }

        [Fact]
        public void ThePlayerBuffersUntilMediaOpensOrAnotherStateComes()
        {
            var frame = LaunchWithServer();
            OpenVideo(frame).DoPlay();
            var view = Assert.IsType<PlayerView>(frame.Content);
            var player = (PlayerViewModel)view.DataContext;
            var context = new ActionExecutionContext { Source = view.Player };
            Assert.True(player.IsBuffering);
            // Each pair is a player state and the expected flag: Opening counts as buffering
            // before playback starts but not after, while Buffering counts both times.
            foreach (var step in new[] { (MediaElementState.Opening, true), (MediaElementState.Buffering, true), (MediaElementState.Playing, false), (MediaElementState.Opening, false), (MediaElementState.Buffering, true) })
            {
                view.Player.CurrentState = step.Item1;
                player.OnCurrentStateChanged(context);
                Assert.Equal(step.Item2, player.IsBuffering);
            }
            player.OnMediaOpened(context);
            Assert.False(player.IsBuffering);
            // An event whose source is the page rather than the media element leaves the flag as
            // it is.
            player.OnCurrentStateChanged(new ActionExecutionContext { Source = view });
            Assert.False(player.IsBuffering);
        }

        [Fact]
        public void BackReturnsToTheCachedPageAndEachPageSetsTheStatusBar()
        {
            var frame = LaunchWithServer();
            OpenVideo(frame);
            frame.GoBack();
            var videosView = Assert.IsType<VideosView>(frame.Content);
            ((VideosViewModel)videosView.DataContext).ItemSelected(((VideosViewModel)videosView.DataContext).Elites[1]);
            var videoView = Assert.IsType<VideoView>(frame.Content);
            ((VideoViewModel)videoView.DataContext).DoPlay();
            // The player page hides the status bar, and going back to the video page shows it
            // again.
            Assert.False(StatusBar.GetForCurrentView().IsVisible);
            frame.GoBack();
            Assert.Same(videoView, frame.Content);
            Assert.True(StatusBar.GetForCurrentView().IsVisible);
            frame.GoBack();
            Assert.Same(videosView, frame.Content);
            // Once left by Back, the video page has its cache turned off.
            Assert.Equal(NavigationCacheMode.Disabled, videoView.NavigationCacheMode);
            frame.GoBack();
            Assert.IsType<MainView>(frame.Content);
            // Two: the launch and this return to the main page.
            Assert.Equal(2, SettingHelper.Get("OnLaunchedCount", 0));
            OpenClassification(frame);
            // Opening a classification again builds a new page rather than reusing the one left
            // earlier.
            Assert.NotSame(videosView, frame.Content);
        }

        [Fact]
        public async Task WithTheServerDownEachListEnds()
        {
            var frame = LaunchWithServer();
            var video = OpenVideo(frame);
            // Redirects later requests to a loopback port where they are expected to fail.
            SettingHelper.Save("ServiceUrl", "http://localhost:1/");
            video.OnChecked(1);
            Until(() => video.ReplyLoaded);
            video.OnChecked(3);
            Until(() => video.ProfileLoaded);
            video.DoProfileView();
            var profile = ViewModel<ProfileViewModel>(frame);
            await profile.Videos.LoadMoreItemsAsync(16);
            Assert.False(profile.Videos.HasMoreItems);
            frame.GoBack();
            frame.GoBack();
            frame.GoBack();
            var videos = OpenClassification(frame);
            Until(() => videos.EliteLoaded);
            videos.OnChecked(1);
            Until(() => videos.HotLoaded);
            videos.OnChecked(2);
            Until(() => videos.NewLoaded);
            // All three tabs end loaded and empty.
            Assert.Empty(videos.Elites.Concat(videos.Hots).Concat(videos.News));
        }

        [Fact]
        public async Task AnUnknownIdIsNotFound()
        {
            LaunchWithServer();
            // Built directly; it is expected to use the server address saved by LaunchWithServer,
            // which answers 404 for unknown ids.
            var service = new DataService();
            Assert.Null(await service.GetVideo("99"));
            Assert.Null(await service.GetClassificationVideos("9", ClassificationVideosSubType.Hot, 1, 16));
            Assert.Null(await service.GetUserVideos("9", 1, 16));
        }
    }
}
