using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Http;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Services.Utils;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

namespace rensatro.Services
{
    /// <summary>
    /// The item store. Local items (drafts, queue, and the account's listings) are kept in the
    /// item table of data.db, one JSON record per item; the synchronised lists (SyncDraft,
    /// SyncQueue, SyncScheduled) live on the server. Each status has a collection of grid rows.
    /// </summary>
    public static class ItemService
    {
        #region Fields

        private static readonly object ItemsLock = new();

        #endregion

        #region Properties

        public static ObservableCollection<ItemRowType> ActiveItems { get; } = new();
        public static ObservableCollection<ItemRowType> ScheduledItems { get; } = new();
        public static ObservableCollection<ItemRowType> UnsoldItems { get; } = new();
        public static ObservableCollection<ItemRowType> SoldItems { get; } = new();
        public static ObservableCollection<ItemRowType> DraftItems { get; } = new();
        public static ObservableCollection<ItemRowType> QueueItems { get; } = new();
        public static ObservableCollection<ItemRowType> SyncDraftItems { get; } = new();
        public static ObservableCollection<ItemRowType> SyncQueueItems { get; } = new();
        public static ObservableCollection<ItemRowType> SyncScheduledItems { get; } = new();

        /// <summary>
        /// The number of rows each grid shows after filtering (set by DataGridHelper).
        /// </summary>
        public static int ActiveViewCount { get; set; }
        public static int ScheduledViewCount { get; set; }
        public static int UnsoldViewCount { get; set; }
        public static int SoldViewCount { get; set; }
        public static int DraftViewCount { get; set; }
        public static int QueueViewCount { get; set; }
        public static int SyncDraftViewCount { get; set; }
        public static int SyncQueueViewCount { get; set; }
        public static int SyncScheduledViewCount { get; set; }

        /// <summary>
        /// Runs the upload of the local queue.
        /// </summary>
        public static ItemUploadHandler Handler { get; set; } = new ItemUploadHandler();

        #endregion

        #region Load

        /// <summary>
        /// Fills the collections with the current account's stored items. Called on the UI thread
        /// at the start, so that the collections can later be changed from any thread.
        /// </summary>
        public static void LoadItems()
        {
            foreach (var collection in GetCollections())
            {
                BindingOperations.EnableCollectionSynchronization(collection, ItemsLock);
            }

            var items = GetLocalItems();

            lock (ItemsLock)
            {
                foreach (var collection in GetCollections())
                {
                    collection.Clear();
                }

                foreach (var item in items)
                {
                    GetCollection(item.ItemStatus)?.Add(ToRow(item));
                }
            }
        }

        #endregion

        #region Local store

        /// <summary>
        /// Reads a local item, or null if there is none with this ID.
        /// </summary>
        public static RensatroItemType GetLocalItem(string itemId)
        {
            try
            {
                using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Data);
                using SqliteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT item_data FROM item WHERE item_id = @ItemID";
                command.Parameters.AddWithValue("@ItemID", itemId);

                return command.ExecuteScalar() is string data
                    ? JsonConvert.DeserializeObject<RensatroItemType>(data, Utilities.JsonSerializerDefaultSettings)
                    : null;
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
                return null;
            }
        }

        /// <summary>
        /// Stores a local item under the current account and stamps LastUpdate. With updateRow its
        /// grid row is replaced (or added) in the collection of its status.
        /// </summary>
        public static bool SetItem(RensatroItemType item, bool updateRow = true)
        {
            try
            {
                item.LastUpdate = DateTime.UtcNow;
                if (item.Created == default)
                {
                    item.Created = item.LastUpdate;
                }

                using (SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Data))
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT OR REPLACE INTO item (item_id, account_id, item_status, item_data, last_update) VALUES (@ItemID, @AccountID, @Status, @Data, @LastUpdate)";
                    command.Parameters.AddWithValue("@ItemID", item.ItemID);
                    command.Parameters.AddWithValue("@AccountID", UserData.AccountInformation.AccountID);
                    command.Parameters.AddWithValue("@Status", item.ItemStatus.ToString());
                    command.Parameters.AddWithValue("@Data", Utilities.ConvertObjectToJson(item, "ItemID: " + item.ItemID));
                    command.Parameters.AddWithValue("@LastUpdate", item.LastUpdate);
                    command.ExecuteNonQuery();
                }

                if (updateRow)
                {
                    SetRow(item);
                }

