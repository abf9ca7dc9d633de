/*
 * Requires of any implementer a VariationCreated flag that can be both read and written.
 */
namespace rensatro.Models.Interfaces
{
    public interface IImageControl
    {
        public bool VariationCreated { get; set; }
        
    }

}
