/*
 * Serializable refund option string paired with its description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class RefundDetailsType
    {
        public string RefundOption { get; set; }

        public string Description { get; set; }
    }
}
