/*
 * Serializable pairing of a country code enum value with a text description.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class CountryDetailsType
    {
        public CountryCodeType Country { get; set; }
        public string Description { get; set; }
    }
}
