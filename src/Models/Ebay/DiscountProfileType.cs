/*
 * Serializable discount profile reference: a string ID and a name.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class DiscountProfileType
    {
        public string DiscountProfileID { get; set; }

        public string DiscountProfileName { get; set; }
    }
}
