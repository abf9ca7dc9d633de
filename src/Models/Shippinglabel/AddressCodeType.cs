/*
 * Address roles SHIPPING 0, RETURN 1 and INVOICE 2; SHIPPING is the default value.
 */
namespace rensatro.Models.Shippinglabel
{
    public enum AddressCodeType
    {
        SHIPPING,
        RETURN,
        INVOICE
    }

}
