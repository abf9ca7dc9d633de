using System.Collections.Generic;
using System.Linq;
using System.Windows;
using rensatro.Models.Helper;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Sets the one value of a single-value item specific, chosen from its offered values or typed in.
/// The specific is edited in place and returned; null when cancelled.
/// </summary>
public partial class ItemSpecificSingleValueChildWindow
{
	public ItemSpecificHelperType Specific { get; set; }

	public string Value { get; set; }

	public ItemSpecificSingleValueChildWindow(List<ItemSpecificHelperType> specifics, ItemSpecificHelperType specific)
	{
		InitializeComponent();
		Specific = specific;
		Value = specific.SelectedValues?.FirstOrDefault();
		DataContext = this;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		string value = Value?.Trim();
		Specific.SelectedValues = string.IsNullOrEmpty(value) ? new List<string>() : new List<string> { value };
		ChildWindowResult = Specific;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
