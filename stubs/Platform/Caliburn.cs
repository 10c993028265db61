// Stand-in for Caliburn.Micro's Windows Runtime part, written from this app's calls to it: the
// application base, the container, the navigation service that binds each page to its view model,
// and the action messages' special values. Caliburn.Micro.Core supplies the rest.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Windows.ApplicationModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Caliburn.Micro
{
    public abstract class CaliburnApplication : Application
    {
        private bool _configured;

        protected CaliburnApplication()
        {
            Resuming += OnResuming;
            Suspending += OnSuspending;
        }

        protected virtual void Configure()
        {
        }

        protected virtual void PrepareViewFirst(Frame rootFrame)
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return null;
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new object[0];
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnResuming(object sender, object e)
        {
        }

        protected virtual void OnSuspending(object sender, SuspendingEventArgs e)
        {
        }

        /// <summary>
        /// Configures the application once, then shows the view in a new root frame.
        /// </summary>
        protected void DisplayRootView<TView>()
        {
            if (!_configured)
            {
                _configured = true;
                // A newly started application has only the special values its Configure adds.
                MessageBinder.SpecialValues.Clear();
                IoC.GetInstance = GetInstance;
                IoC.GetAllInstances = GetAllInstances;
                IoC.BuildUp = BuildUp;
                Configure();
            }
            var rootFrame = new Frame();
            PrepareViewFirst(rootFrame);
            Window.Current.Content = rootFrame;
            rootFrame.Navigate(typeof(TView));
        }
    }

    public class WinRTContainer : SimpleContainer
    {
        public void RegisterWinRTServices()
        {
            RegisterInstance(typeof(WinRTContainer), null, this);
        }

        public INavigationService RegisterNavigationService(Frame rootFrame)
        {
            var navigationService = new FrameAdapter(rootFrame);
            RegisterInstance(typeof(INavigationService), null, navigationService);
            return navigationService;
        }
    }

    public interface INavigationService
    {
        bool Navigate(Type sourcePageType, object parameter = null);
        void NavigateToViewModel<TViewModel>(object parameter = null);
        NavigateHelper<TViewModel> UriFor<TViewModel>();
    }

    /// <summary>
    /// Collects view model properties to set, then navigates to the view model's view with them.
    /// </summary>
    public class NavigateHelper<TViewModel>
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly INavigationService _navigationService;

        public NavigateHelper(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public NavigateHelper<TViewModel> WithParam<TValue>(Expression<Func<TViewModel, TValue>> property, TValue value)
        {
            _values[((MemberExpression)property.Body).Member.Name] = value;
            return this;
        }

        public void Navigate()
        {
            _navigationService.NavigateToViewModel<TViewModel>(_values);
        }
    }

    /// <summary>
    /// Drives the frame. Views.XView belongs to ViewModels.XViewModel: on each navigation to a page
    /// that has no view model yet, one is made through IoC, given the navigation's parameter (or the
    /// UriFor properties), set as the page's DataContext, attached to the page and activated.
    /// </summary>
    public class FrameAdapter : INavigationService
    {
        private readonly Frame _frame;

        public FrameAdapter(Frame frame)
        {
            _frame = frame;
            _frame.Navigated += OnNavigated;
        }

        public bool Navigate(Type sourcePageType, object parameter = null)
        {
            return _frame.Navigate(sourcePageType, parameter);
        }

        public void NavigateToViewModel<TViewModel>(object parameter = null)
        {
            var name = typeof(TViewModel).FullName.Replace(".ViewModels.", ".Views.");
            Navigate(typeof(TViewModel).Assembly.GetType(name.Substring(0, name.Length - "Model".Length)), parameter);
        }

        public NavigateHelper<TViewModel> UriFor<TViewModel>()
        {
            return new NavigateHelper<TViewModel>(this);
        }

        private static void OnNavigated(object sender, NavigationEventArgs e)
        {
            var view = (Page)e.Content;
            var type = view.GetType().Assembly.GetType(view.GetType().FullName.Replace(".Views.", ".ViewModels.") + "Model");
            if (view.DataContext != null || type == null) return;
            var viewModel = IoC.GetInstance(type, null);
            var values = e.Parameter as IDictionary<string, object> ?? new Dictionary<string, object> { { "Parameter", e.Parameter } };
            foreach (var value in values)
            {
                type.GetProperty(value.Key)?.SetValue(viewModel, value.Value);
            }
            view.DataContext = viewModel;
            (viewModel as IViewAware)?.AttachView(view, null);
            ScreenExtensions.TryActivateAsync(viewModel);
        }
    }

    public static class MessageBinder
    {
        public static readonly Dictionary<string, Func<ActionExecutionContext, object>> SpecialValues = new Dictionary<string, Func<ActionExecutionContext, object>>();
    }

    public class ActionExecutionContext
    {
        public FrameworkElement Source { get; set; }
        public object EventArgs { get; set; }
    }
}
