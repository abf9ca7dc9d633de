/*
 * Four ways of naming a shipping exclusion; Region is 0 and the default value, and
 * LocationHasRegion is 3.
 */
namespace rensatro.Models.Helper
{
    public enum ExcludeShippingCodeType
    {
        Region,
        Location,
        RegionFromLocation,
        LocationHasRegion
    }

}
