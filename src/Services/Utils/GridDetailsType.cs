/*
 * Pairs a grid type code with a loaded flag and maps that grid type to the item status code of the
 * same name.
 */
using rensatro.Models;
using System.Collections.Generic;

namespace rensatro.Services.Utils
{
    public class GridDetailsType
    {
        /// <summary>
        /// Starts false after construction; nothing here sets or reads it, so callers own its
        /// meaning.
        /// </summary>
        public bool IsLoaded { get; set; }
        public GridTypeCodeType GridType { get; set; }

        public GridDetailsType(GridTypeCodeType type)
        {
            this.GridType = type;
        }

        /// <summary>
        /// Each of the nine listed grid types maps one-to-one to its matching status, e.g.
        /// GridTypeCodeType.SyncQueue gives ItemStatusCodeType.SyncQueue.
        /// </summary>
        public ItemStatusCodeType GetItemStatus()
        {
            switch (this.GridType)
            {
                case GridTypeCodeType.Active:
                    return ItemStatusCodeType.Active;
                case GridTypeCodeType.Scheduled:
                    return ItemStatusCodeType.Scheduled;
                case GridTypeCodeType.Unsold:
                    return ItemStatusCodeType.Unsold;
                case GridTypeCodeType.Sold:
                    return ItemStatusCodeType.Sold;
                case GridTypeCodeType.Draft:
                    return ItemStatusCodeType.Draft;
                case GridTypeCodeType.Queue:
                    return ItemStatusCodeType.Queue;
                case GridTypeCodeType.SyncDraft:
                    return ItemStatusCodeType.SyncDraft;
                case GridTypeCodeType.SyncQueue:
                    return ItemStatusCodeType.SyncQueue;
                case GridTypeCodeType.SyncScheduled:
                    return ItemStatusCodeType.SyncScheduled;
                // Any grid type not listed above falls back to ItemStatusCodeType.Default instead
                // of throwing.
                default:
                    return ItemStatusCodeType.Default;
            }
        }
    }
}
