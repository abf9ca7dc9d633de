/*
 * Serializable pair of a brand string and an MPN string.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class BrandMPNType
    {
        public string Brand { get; set; }
        public string MPN { get; set; }
    }

}
