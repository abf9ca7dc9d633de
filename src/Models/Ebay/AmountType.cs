/*
 * Serializable money amount: a currency code plus a double value, unvalidated.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class AmountType
    {
        public CurrencyCodeType CurrencyID { get; set; }
        public double Value { get; set; }
    }
}
