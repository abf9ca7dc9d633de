/*
 * Pairs one item ID with one folder ID as a serializable record.
 */
using System;

namespace rensatro.Models
{
    [Serializable]
    public class ItemFolderMapping
    {
        public long FolderID { get; set; }
        public string ItemID { get; set; }

        public ItemFolderMapping()
        {
        }
    }
}
