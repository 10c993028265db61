namespace Dratevia.Beauty.Controls
{
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;

    /// <summary>
    /// One tab of a TabsControl. A tap selects it; a change of IsSelected is reported to the
    /// TabsControl that holds it.
    /// </summary>
    public class TabsItem : ContentControl
    {
        /// Identifies the IsSelected dependency property.
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(TabsItem), new PropertyMetadata(false, (d, e) => ((TabsItem)d).OnIsSelectedChanged((bool)e.NewValue)));

        public TabsItem()
        {
            Tapped += (sender, e) => ParentTabsControl?.ConfigureItem(this);
        }

        /// Gets or sets whether this tab is the selected one.
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        private TabsControl ParentTabsControl
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as TabsControl; }
        }

        private void OnIsSelectedChanged(bool isSelected)
        {
            ParentTabsControl?.NotifyItemSelected(this, isSelected);
        }
    }
}
