/*
 * Request operations; GetAll is 0, so an unset operation reads as GetAll rather than Get.
 */
namespace rensatro.Services.Http.Ebay.Request
{
    public enum CRUDCodeType
    {
        GetAll,
        Create,
        Get,
        Update,
        Delete
    }
}
