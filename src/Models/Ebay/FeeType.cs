/*
 * Serializable named fee with its amount and any promotional discount amount.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class FeeType
    {
        public string Name { get; set; }
        public AmountType Fee { get; set; }
        public AmountType PromotionalDiscount { get; set; }
    }
}
