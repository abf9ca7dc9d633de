using rensatro.Models.Ebay;
using rensatro.Models.Images;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models
{
    /// <summary>
    /// A listing as the program keeps it: the eBay item plus the list it belongs to (draft, queue,
    /// active, ...), the upload action and state, and the data eBay does not hold (notes, stored
    /// pictures, schedule time). It is sent as it is to the back-end as request content.
    /// </summary>
    [Serializable]
    public class RensatroItemType
    {
        #region Constructor

        /// <summary>
        /// The parameter names match the property names, so the JSON reader fills them through this
        /// constructor as well.
        /// </summary>
        public RensatroItemType(ItemType ebayItemType, ItemStatusCodeType itemStatus = ItemStatusCodeType.Default)
        {
            this.EbayItemType = ebayItemType;
            this.ItemStatus = itemStatus;
            this.SetItemId();
        }

        #endregion

        #region Properties

        public string ItemID { get; set; }

        public ItemStatusCodeType ItemStatus { get; set; }

        public ItemActionCodeType Action { get; set; }

        public ProcessStatusCodeType ProcessStatus { get; set; }

        /// <summary>
        /// The error or warning of the last upload.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// All of eBay's messages of the last upload's error.
        /// </summary>
        public List<string> Messages { get; set; }

        /// <summary>
        /// When the program's own scheduler lists the item (UTC).
        /// </summary>
        public DateTime ScheduleTime { get; set; }

        public string PrivateNotes { get; set; }

        public int TemplateID { get; set; }

        public DateTime Created { get; set; }

        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Pictures kept with the record instead of as URLs.
        /// </summary>
        public List<ImageStorageType> Images { get; set; }

        /// <summary>
        /// The first picture as Base64, for the grids.
        /// </summary>
        public string GalleryImage { get; set; }

        public ItemType EbayItemType { get; set; }

        /// <summary>
        /// Items of the synchronised lists, kept on the server.
        /// </summary>
        [JsonIgnore]
        public bool IsSyncItem
        {
            get
            {
                return this.ItemStatus == ItemStatusCodeType.SyncDraft ||
                       this.ItemStatus == ItemStatusCodeType.SyncQueue ||
                       this.ItemStatus == ItemStatusCodeType.SyncScheduled;
            }
        }

        /// <summary>
        /// Items that are listings on eBay (running, scheduled there, sold or unsold).
        /// </summary>
        [JsonIgnore]
        public bool IsHostedOnEbay
        {
            get
            {
                return this.ItemStatus == ItemStatusCodeType.Active ||
                       this.ItemStatus == ItemStatusCodeType.Scheduled ||
                       this.ItemStatus == ItemStatusCodeType.Sold ||
                       this.ItemStatus == ItemStatusCodeType.Unsold;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the ItemID of the eBay item, e.g. after an upload returned it.
        /// </summary>
        public void SetItemId()
        {
            this.ItemID = this.EbayItemType?.ItemID;
        }

        /// <summary>
        /// Sets the ship-to locations of the listing: the given locations and those of every
        /// international shipping service, each once. None leaves the list null.
        /// </summary>
        public void InitShipToLocations(List<string> locations)
        {
            List<string> shipToLocations = new List<string>();

            if (locations != null)
            {
                shipToLocations.AddRange(locations);
            }

            var intlServices = this.EbayItemType.ShippingDetails?.InternationalShippingServiceOption;
            if (intlServices != null)
            {
                foreach (var service in intlServices.Where(x => x?.ShipToLocation != null))
                {
                    shipToLocations.AddRange(service.ShipToLocation);
                }
            }

            shipToLocations = shipToLocations.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
            this.EbayItemType.ShipToLocations = shipToLocations.Any() ? shipToLocations : null;
        }

        #endregion
    }
}
