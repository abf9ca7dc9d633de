/*
 * Lists the eight CSV profile kinds; RensatroItem, being 0, is the unset default.
 */
namespace rensatro.Models
{
    public enum CSVProfileTypeCodeType
    {
        RensatroItem,
        EbayCSVManagerFormat,
        Inventory,
        VehicleCompatibility,
        RensatroOrder,
        CompleteSale,
        Shippinglabel,
        Custom
    }
}
