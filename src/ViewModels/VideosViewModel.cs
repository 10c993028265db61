/*
 * Shows one classification's videos in three tabs, each filled page by page from the data service
 * with 16 videos per request under the classification Id. The featured tab's first page loads when
 * the view loads. Picking a tab through OnChecked or SelectedIndex loads that tab's first page
 * only when its list is empty, and LoadMore asks for the next page of whichever tab is selected.
 * Each fetch appends to its tab's collection, then advances that tab's page counter after a full
 * page or marks the tab loaded after a short or null result. Choosing a video navigates to
 * VideoViewModel.
 */
using Caliburn.Micro;
using System;
using System.Linq;
using Dratevia.Beauty.Domain;
using Dratevia.Beauty.Sercies;

namespace Dratevia.Beauty.ViewModels
{
    /// <summary>
    /// Three tabs share the IsLoading flag that the view shows, but each tab keeps its own list,
    /// page counter, busy guard and finished flag.
    /// </summary>
    public class VideosViewModel : ViewAware
    {
        private readonly INavigationService _navigationService;
        private readonly IDataService _dataService;
        /// <summary>
        /// Page counter for the featured (Elite) tab; hot and new have _hotPage and _newPage.
        /// </summary>
        private int _elitePage = 1;

        /// <summary>
        /// Every fetcher turns this shared flag on when it starts and off when it ends, so when two
        /// tabs' requests overlap, the first to finish clears it while the other is still pending.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Each guard is set before the await and cleared after it, so a second call for the same
        /// tab while its request is pending returns at once instead of asking for the same page
        /// again.
        /// </summary>
        private bool _eliteLoading;
        private bool _hotLoading;
        private bool _newLoading;
        private string _title;
        /// <summary>
        /// Starts at Elite; the fetchers pass their own subtype and never read this value.
        /// </summary>
        private ClassificationVideosSubType _subType = ClassificationVideosSubType.Elite;
        /// <summary>
        /// Starts true to match the default SelectedIndex of 0 and the featured page requested on
        /// view load.
        /// </summary>
        private bool _isEliteChecked = true;
        private int _selectedIndex;
        private int _newPage = 1;
        private bool _isNewChecked;
        private bool _isHotChecked;
        private int _hotPage = 1;
        private BindableCollection<VideoInfo> _elites;
        private BindableCollection<VideoInfo> _hots;
        private BindableCollection<VideoInfo> _news;
        /// <summary>
        /// Set after a short or null result and never cleared or read in this class; they are
        /// exposed with change notification.
        /// </summary>
        private bool _eliteLoaded;
        private bool _newLoaded;
        private bool _hotLoaded;

        public BindableCollection<VideoInfo> Elites
        {
            get { return _elites; }
            set
            {
                if (Equals(value, _elites)) return;
                _elites = value;
                NotifyOfPropertyChange(() => Elites);
            }
        }

        public BindableCollection<VideoInfo> Hots
        {
            get { return _hots; }
            set
            {
                if (Equals(value, _hots)) return;
                _hots = value;
                NotifyOfPropertyChange(() => Hots);
            }
        }

        public BindableCollection<VideoInfo> News
        {
            get { return _news; }
            set
            {
                if (Equals(value, _news)) return;
                _news = value;
                NotifyOfPropertyChange(() => News);
            }
        }

        public bool EliteLoaded
        {
            get { return _eliteLoaded; }
            set
            {
                if (value.Equals(_eliteLoaded)) return;
                _eliteLoaded = value;
                NotifyOfPropertyChange(() => EliteLoaded);
            }
        }

        public bool NewLoaded
        {
            get { return _newLoaded; }
            set
            {
                if (value.Equals(_newLoaded)) return;
                _newLoaded = value;
                NotifyOfPropertyChange(() => NewLoaded);
            }
        }

        public bool HotLoaded
        {
            get { return _hotLoaded; }
            set
            {
                if (value.Equals(_hotLoaded)) return;
                _hotLoaded = value;
                NotifyOfPropertyChange(() => HotLoaded);
            }
        }

        public ClassificationVideosSubType SubType
        {
            get { return _subType; }
            set
            {
                if (value == _subType) return;
                _subType = value;
                NotifyOfPropertyChange(() => SubType);
            }
        }

        /// <summary>
        /// Sent with every request, so it has to be set before the view loads, when the first
        /// featured page is fetched.
        /// </summary>
        public string Id { get; set; }
        
        /// <summary>
        /// SelectedIndexChanged only sets the chosen tab's flag true and never sets the others
        /// false.
        /// </summary>
        public bool IsEliteChecked
        {
            get { return _isEliteChecked; }
            set
            {
                if (value.Equals(_isEliteChecked)) return;
                _isEliteChecked = value;
                NotifyOfPropertyChange(() => IsEliteChecked);
            }
        }

        public bool IsNewChecked
        {
            get { return _isNewChecked; }
            set
            {
                if (value.Equals(_isNewChecked)) return;
                _isNewChecked = value;
                NotifyOfPropertyChange(() => IsNewChecked);
            }
        }

        public bool IsHotChecked
        {
            get { return _isHotChecked; }
            set
            {
                if (value.Equals(_isHotChecked)) return;
                _isHotChecked = value;
                NotifyOfPropertyChange(() => IsHotChecked);
            }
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

        /// <summary>
        /// 选中的Index
        /// 0: IsEliteChecked
        /// 1：IsHotChecked
        /// 2：IsNewChecked
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Selecting the tab that is already selected stops here, so SelectedIndexChanged
                // neither clears IsLoading nor loads anything.
                if (value == _selectedIndex) return;
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
                SelectedIndexChanged();
            }
        }

