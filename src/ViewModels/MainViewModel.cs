/*
 * Hub actions that move the app's frame to a classification's video list, the settings page or the
 * authorization page, each through the injected navigation service.
 */
using Caliburn.Micro;
using Dratevia.Beauty.Views;

namespace Dratevia.Beauty.ViewModels
{
    /// <summary>
    /// The hub: opens a classification's videos, the settings and the sign-in page.
    /// </summary>
    public class MainViewModel : Screen
    {
        private readonly INavigationService _navigationService;

        public MainViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public void ShowVideos(string id, string title)
        {
            // Id and Title are handed over by property name for the VideosViewModel properties of
            // those names.
            _navigationService.UriFor<VideosViewModel>()
                .WithParam(x => x.Id, id)
                .WithParam(x => x.Title, title)
                .Navigate();
        }

        public void ShowSetting()
        {
            _navigationService.NavigateToViewModel<SettingViewModel>();
        }

        public void ShowAuthorization()
        {
            _navigationService.Navigate(typeof(AuthorizationView));
        }
    }
}
