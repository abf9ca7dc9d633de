using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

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
		int index = LbxItems.SelectedIndex;
		if (index < 1)
		{
			return;
		}

		Items.Move(index, index - 1);
		LbxItems.SelectedIndex = index - 1;
	}

	private void MoveDown_Click(object sender, RoutedEventArgs e)
	{
		int index = LbxItems.SelectedIndex;
		if (index < 0 || index >= Items.Count - 1)
		{
			return;
		}

		Items.Move(index, index + 1);
		LbxItems.SelectedIndex = index + 1;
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