        private void SelectedIndexChanged()
        {

            // Clears the busy flag shown for the previous tab. Each tab keeps its own guard, so a
            // request still running for another tab does not block the first load of this one,
            // and a tab whose page is still pending does not fetch it again.
            IsLoading = false;
            // For example, switching to index 1 with Hots empty calls GetHots, while with Hots
            // already holding 16 videos it only checks the tab; values outside 0 to 2 only clear
            // IsLoading.
            switch (SelectedIndex)
            {
                case 0:
                    IsEliteChecked = true;
                    // An empty list is what triggers the first load, so a tab whose first request
                    // came back null keeps an empty list and asks for page 1 again each time it is
                    // selected.
                    if (Elites.Count <= 0)
                    {
                        GetElites();
                    }

                    break;
                case 1:
                    IsHotChecked = true;
                    if (Hots.Count <= 0)
                    {
                        GetHots();
                    }

                    break;
                case 2:
                    IsNewChecked = true;
                    if (News.Count <= 0)
                    {
                        GetNews();
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Being async void, it cannot be awaited by callers, so the per-tab guard is what stops
        /// duplicate requests. For example, with _newPage at 1, 16 videos are appended and _newPage
        /// becomes 2; 7 videos are appended, NewLoaded is set and _newPage stays 1.
        /// </summary>
        private async void GetNews()
        {
            if (_newLoading) return;

            this.IsLoading = _newLoading = true;

            // The News tab requests the All subtype, page _newPage, 16 per page.
            var videos = await _dataService.GetClassificationVideos(Id, ClassificationVideosSubType.All, _newPage, 16);

            // A null result is treated like a final empty page: nothing is appended and the tab is
            // marked loaded.
            if (videos != null)
            {
                foreach (var video in videos)
                {
                    News.Add(video);
                }

                if (videos.Count() >= 16)
                {
                    _newPage++;
                }
                else
                {
                    NewLoaded = true;
                }
            }
            else
            {
                NewLoaded = true;
            }

            // Reached only when the await does not throw; an exception would leave this tab's flag
            // set and block its further pages.
            this.IsLoading = _newLoading = false;
        }

        private async void GetHots()
        {

            if (_hotLoading) return;

            this.IsLoading = _hotLoading = true;

            // Hot tab: same flow as GetNews, using the Hot subtype and _hotPage.
            var videos = await _dataService.GetClassificationVideos(Id, ClassificationVideosSubType.Hot, _hotPage, 16);

            if (videos != null)
            {
                foreach (var video in videos)
                {
                    Hots.Add(video);
                }

                // Exactly 16 counts as full, so when the last page holds exactly 16 videos it
                // takes one more request, returning fewer or null, to set HotLoaded.
                if (videos.Count() >= 16)
                {
                    _hotPage++;
                }
                else
                {
                    HotLoaded = true;
                }
            }
            else
            {
                HotLoaded = true;
            }

            this.IsLoading = _hotLoading = false;
        }

        private async void GetElites()
        {
            if (_eliteLoading) return;

            // The shared indicator is set for this tab's request whichever tab is on screen.
            this.IsLoading = _eliteLoading = true;

            // Featured tab: same flow, using the Elite subtype and _elitePage.
            var videos = await _dataService.GetClassificationVideos(Id, ClassificationVideosSubType.Elite, _elitePage, 16);

            if (videos != null)
            {
                foreach (var video in videos)
                {
                    Elites.Add(video);
                }

                if (videos.Count() >= 16)
                {
                    _elitePage++;
                }
                else
                {
                    EliteLoaded = true;
                }
            }
            else
            {
                EliteLoaded = true;
            }

            this.IsLoading = _eliteLoading = false;
        }

        /// <summary>
        /// Takes the index in the order of the SelectedIndex mapping; passing the current index
        /// changes nothing.
        /// </summary>
        public void OnChecked(int index)
        {
            SelectedIndex = index;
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


        /// <summary>
        /// The three collections are created here so the Count checks and Add calls in the fetchers
        /// never meet null.
        /// </summary>
        public VideosViewModel(INavigationService navigationService, IDataService dataService)
        {
            _navigationService = navigationService;
            _dataService = dataService;
            Elites = new BindableCollection<VideoInfo>();
            Hots = new BindableCollection<VideoInfo>();
            News = new BindableCollection<VideoInfo>();
        }
        protected override void OnViewReady(object view)
        {

        }

        /// <summary>
        /// Requests the first featured page regardless of SelectedIndex; switching away and back to
        /// the featured tab while it is still pending finds Elites empty but is turned away by
        /// _eliteLoading.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            GetElites();
        }

        /// <summary>
        /// Each call asks for the next page of the selected tab, and a call made during a pending
        /// request for the same tab is dropped by that tab's guard.
        /// </summary>
        public void LoadMore()
        {
            switch (SelectedIndex)
            {
                case 0:
                    GetElites();
                    break;
                case 1:
                    GetHots();
                    break;
                case 2:
                    GetNews();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hands the chosen video to VideoViewModel as its navigation parameter.
        /// </summary>
        public void ItemSelected(VideoInfo video)
        {
            _navigationService.NavigateToViewModel<VideoViewModel>(video);
        }
    }
}
