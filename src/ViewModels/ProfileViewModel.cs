/*
 * Lists one user's videos as an incrementally loaded list. GetUserVideos is handed to
 * IncrementalSource as its page loader; each call asks the data service for page _page of 16
 * videos for Parameter's ID and moves to the next page only after a full page. Parameter must be
 * set before activation, which builds the title from its name, and before the first page is
 * requested. Choosing a video navigates to PlayerViewModel with it.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dratevia.Beauty.Domain;
using Dratevia.Beauty.Models;
using Dratevia.Beauty.Sercies;

namespace Dratevia.Beauty.ViewModels
{
    public class ProfileViewModel : Screen
    {
        private INavigationService _navigationService;
        private IDataService _dataService;
        private bool _isLoading;
        private string _title;

        public ProfileViewModel(INavigationService navigationService, IDataService dataService)
        {
            _navigationService = navigationService;
            _dataService = dataService;
            Videos = new IncrementalSource<VideoInfo>(GetUserVideos);
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (value.Equals(_isLoading)) return;
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        public UserInfo Parameter
        {
            get;
            set;
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (value == _title) return;
                _title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        private int _page = 1;
        public IncrementalSource<VideoInfo> Videos { get; set; }
        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            Title = Parameter.Name + "的视频";
        }


        private async Task<PagedSource<VideoInfo>> GetUserVideos()
        {
            // Overlapping calls get null instead of a page while one request is still running.
            if (this.IsLoading) return null;

            this.IsLoading = true;

            var items = new List<VideoInfo>();
            var more = false;
            var videos = await _dataService.GetUserVideos(Parameter.ID, _page, 16);

            if (videos != null)
            {
                items.AddRange(videos);
                // For example, 16 videos on page 1 move _page to 2 with HasMore true, while 10
                // videos leave _page at 1 and end the list.
                if (videos.Count() >= 16)
                {
                    _page++;
                    more = true;
                }
            }

            this.IsLoading = false;

            // PageIndex holds the already advanced page and TotalCount is only _page times 16, so
            // after one full first page they read 2 and 32.
            return new PagedSource<VideoInfo>()
            {
                Items = items,
                HasMore = more,
                PageIndex = _page,
                TotalCount = _page * 16
            };
        }

        public void ItemSelected(VideoInfo video)
        {
            _navigationService.NavigateToViewModel<PlayerViewModel>(video);
        }
    }
}
