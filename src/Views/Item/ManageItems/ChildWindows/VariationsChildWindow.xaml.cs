/*
 * Builds one display row for each of the item's variations that is not marked for deletion and
 * binds the window to those rows; the Close button only closes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using rensatro.Models;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Lists the variations of an item: SKU, values, quantity, sold and price.
/// </summary>
public partial class VariationsChildWindow
{
	public class VariationRow
	{
		public string SKU { get; set; }

		public string Specifics { get; set; }

		public int Quantity { get; set; }

		public int QuantitySold { get; set; }

		public string Price { get; set; }
	}

	public List<VariationRow> Variations { get; set; }

	public VariationsChildWindow(RensatroItemType item)
	{
		InitializeComponent();
		// Any missing link from the item down to the variation list gives an empty list instead of
		// null. Specifics show only the first value of each name, e.g. "Color: Red, Size: M". The
		// price uses two decimals in the current culture followed by the currency, e.g. 12.5 in
		// EUR gives "12.50 EUR", and it stays null without a start price.
		Variations = item?.EbayItemType?.Variations?.Variation?
			.Where(x => !x.Delete)
			.Select(x => new VariationRow
			{
				SKU = x.SKU,
				Specifics = string.Join(", ", x.VariationSpecifics?.Select(y => $"{y.Name}: {y.Value?.FirstOrDefault()}") ?? Enumerable.Empty<string>()),
				Quantity = x.Quantity,
				QuantitySold = x.SellingStatus?.QuantitySold ?? 0,
				Price = x.StartPrice == null ? null : $"{x.StartPrice.Value:0.00} {x.StartPrice.CurrencyID}"
			}).ToList() ?? new List<VariationRow>();
		DataContext = this;
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
