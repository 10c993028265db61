// Stand-ins for the outside services the app calls: Umeng analytics (it records whether a session is
// tracked and sends nothing) and the Microsoft Advertising banner (it holds its settings and shows no ad).
using System.Threading.Tasks;
using Windows.UI.Xaml.Controls;

namespace UmengSDK
{
    public static class UmengAnalytics
    {
        public static bool IsTracking { get; private set; }
        public static bool UpdateChecked { get; private set; }

        public static Task StartTrackAsync(string appKey, string channel)
        {
            IsTracking = true;
            return Task.CompletedTask;
        }

        public static Task CheckUpdateAsync(bool autoCheck)
        {
            UpdateChecked = true;
            return Task.CompletedTask;
        }

        public static Task EndTrackAsync()
        {
            IsTracking = false;
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    public class AdControl : Control
    {
        public string AdUnitId { get; set; }
        public string ApplicationId { get; set; }
        public bool IsAutoRefreshEnabled { get; set; }
        public bool IsAutoCollapseEnabled { get; set; }
        public bool IsBackgroundTransparent { get; set; }
    }
}
