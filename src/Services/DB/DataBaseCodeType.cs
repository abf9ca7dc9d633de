/*
 * Database choices; Data is 0, so an unset choice selects Data, then Rensatro 1 and Ebay 2.
 */
namespace rensatro.Services.DB
{
    public enum DataBaseCodeType
    {
        Data,
        Rensatro,
        Ebay
    }

}
