/*
 * Requires of any implementer a read-write VariationCreated flag and a read-write
 * ProductIdentifierUnavailableText string.
 */
using rensatro.Models.Ebay.Trading;

namespace rensatro.Models.Interfaces
{
    public interface IItemControl
    {
        public bool VariationCreated { get; set; }
        public string ProductIdentifierUnavailableText { get; set; }
    }

}
