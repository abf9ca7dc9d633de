/*
 * Serializable shipping category, held as a plain string, paired with its description.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    
    public class ShippingCategoryDetailsType
    {
        public string ShippingCategory { get; set; }
        public string Description { get; set; }
    }
}
