/*
 * Item folder kinds; Favorites is 0, the value an unset field holds.
 */
namespace rensatro.Models
{
    public enum CustomItemFolderType
    {
        Favorites,
        CustomFolderAccount,
        CustomFolderActive,
        CustomFolderDraft,
        CustomFolderQueue
    }
}