                return true;
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
                return false;
            }
        }

        /// <summary>
        /// Deletes local items and removes their rows from the collection of the given status.
        /// </summary>
        public static void DeleteItems(List<string> itemIds, ItemStatusCodeType status)
        {
            try
            {
                using (SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Data))
                using (SqliteTransaction transaction = connection.BeginTransaction())
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM item WHERE item_id = @ItemID";
                    command.Parameters.Add("@ItemID", SqliteType.Text);

                    foreach (var itemId in itemIds)
                    {
                        command.Parameters["@ItemID"].Value = itemId;
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }

                var collection = GetCollection(status);
                if (collection == null)
                {
                    return;
                }

                lock (ItemsLock)
                {
                    foreach (var row in collection.Where(x => itemIds.Contains(x.ItemID)).ToList())
                    {
                        collection.Remove(row);
                    }
                }
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }
        }

        /// <summary>
        /// Deletes every queued item whose upload succeeded.
        /// </summary>
        public static void DeleteAllFinishedQueueItems()
        {
            List<string> itemIds;
            lock (ItemsLock)
            {
                itemIds = QueueItems.Where(x => x.ProcessStatus == ProcessStatusCodeType.Success).Select(x => x.ItemID).ToList();
            }

            if (itemIds.Any())
            {
                DeleteItems(itemIds, ItemStatusCodeType.Queue);
            }
        }

        /// <summary>
        /// Clears the error of every queued item that failed, so it can be uploaded again.
        /// </summary>
        public static void ResetAllQueueErrorMessages()
        {
            List<string> itemIds;
            lock (ItemsLock)
            {
                itemIds = QueueItems.Where(x => x.ProcessStatus == ProcessStatusCodeType.Error).Select(x => x.ItemID).ToList();
            }

            foreach (var itemId in itemIds)
            {
                var item = GetLocalItem(itemId);
                if (item == null)
                {
                    continue;
                }

                item.ProcessStatus = ProcessStatusCodeType.None;
                item.Message = null;
                SetItem(item);
            }
        }

        /// <summary>
        /// The queued items an upload takes: those not yet processed and those that passed the
        /// check with a warning. Failed items wait until their error is cleared.
        /// </summary>
        public static List<string> GetAvailableQueueItems()
        {
            lock (ItemsLock)
            {
                return QueueItems.Where(x => x.ProcessStatus == ProcessStatusCodeType.None || x.ProcessStatus == ProcessStatusCodeType.Warning)
                                 .Select(x => x.ItemID).ToList();
            }
        }

        /// <summary>
        /// The queued items a check takes: those not yet processed.
        /// </summary>
        public static List<string> GetAvailableCheckQueueItems()
        {
            lock (ItemsLock)
            {
                return QueueItems.Where(x => x.ProcessStatus == ProcessStatusCodeType.None).Select(x => x.ItemID).ToList();
            }
        }

        /// <summary>
        /// The picture URL of a listing shown in one of the grids, or null.
        /// </summary>
        public static string GetGalleryURL(string itemId)
        {
            lock (ItemsLock)
            {
                return GetCollections().SelectMany(x => x)
                                       .FirstOrDefault(x => (x.EbayItemID == itemId || x.ItemID == itemId) && !string.IsNullOrEmpty(x.GalleryURL))
                                       ?.GalleryURL;
            }
        }

        /// <summary>
        /// The listings with the given eBay item IDs, as far as the grids hold them.
        /// </summary>
        public static List<ItemSearchResultType> GetForSearchView(List<string> itemIds)
        {
            lock (ItemsLock)
            {
                return GetCollections().SelectMany(x => x)
                                       .Where(x => itemIds.Contains(x.EbayItemID ?? x.ItemID))
                                       .GroupBy(x => x.EbayItemID ?? x.ItemID)
                                       .Select(x => x.First())
                                       .Select(x => new ItemSearchResultType
                                       {
                                           ItemID = x.EbayItemID ?? x.ItemID,
                                           Title = x.Title
                                       }).ToList();
            }
        }

        #endregion

        #region Server

        // The back-end's routes for sync items follow its /v2 pattern, one for each caller:
        // GET /v2/items/sync/{id} (ManageItem opens a
        // sync item), PATCH /v2/items/sync/{id} with KeyValueType changes (ManageItem clears an
        // error) and GET /v2/items/sync?since= (SyncItemsDashboard reloads the items changed since
        // UserInformation.SyncItemsTimestamp); ManageItem and the grids' copy store sync items with
        // POST /v2/items/sync (new) or PUT /v2/items/sync/{id} (the record opened before).

        /// <summary>
        /// Gets an item: a local one from the store, a sync item from the server, and any other
        /// from eBay (keeping the status of its row, Active if it has none).
        /// </summary>
        public static async Task<RensatroItemType> GetItem(string itemId, ItemSourceCodeType source)
        {
            switch (source)
            {
                case ItemSourceCodeType.Local:
                    return GetLocalItem(itemId);
                case ItemSourceCodeType.Sync:
                    var (_, syncItem) = await ApiClient.Get<RensatroItemType>($"/v2/items/sync/{itemId}");
                    return syncItem;
                default:
                    var ebayItem = await GetEbayItemTypeCall(itemId, true);
                    if (ebayItem == null)
                    {
                        return null;
                    }

                    return new RensatroItemType(ebayItem, GetRow(itemId)?.ItemStatus ?? ItemStatusCodeType.Active);
            }
        }

        /// <summary>
        /// The row of a listing in any of the item lists, by its ID or its eBay item ID.
        /// </summary>
        public static ItemRowType GetRow(string itemId)
        {
            lock (ItemsLock)
            {
                return GetCollections().SelectMany(x => x).FirstOrDefault(x => x.EbayItemID == itemId || x.ItemID == itemId);
            }
        }

        /// <summary>
        /// Gets a listing from eBay (Trading GetItem) for the current account and site. With
        /// throwOnError a failure is passed on, otherwise it gives null.
        /// </summary>
        public static async Task<ItemType> GetEbayItemTypeCall(string itemId, bool throwOnError)
        {
            try
            {
                var request = new GetItemRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));
                var response = await request.Execute(itemId);
                return response?.Item?.EbayItemType;
            }
            catch (Exception)
            {
                if (throwOnError)
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Stores a sync item on the server: a new record, or the one opened before when replace is
        /// set. The caller brings the sync lists up to date afterwards.
        /// </summary>
        public static Task SetSyncItem(RensatroItemType item, bool replace)
        {
            return replace ? ApiClient.Put($"/v2/items/sync/{item.ItemID}", item) : ApiClient.Post("/v2/items/sync", item);
        }

        /// <summary>
        /// Changes fields of a sync item on the server. With reload the item is fetched again and
        /// its row replaced.
        /// </summary>
        public static async Task PatchSyncItem(string itemId, List<KeyValueType> values, bool reload)
        {
            await ApiClient.Patch($"/v2/items/sync/{itemId}", values);

            if (!reload)
            {
                return;
            }

            var item = await GetItem(itemId, ItemSourceCodeType.Sync);
            if (item != null)
            {
                SetRow(item);
            }
        }

        /// <summary>
        /// Empties the sync lists.
        /// </summary>
        public static void ClearSyncItems()
        {
            lock (ItemsLock)
            {
                SyncDraftItems.Clear();
                SyncQueueItems.Clear();
                SyncScheduledItems.Clear();
            }
        }

        /// <summary>
        /// Fetches the sync items changed since the account's last item synchronisation (or the
        /// user's, which the reload resets, if that is earlier) and puts their rows into the sync
        /// lists; then the time stamps move on. The account's first synchronisation (again after
        /// its synchronisation data is reset), and one with all set, fetch every item.
        /// </summary>
        public static async Task SynchronizeSyncItems(bool all = false)
        {
            var account = UserData.AccountInformation;
            var accountSettings = SettingsHelper.Settings.AccountSettings;
            var since = all || accountSettings.AccountFirstStart
                ? new DateTime(2016, 9, 15)
                : new[] { account.ItemUpdateTime, UserData.UserInformation.SyncItemsTimestamp }.Min();
            var (_, items) = await ApiClient.Get<List<RensatroItemType>>($"/v2/items/sync?since={since:yyyy-MM-ddTHH:mm:ssZ}");

            items?.ForEach(SetRow);

            UserData.UserInformation.SyncItemsTimestamp = account.ItemUpdateTime = DateTime.UtcNow;
            accountSettings.AccountFirstStart = false;
            UserInformation.Save();
            account.Save(AccountInformationSelectorCodeType.AccountSettings);
        }

        #endregion

        #region Helpers

        private static List<RensatroItemType> GetLocalItems()
        {
            var items = new List<RensatroItemType>();
            try
            {
                using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Data);
                using SqliteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT item_data FROM item WHERE account_id = @AccountID";
                command.Parameters.AddWithValue("@AccountID", UserData.AccountInformation.AccountID);

                using SqliteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var item = JsonConvert.DeserializeObject<RensatroItemType>(reader["item_data"].ToString(), Utilities.JsonSerializerDefaultSettings);
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
            }

            return items;
        }

        /// <summary>
        /// Puts the item's row into the collection of its status, in place of an older row of the
        /// same item in any collection.
        /// </summary>
        private static void SetRow(RensatroItemType item)
        {
            var row = ToRow(item);

            lock (ItemsLock)
            {
                foreach (var collection in GetCollections())
                {
                    var old = collection.FirstOrDefault(x => x.ItemID == item.ItemID);
                    if (old != null)
                    {
                        collection.Remove(old);
                    }
                }

                GetCollection(item.ItemStatus)?.Add(row);
            }
        }

        private static IEnumerable<ObservableCollection<ItemRowType>> GetCollections()
        {
            return new[] { ActiveItems, ScheduledItems, UnsoldItems, SoldItems, DraftItems, QueueItems, SyncDraftItems, SyncQueueItems, SyncScheduledItems };
        }

        private static ObservableCollection<ItemRowType> GetCollection(ItemStatusCodeType status)
        {
            return status switch
            {
                ItemStatusCodeType.Active => ActiveItems,
                ItemStatusCodeType.Scheduled => ScheduledItems,
                ItemStatusCodeType.Unsold => UnsoldItems,
                ItemStatusCodeType.Sold => SoldItems,
                ItemStatusCodeType.Draft => DraftItems,
                ItemStatusCodeType.Queue => QueueItems,
                ItemStatusCodeType.SyncDraft => SyncDraftItems,
                ItemStatusCodeType.SyncQueue => SyncQueueItems,
                ItemStatusCodeType.SyncScheduled => SyncScheduledItems,
                _ => null
            };
        }

        /// <summary>
        /// The grid row of an item.
        /// </summary>
        private static ItemRowType ToRow(RensatroItemType item)
        {
            var ebay = item.EbayItemType ?? new ItemType();
            var price = ebay.SellingStatus?.CurrentPrice ?? ebay.StartPrice;
            // The product identifier as the item window reads it: EAN, UPC, ISBN, the first one set.
            var (productType, productValue) = new[] { ("EAN", ebay.ProductListingDetails?.EAN), ("UPC", ebay.ProductListingDetails?.UPC), ("ISBN", ebay.ProductListingDetails?.ISBN) }
                .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Item2));

            return new ItemRowType
            {
                ItemID = item.ItemID,
                EbayItemID = ebay.ItemID,
                ItemStatus = item.ItemStatus,
                Action = item.Action,
                ProcessStatus = item.ProcessStatus,
                Title = ebay.Title,
                SKU = ebay.SKU,
                GalleryURL = ebay.PictureDetails?.PictureURL?.FirstOrDefault(),
                ImageCount = ebay.PictureDetails?.PictureURL?.Count ?? 0,
                ListingType = ebay.ListingType.ToString(),
                ListingDuration = ebay.ListingDuration,
                StartTime = ebay.ListingDetails?.StartTime ?? default,
                EndTime = ebay.ListingDetails?.EndTime ?? default,
                ProductIdentificationType = productType,
                ProductIdentificationValue = productValue,
                VariationStatus = ebay.Variations?.Variation?.Count ?? 0,
                SiteID = ebay.Site.ToString(),
                Quantity = ebay.Quantity,
                QuantitySold = ebay.SellingStatus?.QuantitySold ?? 0,
                QuantityAvailable = ebay.Quantity - (ebay.SellingStatus?.QuantitySold ?? 0),
                BidCount = ebay.SellingStatus?.BidCount ?? 0,
                WatchCount = ebay.WatchCount,
                CurrencyId = (price?.CurrencyID ?? ebay.Currency).ToString(),
                CurrentPriceValue = price?.Value ?? 0,
                StartPriceValue = ebay.StartPrice?.Value ?? 0,
                BuyItNowPriceValue = ebay.BuyItNowPrice?.Value ?? 0,
                PrimaryCategoryID = ebay.PrimaryCategory?.CategoryID,
                PrimaryCategoryName = ebay.PrimaryCategory?.CategoryName,
                ConditionDisplayName = ebay.ConditionDisplayName,
                DispatchTimeMax = ebay.DispatchTimeMax,
                PrivateNotes = item.PrivateNotes,
                ScheduleTime = item.ScheduleTime,
                Created = item.Created,
                LastUpdate = item.LastUpdate
            };
        }

        #endregion
    }
}
