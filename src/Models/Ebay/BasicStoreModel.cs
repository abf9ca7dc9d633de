/*
 * Holds store and seller-dashboard data: a store with name, description, logo, subscription level
 * and a tree of custom categories, plus a dashboard with performance status per group of sites and
 * a fee-discount percentage. Several store-related types declare no members, and the enum-typed
 * fields come from the Trading namespace.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class StoreType
    {
        public string Name { get; set; }
        public List<StoreCustomCategoryType> CustomCategories { get; set; }
        public StoreSubscriptionLevelCodeType SubscriptionLevel { get; set; }
        
        public string Description { get; set; }

        public StoreCustomListingHeaderType CustomListingHeader { get; set; }

        public StoreLogoType Logo { get; set; }
    }

    [Serializable]
    public class StoreCustomCategoryType
    {
        public long CategoryID { get; set; }

        public string Name { get; set; }

        public List<StoreCustomCategoryType> ChildCategory { get; set; }
    }

    [Serializable]
    public class StoreCustomListingHeaderType
    {

    }

    [Serializable]
    public class StoreLogoType
    {
        public int LogoID { get; set; }

        public string Name { get; set; }

        public string URL { get; set; }
    }

    [Serializable]
    public class StoreThemeType
    {
        
    }

    [Serializable]
    public class StoreColorSchemeType
    {
        
    }

    [Serializable]
    public class StoreColorType
    {
        
    }

    [Serializable]
    public class SellerDashboardType
    {
        public List<PerformanceDashboardType> Performance { get; set; }
        public SellerFeeDiscountDashboardType SellerFeeDiscount { get; set; }
    }

    [Serializable]
    public class SellerFeeDiscountDashboardType
    {
        public float Percent { get; set; }
    }

    [Serializable]
    public class PerformanceDashboardType
    {
        public List<SiteCodeType> Site { get; set; }
        public PerformanceStatusCodeType Status { get; set; }
    }


}
