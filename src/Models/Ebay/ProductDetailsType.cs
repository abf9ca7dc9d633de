/*
 * Serializable holder for a single ProductIdentifierUnavailableText string.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ProductDetailsType
    {
        public string ProductIdentifierUnavailableText { get; set; }
    }
}
