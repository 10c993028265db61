/*
 * Tests two custom controls on their own: the tab strip's selection by tap and by index, and the
 * ad tag that dresses a Grid with a dimming mask and a banner. The ad test launches the app first
 * so that Application.Current.Resources holds the brush the overlay draws with.
 */
using Dratevia.Beauty.Beauty.Controls;
using Dratevia.Beauty.Controls;
using Microsoft.Advertising.Mobile.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xunit;

namespace Dratevia.Beauty.Tests
{
    public class ControlTests
    {
        [Fact]
        public void TabsSelectOneTabAtATimeAndPutBackABadIndex()
        {
            var tabs = new TabsControl();
            var items = new[] { new TabsItem(), new TabsItem(), new TabsItem() };
            foreach (var item in items) tabs.Items.Add(item);
            var changes = 0;
            tabs.SelectionChanged += (sender, e) => changes++;
            // Applying the template selects the first tab without raising SelectionChanged.
            tabs.ApplyTemplate();
            Assert.True(items[0].IsSelected);
            items[2].RaiseTapped();
            Assert.Equal(2, tabs.SelectedIndex);
            Assert.Same(items[2], tabs.SelectedItem);
            Assert.False(items[0].IsSelected);
            Assert.True(items[2].IsSelected);
            Assert.Equal(1, changes);
            tabs.SelectedIndex = 1;
            Assert.True(items[1].IsSelected);
            Assert.False(items[2].IsSelected);
            Assert.Equal(2, changes);
            // With three tabs the valid indexes are 0 to 2, so 3 is put back to the current 1 and
            // raises no change.
            tabs.SelectedIndex = 3;
            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Equal(2, changes);
            var empty = new TabsControl();
            // With no tabs any index falls back to 0.
            empty.SelectedIndex = 1;
            Assert.Equal(0, empty.SelectedIndex);
        }

        [Fact]
        public void AdOverlayMasksAGridOnlyForATagAndAResourceToDrawWith()
        {
            AppTests.Launch();
            var grid = new Grid();
            AdGridNotify.SetTag(grid, "ad");
            var mask = Assert.IsType<Grid>(grid.Children[0]);
            Assert.Same(Application.Current.Resources["BaseSolidColorBrush"], mask.Background);
            Assert.Equal(0.7, mask.Opacity);
            var ad = Assert.IsType<AdControl>(grid.Children[1]);
            Assert.Equal(480, ad.Width);
            Assert.Equal(80, ad.Height);
            // Clearing the tag removes neither the mask nor the banner.
            AdGridNotify.SetTag(grid, null);
            Assert.Equal(2, grid.Children.Count);
            var panel = new StackPanel();
            AdGridNotify.SetTag(panel, "ad");
            Assert.Empty(panel.Children);
            // Without this brush resource even a Grid gets nothing.
            Application.Current.Resources.Remove("BaseSolidColorBrush");
            var bare = new Grid();
            AdGridNotify.SetTag(bare, "ad");
            Assert.Empty(bare.Children);
        }
    }
}
