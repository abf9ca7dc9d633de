/*
 * Event data for an item-specific change, carrying one specific or a list of them, with flags for
 * variation specifics and for disabling name revision.
 */
using rensatro.Models.Helper;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Events
{
    public class ItemSpecificEventArgs : EventArgs
    {
        public ItemSpecificHelperType Specific { get; set; }
        public List<ItemSpecificHelperType> Specifics { get; set; }
        public bool IsVariationSpecific { get; set; }
        public bool DisableNameRevise { get; set; }
    }
}
