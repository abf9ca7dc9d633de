using rensatro.Models.Ebay;
using rensatro.Services.Data;
using System.Collections.Generic;

namespace rensatro.Models
{
    public class FolderData
    {
        /// <summary>
        /// Both lists start empty, so callers can add to them without null checks.
        /// </summary>
        public FolderData()
        {
            this.ItemFolderMappingList = new List<ItemFolderMapping>();
            this.CustomItemFolders = new List<CustomItemFolder>();
        }

        public List<CustomItemFolder> CustomItemFolders { get; set; }
        public List<ItemFolderMapping> ItemFolderMappingList { get; set; }

        /// <summary>
        /// The IDs of the items put into the folder.
        /// </summary>
        public List<string> GetItemIDs(long folderID)
        {
            return ItemFolderMappingList.Where(x => x.FolderID == folderID).Select(x => x.ItemID).ToList();
        }

        /// <summary>
        /// Puts the items into the folder; an item already in it is not added twice.
        /// </summary>
        public void AddItems(long folderID, IEnumerable<string> itemIDs)
        {
            foreach (string itemID in itemIDs.Except(GetItemIDs(folderID)).Distinct())
            {
                ItemFolderMappingList.Add(new ItemFolderMapping { FolderID = folderID, ItemID = itemID });
            }
        }
    }
}
