/*
 * Enum with no members, so its only value is the default, 0.
 */
namespace rensatro.Models
{
    public enum RunnerTypeCodeType
    {
    }
}
