using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using rensatro.Models.Helper;
using rensatro.Services.Data;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Chooses the item specifics the variations are built from: plain specifics of the item, and
/// optionally a new one with its values. The result holds the chosen specifics (the item's own
/// instances, and the new one marked as variation specific); null when cancelled.
/// </summary>
public partial class AddVariationSpecificsChildWindow
{
	public class SpecificRow
	{
		public ItemSpecificHelperType Specific { get; set; }

		public bool IsChecked { get; set; }
	}

	public List<SpecificRow> Specifics { get; set; }

	public string NewName { get; set; }

	public string NewValues { get; set; }

	public AddVariationSpecificsChildWindow(List<ItemSpecificHelperType> specifics)
	{
		InitializeComponent();
		Specifics = specifics.Where(x => !x.IsVariationSpecific).Select(x => new SpecificRow { Specific = x }).ToList();
		DataContext = this;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		List<ItemSpecificHelperType> result = Specifics.Where(x => x.IsChecked).Select(x => x.Specific).ToList();

		string name = NewName?.Trim();
		if (!string.IsNullOrEmpty(name))
		{
			List<string> values = (NewValues ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim()).Where(x => x.Length > 0).Distinct().ToList();
			if (!values.Any())
			{
				TbError.Text = ManageData.FindResource("youhavetofilloutmandatoryfields");
				return;
			}

			result.Add(new ItemSpecificHelperType
			{
				Name = name,
				Values = values,
				SelectedValues = new List<string>(values),
				IsVariationSpecific = true
			});
		}

		ChildWindowResult = result;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
