/*
 * Export reasons numbered from OTHER at 0 to COMMERCIAL_GOODS at 5; OTHER is the default value.
 */
namespace rensatro.Models.Shippinglabel
{
    public enum ExportTypeCodeType
    {
        OTHER,
        PRESENT,
        SAMPLE,
        DOCUMENT,
        RETURN_OF_GOODS,
        COMMERCIAL_GOODS
    }



}
