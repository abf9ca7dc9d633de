/*
 * Serializable pair of store category IDs, both held as longs.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]

    public class StorefrontType
    {
        public long StoreCategoryID { get; set; }
        public long StoreCategory2ID { get; set; }
    }
}
