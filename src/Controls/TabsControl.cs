namespace Dratevia.Beauty.Controls
{
	using Dratevia.Beauty;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Controls;
	using Windows.UI.Xaml.Media;

	/// <summary>
	/// Represents a control that displays a list of TabItem.
	/// Only one TabItem can be displayed at a time.
	/// </summary>
	public class TabsControl : ItemsControl
	{
		/// <summary>
		/// True inside UpdateSelection, where the finally block clears it even if a listener throws,
		/// and while a bad index is written back.
		/// </summary>
		private bool _updatingSelection;

		/// Occurs when the selected tab changes.
		public event SelectionChangedEventHandler SelectionChanged;

		/// Identifies the SelectedItem dependency property.
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(TabsControl), new PropertyMetadata(null, (d, e) => ((TabsControl)d).OnSelectedItemChanged(e.OldValue, e.NewValue)));

		/// Identifies the SelectedIndex dependency property.
		public static readonly DependencyProperty SelectedIndexProperty =
			DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(TabsControl), new PropertyMetadata(0, (d, e) => ((TabsControl)d).OnSelectedIndexChanged((int)e.OldValue, (int)e.NewValue)));

		/// Gets or sets the selected item in the control.
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// Gets or sets the index of the currently selected item in the control.
		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		public TabsControl()
		{
			DefaultStyleKey = typeof(TabsControl);
		}

		private void OnSelectedItemChanged(object oldValue, object newValue)
		{
		}

		private void OnSelectedIndexChanged(int oldIndex, int newIndex)
		{
			// Set while UpdateSelection writes SelectedIndex itself, so that write does not come
			// back here and run a second, nested update.
			if (this._updatingSelection)
			{
				return;
			}

			ItemCollection items = this.Items;
			if (items != null && newIndex >= 0 && newIndex < items.Count)
			{
				this.UpdateSelection(oldIndex, newIndex, this.SelectedItem, items[newIndex]);
			}
			else
			{
				// An index outside the items is undone by writing the old value back. The flag keeps
				// that write from coming back here, where with no items it would be undone again.
				this._updatingSelection = true;
				this.SelectedIndex = oldIndex;
				this._updatingSelection = false;
			}
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is TabsItem;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new TabsItem();
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			DependencyObject container = element as TabsItem;
			if ((container != null) && (container != item))
			{
				Style itemContainerStyle = base.ItemContainerStyle;
			}
		}

		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The index default of 0 is applied to the items once the template exists, so the
			// first tab starts selected when it is itself a TabsItem.
			if (this.SelectedIndex >= 0 && this.SelectedIndex < this.Items.Count && this.Items[this.SelectedIndex] is TabsItem item)
			{
				this.SelectedItem = item;
				item.IsSelected = true;
			}
		}


		public TabsItem GetPivotTabsItem(UIElement element)
		{
			return null;
		}

		private void UpdateSelection(int oldSelectedIndex, int newSelectedIndex, object oldSelectedItem, object newSelectedItem)
		{
			if (oldSelectedIndex == newSelectedIndex && AreValuesEqual(oldSelectedItem, newSelectedItem))
			{
				return;
			}

			try
			{
				this._updatingSelection = true;

				// A negative index falls back to the first tab whenever there is at least one
				// item, so a non-empty strip keeps a selection.
				if (newSelectedIndex < 0 && this.Items.Count > 0)
				{
					newSelectedIndex = 0;

					newSelectedItem = this.Items[newSelectedIndex];
				}

				SelectedIndex = newSelectedIndex;
				if (SelectedItem != newSelectedItem)
				{
					SelectedItem = newSelectedItem;
				}

				// Listeners hear only of a change of item. A change of index alone, such as the
				// same string at two positions, raises no event.
				if (!AreValuesEqual(oldSelectedItem, newSelectedItem))
				{
					List<object> unselectedItems = new List<object>();
					List<object> selectedItems = new List<object>();

					if (oldSelectedItem != null)
					{
						SetItemIsSelected(oldSelectedItem, false);
						unselectedItems.Add(oldSelectedItem);
					}

					if (newSelectedItem != null)
					{
						SetItemIsSelected(newSelectedItem, true);
						selectedItems.Add(newSelectedItem);
					}

					InvokeSelectionChanged(unselectedItems, selectedItems);
				}
			}
			finally
			{
				this._updatingSelection = false;
			}
		}

		internal void ConfigureItem(TabsItem item)
		{
			// Items not found in the collection are ignored; a found item becomes the selection.
			int index = Items.IndexOf(item);
			if (index >= 0)
			{
				UpdateSelection(SelectedIndex, index, SelectedItem, item);
			}
		}

		/// <summary>
		/// Called when an item is selected or deselected in order to update the selection state.
		/// </summary>
		/// <param name="item">The item whose selection has changed.</param>
		/// <param name="isSelected">Whether the item is now selected.</param>
		internal void NotifyItemSelected(TabsItem item, bool isSelected)
		{
			// Ignored during an update, since UpdateSelection sets IsSelected on containers and
			// that change would report back here.
			if (_updatingSelection)
			{
				return;
			}

			int index = this.IndexFromContainer(item);
			if (index < 0 || index >= this.Items.Count)
			{
				return;
			}

			if (isSelected)
			{
				UpdateSelection(SelectedIndex, index, SelectedItem, item);
			}
			else
			{
				if (SelectedIndex == index)
				{
					// Unselecting the current tab passes a negative index, which falls back to the
					// first tab.
					UpdateSelection(SelectedIndex, -1, SelectedItem, null);
				}
			}
		}

		private static bool AreValuesEqual(object o1, object o2)
		{
			if (o1 == o2)
			{
				return true;
			}

			if (o1 == null || o2 == null)
			{
				return false;
			}

			// Strings are compared by value, so equal text at two positions counts as one item.
			// Every other type is compared by reference.
			if (o1.GetType() == typeof(string))
			{
				return o1.Equals(o2);
			}

			return object.ReferenceEquals(o1, o2);
		}

		private void SetItemIsSelected(object item, bool value)
		{
			// The item may be its own TabsItem container, or a data item whose container is looked
			// up. With no realized container the flag is not set.
			TabsItem container = item as TabsItem ?? ContainerFromItem(item) as TabsItem;

			if (container != null)
			{
				container.IsSelected = value;
			}
		}

		private void InvokeSelectionChanged(List<object> unselectedItems, List<object> selectedItems)
		{
			this.OnSelectionChanged(new SelectionChangedEventArgs(unselectedItems, selectedItems));
		}

		/// Raises the SelectionChanged event.
		/// <param name="e">Event data for the event.</param>
		private void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

	}
}
