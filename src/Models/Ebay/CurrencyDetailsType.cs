/*
 * Serializable pairing of a currency code enum value with a text description.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class CurrencyDetailsType
    {
        public CurrencyCodeType Currency { get; set; }
        public string Description { get; set; }
    }
}
