/*
 * Three CSV data kinds; an unset value reads as Item (0).
 */
namespace rensatro.Models
{
    public enum CSVSpecificTypeCodeType
    {
        Item,
        Order,
        Shippinglabel
    }
}
