/*
 * Columns a variation row can carry, numbered from Price at 0 to ProductIdentifier at 4.
 */
namespace rensatro.Models.Helper
{
    public enum VariationColumnType
    {
        Price,
        OriginalRetailPrice,
        Quantity,
        SKU,
        ProductIdentifier
    }

}
