/*
 * Serializable holder for one original-price amount of a promotional sale.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class PromotionalSaleDetailsType
    {
        public AmountType OriginalPrice { get; set; }
    }

}
