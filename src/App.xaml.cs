/*
 * Sets up the app on Caliburn.Micro and tracks its lifecycle with Umeng analytics. Configure fills
 * a WinRT container with view models and the data service, and GetInstance, GetAllInstances and
 * BuildUp all pass resolution through to it. PrepareViewFirst publishes sizes from the window and
 * status bar as resources and registers navigation on the root frame, so it needs the container
 * Configure created. Launch, activation and resume start tracking; suspension ends it.
 */
using System;
using System.Collections.Generic;
using Dratevia.Beauty.ViewModels;
using Dratevia.Beauty.Views;
using Dratevia.Beauty.Sercies;
using UmengSDK;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Caliburn.Micro;
using Dratevia.Beauty.Domain;
using Microsoft.Advertising.Mobile.UI;
using Windows.Globalization;
using Windows.UI.ViewManagement;

namespace Dratevia.Beauty
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    sealed partial class App : CaliburnApplication
    {
        private WinRTContainer _container;
        /// <summary>
        /// Initializes the singleton application object.  This is the first line of authored code
        /// executed, and as such is the logical equivalent of main() or WinMain().
        /// </summary>
        public App()
        {
            this.InitializeComponent();
            // Forces the English language resources whatever the system language is.
            ApplicationLanguages.PrimaryLanguageOverride = "en-us";
        }

        #region "Set up the framework"
        protected override void Configure()
        {
            // Lets XAML action messages pass $clickeditem to get the clicked item; the cast throws
            // if the event's args are not ItemClickEventArgs.
            MessageBinder.SpecialValues.Add("$clickeditem",
                c => ((ItemClickEventArgs)c.EventArgs).ClickedItem);

            _container = new WinRTContainer();
            _container.RegisterWinRTServices();

            // PerRequest builds a new view model on each resolve, so page state is not shared
            // through the container.
            _container.PerRequest<MainViewModel>();
            _container.PerRequest<VideosViewModel>();
            _container.PerRequest<VideoViewModel>();
            _container.PerRequest<ProfileViewModel>();
            _container.PerRequest<SettingViewModel>();
            _container.PerRequest<PlayerViewModel>();

            // The data service is also per request, so each view model that asks for it gets its
            // own instance.
            _container.PerRequest<IDataService, DataService>();
        }

        protected override void PrepareViewFirst(Frame rootFrame)
        {
            // A negative top margin equal to the status bar's height pulls titles up beneath it.
            Application.Current.Resources["TitleBorderThemeThickness"] = new Thickness(0, -StatusBar.GetForCurrentView().OccludedRect.Height, 0, 0);
            Application.Current.Resources["OneColumnGridWidth"] = Window.Current.Bounds.Width;
            // Two columns share the window width less 36; a 400-wide window gives (400 - 36) / 2 =
            // 182.
            Application.Current.Resources["TwoColumnGridWidth"] = (Window.Current.Bounds.Width - (12 + 24)) / 2;
            _container.RegisterNavigationService(rootFrame);
        }

        protected async override void OnLaunched(LaunchActivatedEventArgs args)
        {
            await UmengAnalytics.StartTrackAsync("YOUR_UMENG_APP_KEY", "Marketplace");
            await UmengAnalytics.CheckUpdateAsync(true);
            // A launch while the app is already running keeps the current root view.
            if (args.PreviousExecutionState != ApplicationExecutionState.Running)
            {
                DisplayRootView<MainView>();
            }
        }

        protected override object GetInstance(Type service, string key)
        {
            return _container.GetInstance(service, key);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return _container.GetAllInstances(service);
        }

        protected override void BuildUp(object instance)
        {
            _container.BuildUp(instance);
        }

        protected async override void OnActivated(IActivatedEventArgs args)
        {
            await UmengAnalytics.StartTrackAsync("YOUR_UMENG_APP_KEY", "Marketplace");
            base.OnActivated(args);
        }

        protected async override void OnResuming(object sender, object e)
        {
            await UmengAnalytics.StartTrackAsync("YOUR_UMENG_APP_KEY", "Marketplace");
            base.OnResuming(sender, e);
        }

        protected async override void OnSuspending(object sender, SuspendingEventArgs e)
        {
            // The deferral stops suspension from finishing until EndTrackAsync has completed.
            var deferral = e.SuspendingOperation.GetDeferral();
            await UmengAnalytics.EndTrackAsync();
            deferral.Complete();
        }
        #endregion
    }
}
