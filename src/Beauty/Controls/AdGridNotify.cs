using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using UmengSDK;

namespace Dratevia.Beauty.Beauty.Controls
{
    public class AdGridNotify
    {
        #region Tag
        public static readonly DependencyProperty TagProperty =
            DependencyProperty.RegisterAttached(
                "Tag", typeof(object),
                typeof(AdGridNotify),
                new PropertyMetadata(null, OnTagChanged));

        public static object GetTag(DependencyObject obj)
        {
            return obj.GetValue(TagProperty);
        }

        public static void SetTag(DependencyObject obj, object value)
        {
            obj.SetValue(TagProperty, value);
        }
        /// <summary>
        /// Runs when the Tag value changes; only a change from null adds a mask and banner, so a
        /// rebound grid keeps the one it has.
        /// </summary>
        private static void OnTagChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Any failure, such as a missing "BaseSolidColorBrush" resource, is swallowed and
            // leaves the grid without an overlay.
            try
            {
                // Only a Grid host given a tag where it had none is changed; clearing the tag
                // removes nothing that was added before.
                if (e.NewValue != null && e.OldValue == null && sender is Grid)
                {
                    var baseGrid = sender as Grid;
                    // The mask is added first so it sits under the banner and dims the grid's
                    // content behind it.
                    var mask= new Grid { Background = (SolidColorBrush)Application.Current.Resources["BaseSolidColorBrush"], Opacity=0.7};
                    baseGrid.Children.Add(mask);
                    baseGrid.Children.Add(CommonRing.GetAdControl());
                }
            }
            catch { }
        }
        #endregion
    }
}
