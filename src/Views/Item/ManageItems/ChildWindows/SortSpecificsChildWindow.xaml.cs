using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using rensatro.Models.Helper;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Sorts either the plain or the variation item specifics. The result is the whole list, in which
/// the places of the sorted group hold it in the new order and all other specifics stay put.
/// </summary>
public partial class SortSpecificsChildWindow
{
	private readonly List<ItemSpecificHelperType> _Specifics;

	private bool _ShowVariationSpecifics;

	public ObservableCollection<ItemSpecificHelperType> Items { get; set; }

	public bool ShowVariationSpecifics
	{
		get
		{
			return _ShowVariationSpecifics;
		}
		set
		{
			_ShowVariationSpecifics = value;
			Items = new ObservableCollection<ItemSpecificHelperType>(_Specifics.Where(x => x.IsVariationSpecific == value));
			LbxItems.ItemsSource = Items;
		}
	}

	public SortSpecificsChildWindow(List<ItemSpecificHelperType> specifics)
	{
		InitializeComponent();
		_Specifics = specifics;
		DataContext = this;
		ShowVariationSpecifics = false;
	}

	private void MoveUp_Click(object sender, RoutedEventArgs e)
	{
		SortValuesChildWindow.MoveSelected(LbxItems, Items, -1);
	}

	private void MoveDown_Click(object sender, RoutedEventArgs e)
	{
		SortValuesChildWindow.MoveSelected(LbxItems, Items, 1);
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		List<ItemSpecificHelperType> result = new List<ItemSpecificHelperType>();
		int next = 0;
		foreach (ItemSpecificHelperType specific in _Specifics)
		{
			result.Add(specific.IsVariationSpecific == ShowVariationSpecifics ? Items[next++] : specific);
		}

		ChildWindowResult = result;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
