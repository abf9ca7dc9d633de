using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Sorts the selected values of an item specific. The result is the values in the new order.
/// </summary>
public partial class SortValuesChildWindow
{
	public ObservableCollection<string> Items { get; set; }

	public SortValuesChildWindow(List<string> values)
	{
		InitializeComponent();
		Items = new ObservableCollection<string>(values ?? new List<string>());
		DataContext = this;
	}

	private void MoveUp_Click(object sender, RoutedEventArgs e)
	{
		MoveSelected(LbxItems, Items, -1);
	}

	private void MoveDown_Click(object sender, RoutedEventArgs e)
	{
		MoveSelected(LbxItems, Items, 1);
	}

	/// <summary>
	/// Moves the list box's selected entry one place up (step -1) or down (step 1) and keeps it
	/// selected; at either end nothing moves.
	/// </summary>
	internal static void MoveSelected<T>(ListBox listBox, ObservableCollection<T> items, int step)
	{
		int index = listBox.SelectedIndex;
		if (index < 0 || index + step < 0 || index + step >= items.Count)
		{
			return;
		}

		items.Move(index, index + step);
		listBox.SelectedIndex = index + step;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		ChildWindowResult = Items.ToList();
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
