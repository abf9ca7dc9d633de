/*
 * Shows a list of CSV mapping fields, all checked at the start. The user can check or uncheck the
 * selected rows, or every row at once, through buttons whose Tag carries the target state. On
 * accept, only the fields still checked are handed back as the window result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models.CSV;

namespace rensatro.Views.CSV.ChildWindows;

public partial class AddMappingFieldsChildWindow
{
	public ObservableCollection<CSVMappingType> MappingFields { get; set; }

	/// <summary>
	/// Every incoming field is marked checked before being wrapped, so accepting without changes
	/// returns the whole list.
	/// </summary>
	public AddMappingFieldsChildWindow(List<CSVMappingType> fields)
	{
		InitializeComponent();
		DataContext = this;
		fields.ForEach(x => { x.IsChecked = true; });
		MappingFields = new ObservableCollection<CSVMappingType>(fields);
	}

	private void Accept_Clicked(object sender, RoutedEventArgs e)
	{
		try
		{
			Close();
			// The result keeps only the checked fields, in collection order.
			ChildWindowResult = MappingFields.Where(x => x.IsChecked).ToList();
		}
		catch (Exception)
		{
		}
	}

	private void SetCheckedOnSelectedRows(object sender, RoutedEventArgs e)
	{
		try
		{
			if (sender is not FrameworkElement element) return;
			// A Tag of exactly "Checked" checks the selected rows; any other tag value unchecks
			// them.
			var check = element.Tag.ToString() == "Checked";
			DgMappingFields.View.BeginInit(false);
			foreach (var item in DgMappingFields.SelectedItems) (item as CSVMappingType).IsChecked = check;
			DgMappingFields.View.EndInit();
		}
		catch (Exception)
		{
		}
	}

	private void SetChecked_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			if (sender is not FrameworkElement element) return;
			var check = element.Tag.ToString() == "Checked";
			DgMappingFields.View.BeginInit(false);
			// Unlike the selected-rows handler, this sets every field in the collection, not just
			// the selected rows.
			foreach (var item in MappingFields) item.IsChecked = check;
			DgMappingFields.View.EndInit();
		}
		catch (Exception)
		{
		}
	}

	private void Window_ClosingFinished(object sender, RoutedEventArgs e)
	{
	}
}
