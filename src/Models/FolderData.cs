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
    }
}
