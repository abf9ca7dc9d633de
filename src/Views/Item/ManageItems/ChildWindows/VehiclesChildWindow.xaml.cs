/*
 * Turns each compatibility entry that is not marked for deletion into a pair of a one-line vehicle
 * description and its notes, and binds the window to those pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using rensatro.Models;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Lists the vehicles of an item's parts compatibility list with their notes.
/// </summary>
public partial class VehiclesChildWindow
{
	public List<KeyValuePair<string, string>> Vehicles { get; set; }

	public VehiclesChildWindow(RensatroItemType item)
	{
		InitializeComponent();
		// Names are joined with " | " and their values with ", ", e.g. "Year: 2010, 2011 | Body:
		// Estate". A missing value list counts as empty, and any missing link up to the
		// compatibility list yields an empty list.
		Vehicles = item?.EbayItemType?.ItemCompatibilityList?.Compatibility?
			.Where(x => !x.Delete)
			.Select(x => new KeyValuePair<string, string>(
				string.Join(" | ", x.NameValueList?.Select(y => $"{y.Name}: {string.Join(", ", y.Value ?? new List<string>())}") ?? Enumerable.Empty<string>()),
				x.CompatibilityNotes))
			.ToList() ?? new List<KeyValuePair<string, string>>();
		DataContext = this;
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
