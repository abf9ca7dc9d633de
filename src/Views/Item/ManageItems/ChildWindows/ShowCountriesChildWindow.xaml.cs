using System.Collections.Generic;
using System.Linq;
using System.Windows;
using rensatro.Models.Ebay;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Shows the shipping locations, the given ones ticked. When editable, the ticks can be changed and
/// the result is the ticked location codes; otherwise the given list is returned unchanged.
/// </summary>
public partial class ShowCountriesChildWindow
{
	public class LocationRow
	{
		public ShippingLocationDetailsType Location { get; set; }

		public bool IsChecked { get; set; }
	}

	private readonly bool _Editable;

	private readonly List<string> _Selected;

	public List<LocationRow> Locations { get; set; }

	public ShowCountriesChildWindow(bool editable, List<ShippingLocationDetailsType> locations, List<string> selected)
	{
		InitializeComponent();
		_Editable = editable;
		_Selected = selected ?? new List<string>();
		Locations = (locations ?? new List<ShippingLocationDetailsType>())
			.Select(x => new LocationRow { Location = x, IsChecked = _Selected.Contains(x.ShippingLocation) })
			.Where(x => editable || x.IsChecked)
			.ToList();
		LbxLocations.IsEnabled = editable;
		DataContext = this;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		ChildWindowResult = _Editable ? Locations.Where(x => x.IsChecked).Select(x => x.Location.ShippingLocation).ToList() : _Selected;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
