// Stand-in for the Windows Runtime's app model and system services (Windows.ApplicationModel,
// Windows.System, Windows.Storage, Windows.Globalization, Windows.UI.ViewManagement). Outside effects
// are recorded, never performed; settings are kept in memory.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace Windows.ApplicationModel
{
    public sealed class SuspendingEventArgs
    {
        public SuspendingOperation SuspendingOperation { get; } = new SuspendingOperation();
    }

    public sealed class SuspendingOperation
    {
        internal readonly List<Task> Deferrals = new List<Task>();

        public SuspendingDeferral GetDeferral()
        {
            var deferral = new SuspendingDeferral();
            Deferrals.Add(deferral.Completed.Task);
            return deferral;
        }
    }

    public sealed class SuspendingDeferral
    {
        internal readonly TaskCompletionSource<bool> Completed = new TaskCompletionSource<bool>();

        public void Complete()
        {
            Completed.TrySetResult(true);
        }
    }
}

namespace Windows.ApplicationModel.Activation
{
    public enum ApplicationExecutionState { NotRunning, Running, Suspended, Terminated, ClosedByUser }

    public interface IActivatedEventArgs
    {
        ApplicationExecutionState PreviousExecutionState { get; }
    }

    public sealed class LaunchActivatedEventArgs : IActivatedEventArgs
    {
        public ApplicationExecutionState PreviousExecutionState { get; set; }
    }
}

namespace Windows.ApplicationModel.Store
{
    public static class CurrentApp
    {
        /// <summary>
        /// A fixed id here; the real CurrentApp.AppId gives the Store id of the installed app.
        /// </summary>
        public static Guid AppId { get; } = new Guid("5a6c2d9e-8f41-4b3a-9c07-1e2f3a4b5c6d");
    }
}

namespace Windows.System
{
    public static class Launcher
    {
        /// <summary>
        /// Every address launched so far; each is printed and none is opened.
        /// </summary>
        public static List<Uri> Launched { get; } = new List<Uri>();

        /// <summary>
        /// Only records and prints the address and returns true; the platform's LaunchUriAsync
        /// opens it in the app registered for its scheme.
        /// </summary>
        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            Launched.Add(uri);
            Console.WriteLine("launch: {0}", uri);
            return Task.FromResult(true);
        }
    }
}

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();
        public ApplicationDataContainer LocalSettings { get; } = new ApplicationDataContainer();
    }

    public sealed class ApplicationDataContainer
    {
        /// <summary>
        /// Kept in memory only; the platform's local settings persist on disk between runs.
        /// </summary>
        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();
    }
}

namespace Windows.Globalization
{
    public static class ApplicationLanguages
    {
        public static string PrimaryLanguageOverride { get; set; }
    }
}

namespace Windows.UI.ViewManagement
{
    /// <summary>
    /// The phone's status bar: shown at first, 32 units high, and hiding no content when hidden.
    /// </summary>
    public sealed class StatusBar
    {
        private static readonly StatusBar Bar = new StatusBar();
        public bool IsVisible { get; private set; } = true;
        public Rect OccludedRect => new Rect(0, 0, Window.Current.Bounds.Width, IsVisible ? 32 : 0);

        public static StatusBar GetForCurrentView()
        {
            return Bar;
        }

        public Task ShowAsync()
        {
            IsVisible = true;
            return Task.CompletedTask;
        }

        public Task HideAsync()
        {
            IsVisible = false;
            return Task.CompletedTask;
        }
    }
}
