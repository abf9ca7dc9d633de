/*
 * Holds the settings for a discount amount input whose limits depend on its mode. In fixed-amount
 * mode the maximum is 15000 and the format shows two decimals. Otherwise the maximum is 80 with no
 * number format. Both modes start at 5.
 */
using System.Collections.ObjectModel;

namespace rensatro.Views.Promotion
{
    public class MarkdownDiscountHelper
    {
        public MarkdownDiscountHelper(bool isFixedAmount)
        {
            Items = new ObservableCollection<string>();
            IsFixedAmount = isFixedAmount;
            // Chosen only here; changing IsFixedAmount later leaves MaxValue and DisplayFormat as
            // set.
            MaxValue = isFixedAmount ? 15000 : 80;
            AmountValue = 5;
            DisplayFormat = isFixedAmount ? "{}{0:N2}" : "{}{0}";
        }

        public bool UseTotalInventory { get; set; }

        public bool IsFixedAmount { get; set; }

        public string DisplayFormat { get; set; }

        public double AmountValue { get; set; }

        public int MaxValue { get; set; }

        public ObservableCollection<string> Items { get; set; }
    }
}
