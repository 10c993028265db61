/*
 * Drives a video detail screen with four tabs: the video itself, its comments, related videos, and
 * more videos from the same user. Changing SelectedIndex sets the matching tab flag and fetches
 * that tab's list the first time it is empty, while LoadMore pages further through comments and
 * user videos in pages of 16. The video arrives either as Parameter, whose ids OnViewLoaded
 * copies, or is fetched by Id in GetVideo. Picking a listed item sets Id and reloads the screen,
 * resetting the lists tied to the old video.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Dratevia.Beauty.Domain;
using Dratevia.Beauty.Sercies;

namespace Dratevia.Beauty.ViewModels
{
    public class VideoViewModel : Screen
    {
        private readonly INavigationService _navigationService;
        private readonly IDataService _dataService;
        public string Id { get; set; }

        public string UserId { get; set; }

        private VideoInfo _parameter;
        public VideoInfo Parameter
        {
            get { return _parameter; }
            set
            {
                if (Equals(value, _parameter)) return;
                _parameter = value;
                NotifyOfPropertyChange(() => Parameter);
            }
        }

        private string _title;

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
        /// Starts true so the flags agree with SelectedIndex's default of 0 before any tab change.
        /// </summary>
        private bool _isVideoChecked = true;

        private bool _replyLoaded;
        public bool ReplyLoaded
        {
            get { return _replyLoaded; }
            set
            {
                if (value.Equals(_replyLoaded)) return;
                _replyLoaded = value;
                NotifyOfPropertyChange(() => ReplyLoaded);
            }
        }

        private bool _isLoading;
        private bool _replyLoading;
        private bool _userLoading;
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

        private bool _profileLoaded;
        public bool ProfileLoaded
        {
            get { return _profileLoaded; }
            set
            {
                if (value.Equals(_profileLoaded)) return;
                _profileLoaded = value;
                NotifyOfPropertyChange(() => ProfileLoaded);
            }
        }

        private bool _isMoreChecked;

        public bool IsMoreChecked
        {
            get { return _isMoreChecked; }
            set
            {
                if (value.Equals(_isMoreChecked)) return;
                _isMoreChecked = value;
                NotifyOfPropertyChange(() => IsMoreChecked);
            }
        }

        private bool _isAboutChecked;

        public bool IsAboutChecked
        {
            get { return _isAboutChecked; }
            set
            {
                if (value.Equals(_isAboutChecked)) return;
                _isAboutChecked = value;
                NotifyOfPropertyChange(() => IsAboutChecked);
            }
        }

        private bool _isReplyChecked;

        public bool IsReplyChecked
        {
            get { return _isReplyChecked; }
            set
            {
                if (value.Equals(_isReplyChecked)) return;
                _isReplyChecked = value;
                NotifyOfPropertyChange(() => IsReplyChecked);
            }
        }

        public bool IsVideoChecked
        {
            get { return _isVideoChecked; }
            set
            {
                if (value.Equals(_isVideoChecked)) return;
                _isVideoChecked = value;
                NotifyOfPropertyChange(() => IsVideoChecked);
            }
        }

        private int _selectedIndex;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value == _selectedIndex) return;
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
                // Runs only on a real change, since the setter returns early when the index is
                // unchanged.
                SelectedIndexChanged();
            }
        }

        public BindableCollection<CommentInfo> CommentInfos { get; set; }
        public BindableCollection<RelatedInfo> RelatedInfos { get; set; }
        public BindableCollection<VideoInfo> Videos { get; set; }

        /// <summary>
        /// Page numbers start at 1 and move on only after a full page of 16 arrives.
        /// </summary>
        private int _replyPage = 1;
        private int _userPage = 1;

        public VideoViewModel(INavigationService navigationService, IDataService dataService)
        {
            _navigationService = navigationService;
            _dataService = dataService;
            CommentInfos = new BindableCollection<CommentInfo>();
            RelatedInfos = new BindableCollection<RelatedInfo>();
            Videos = new BindableCollection<VideoInfo>();
        }

        /// <summary>
        /// Title is set here only for a video passed in; when Parameter is null, GetVideo sets
        /// Title after its fetch.
        /// </summary>
        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            if (Parameter != null) Title = Parameter.Title;
        }

        private void SelectedIndexChanged()
        {
            // Clears the busy flag shown for the previous tab. Each tab keeps its own guard, so the
            // new tab's first fetch isn't skipped while another tab's request is still pending, and
            // a tab whose page is still pending does not fetch it again.
            IsLoading = false;
            switch (SelectedIndex)
            {
                case 0:
                {
                    IsVideoChecked = true;
                    break;
                }
                case 1:
                {
                    IsReplyChecked = true;
                    if (CommentInfos.Count <= 0) GetCommentInfos();
                    break;
                }

                case 2:
                {
                    IsAboutChecked = true;
                    if (RelatedInfos.Count <= 0) GetRelatedVideos();
                    break;
                }

                case 3:
                {
                    IsMoreChecked = true;
                    if (Videos.Count <= 0) GetProfileVideos();
                    break;
                }
            }
        }

        /// <summary>
        /// Appends the next page of the user's videos to Videos. With 16 items, _userPage goes to 2
        /// for the next call; with 10 items or a null result, ProfileLoaded is set and the page
        /// number stays.
        /// </summary>
        private async void GetProfileVideos()
        {
            if (_userLoading) return;
            IsLoading = _userLoading = true;
            var videos = await _dataService.GetUserVideos(UserId, _userPage, 16);
            if (videos != null)
            {
                foreach (var item in videos) Videos.Add(item);
                if (videos.Count() >= 16)
                    _userPage++;
                else ProfileLoaded = true;
            }
            else
            {
                ProfileLoaded = true;
            }

            IsLoading = _userLoading = false;
        }

        /// <summary>
        /// Fetches only page 1 of 16 related videos, with no paging, and is called only while
        /// RelatedInfos is empty.
        /// </summary>
        private async void GetRelatedVideos()
        {
            var related = await _dataService.GetRelatedVideos(Id, 1, 16);
            if (related != null)
            {
                foreach (var item in related) RelatedInfos.Add(item);
            }
        }

        /// <summary>
        /// Appends the next page of comments to CommentInfos. A page of 16 moves _replyPage from 1
        /// to 2; a page of 5, or a null result, sets ReplyLoaded instead.
        /// </summary>
        private async void GetCommentInfos()
        {
            if (_replyLoading) return;
            IsLoading = _replyLoading = true;
            var comments = await _dataService.GetCommentInfos(Id, _replyPage, 16);
            if (comments != null)
            {
                foreach (var item in comments) CommentInfos.Add(item);
                if (comments.Count() < 16)
                    ReplyLoaded = true;
                else _replyPage++;
            }
            else
            {
                ReplyLoaded = true;
            }
            IsLoading = _replyLoading = false;
        }

        /// <summary>
        /// Id must already be set when no Parameter was passed, because GetVideo fetches by Id.
        /// Otherwise both ids are copied from the passed video for the tab fetches.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (Parameter == null)
            {
                GetVideo();
            }
            else
            {
                Id = Parameter.ID;
                UserId = Parameter.User.ID;
            }
        }

        private async void GetVideo()
        {
            // Clearing Parameter first makes DoPlay and DoProfileView do nothing while the new
            // video loads.
            Parameter = null;
            // Returns to the video tab. A change from another tab runs SelectedIndexChanged.
            SelectedIndex = 0;
            IsLoading = true;
            await Task.Delay(1000);
            var video = await _dataService.GetVideo(Id);
            // On a null result the old UserId and Title are kept, and Parameter is left null
            // below.
            if (video != null) UserId = video.User.ID;
            if (video != null) Title = video.Title;
            // Emptying these lists and resetting reply paging makes the comments and related tabs
            // fetch again for the new video when next selected.
            CommentInfos.Clear();
            RelatedInfos.Clear();
            _replyPage = 1;
            ReplyLoaded = false;
            IsLoading = false;
            // Assigned last, so the play and profile actions only work once the fetch has
            // finished.
            Parameter = video;
        }

        public void DoPlay()
        {
            // Does nothing until a video is loaded.
            if (Parameter == null) return;
            _navigationService.NavigateToViewModel<PlayerViewModel>(Parameter);
        }

        public void DoProfileView()
        {
            if (Parameter == null) return;
            _navigationService.NavigateToViewModel<ProfileViewModel>(Parameter.User);
        }

        public void OnChecked(int index)
        {
            // Skips the assignment when the tab is already selected.
            if (SelectedIndex == index) return;
            SelectedIndex = index;
        }

        /// <summary>
        /// Only the comments tab (1) and the user videos tab (3) page further; any other index does
        /// nothing.
        /// </summary>
        public void LoadMore()
        {
            if (SelectedIndex == 1)
            {
                GetCommentInfos();
            }
            else if (SelectedIndex == 3)
            {
                GetProfileVideos();
            }
        }

        /// <summary>
        /// Keeps Videos and _userPage, so the user videos tab keeps the list it has already loaded.
        /// </summary>
        public void ItemSelected(VideoInfo video)
        {
            Id = video.ID;
            GetVideo();
        }

        /// <summary>
        /// GetVideo runs until its first await and returns, so this list reset happens before the
        /// new video arrives. Clearing Videos, restarting at page 1 and resetting ProfileLoaded
        /// lets tab 3 fetch again for the new UserId.
        /// </summary>
        public void RelatedItemSelected(RelatedInfo related)
        {
            Id = related.ID;
            GetVideo();
            Videos.Clear();
            _userPage = 1;
            ProfileLoaded = false;
        }
    }
}
