/*
 * Store category edit actions: Add 0, Delete 1, Move 2 and Rename 3; the trailing comma adds no
 * member.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum StoreCategoryUpdateActionCodeType
    {
        Add,
        Delete,
        Move,
        Rename,
    }

}
