/*
 * Edits the name and values of a new or existing item specific. The rows are built from the
 * offered values and the selected ones, and a value added by hand is added as a checked row. On
 * accept, a blank name or a name that another specific already uses is refused. Otherwise the
 * given specific is changed in place, or a new one is created, and returned as the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using rensatro.Models.Helper;
using rensatro.Services.Data;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Creates an item specific, or edits one in place: its name, its offered values and the selected
/// ones. The result is the new or edited specific; null when cancelled.
/// </summary>
public partial class ItemSpecificMultipleValuesChildWindow : INotifyPropertyChanged
{
	public class SpecificValueRow
	{
		public string Value { get; set; }

		public bool IsChecked { get; set; }
	}

	private readonly List<ItemSpecificHelperType> _Specifics;

	private readonly ItemSpecificHelperType _Specific;

	private string _NewValue;

	public string SpecificName { get; set; }

	public ObservableCollection<SpecificValueRow> Values { get; set; }

	public string NewValue
	{
		get
		{
			return _NewValue;
		}
		set
		{
			_NewValue = value;
			OnPropertyChanged();
		}
	}

	/// <summary>
	/// Keeps the name of an existing specific (e.g. one eBay requires) from being changed.
	/// </summary>
	public bool DisableNameRevise
	{
		get
		{
			// Tied straight to the name box, so it can only be used after InitializeComponent,
			// that is, once the window is built.
			return !TbName.IsEnabled;
		}
		set
		{
			TbName.IsEnabled = !value;
		}
	}

	public ItemSpecificMultipleValuesChildWindow(List<ItemSpecificHelperType> specifics, ItemSpecificHelperType specific = null)
	{
		InitializeComponent();
		_Specifics = specifics;
		_Specific = specific;
		SpecificName = specific?.Name;

		List<string> selected = specific?.SelectedValues ?? new List<string>();
		// Selected values that are not offered are still listed; for example, offered Red and Blue
		// with Green selected gives the rows Red, Blue and Green, with only Green checked.
		IEnumerable<string> values = (specific?.Values ?? new List<string>()).Concat(selected).Distinct();
		Values = new ObservableCollection<SpecificValueRow>(values.Select(x => new SpecificValueRow { Value = x, IsChecked = selected.Contains(x) }));
		DataContext = this;
	}

	private void AddValue_Click(object sender, RoutedEventArgs e)
	{
		string value = NewValue?.Trim();
		if (string.IsNullOrEmpty(value))
		{
			return;
		}

		// Matching is case-sensitive, so "red" and "Red" become separate rows.
		SpecificValueRow row = Values.FirstOrDefault(x => x.Value == value);
		if (row == null)
		{
			Values.Add(new SpecificValueRow { Value = value, IsChecked = true });
		}
		else
		{
			row.IsChecked = true;
			// The row has no change notification of its own, so putting it back at its index
			// raises a Replace and the list redraws its checkbox.
			Values[Values.IndexOf(row)] = row;
		}

		NewValue = null;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		string name = SpecificName?.Trim();
		if (string.IsNullOrEmpty(name))
		{
			TbError.Text = ManageData.FindResource("youhavetofilloutmandatoryfields");
			return;
		}

		// Names are compared ignoring case, and the specific being edited is left out of the
		// check.
		if (_Specifics?.Any(x => x != _Specific && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)) == true)
		{
			TbError.Text = "An item specific with this name exists already.";
			return;
		}

		List<string> values = Values.Select(x => x.Value).ToList();
		List<string> selected = Values.Where(x => x.IsChecked).Select(x => x.Value).ToList();

		// The caller's own specific is changed only here, on accept; cancelling leaves it
		// untouched.
		ItemSpecificHelperType result = _Specific ?? new ItemSpecificHelperType();
		result.Name = name;
		result.Values = values;
		result.SelectedValues = selected;

		ChildWindowResult = result;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}

	public event PropertyChangedEventHandler PropertyChanged;

	protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
