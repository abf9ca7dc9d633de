/*
 * Requires four read-write flags; a class that also implements IImageControl or IItemControl
 * fulfils every VariationCreated with one public property.
 */
namespace rensatro.Models.Interfaces
{
    public interface IPriceFormatControl
    {
        public bool VariationEnabled { get; set; }
        public bool VariationCreated { get; set; }

        public bool VariationAccepted { get; set; }

        public bool IsHostedItemRevise { get; set; }
    }

}
