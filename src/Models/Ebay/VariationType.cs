/*
 * Serializable variation data: each VariationType is one variant with its SKU, price, quantity,
 * name-value specifics and a Delete flag, VariationSpecificsSet holds name-value lists for the
 * whole set, and PicturesType groups picture URL sets under a variation specific name.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class VariationsType
    {
        public List<VariationType> Variation { get; set; }
        public List<PicturesType> Pictures { get; set; }
        public List<NameValueListType> VariationSpecificsSet { get; set; }
    }

    [Serializable]
    public class VariationType
    {
        public string SKU { get; set; }
        public AmountType StartPrice { get; set; }
        public ExtendedProducerResponsibilityType VariationExtendedProducerResponsibility { get; set; }
        public int Quantity { get; set; }
        public List<NameValueListType> VariationSpecifics { get; set; }
        public SellingStatusType SellingStatus { get; set; }
        public bool Delete { get; set; }
        public DiscountPriceInfoType DiscountPriceInfo { get; set; }
        public VariationProductListingDetailsType VariationProductListingDetails { get; set; }
    }

    [Serializable]
    public class DiscountPriceInfoType
    {
        public AmountType OriginalRetailPrice { get; set; }
        public Trading.PricingTreatmentCodeType PricingTreatment { get; set; }   
    }

    [Serializable]
    public class PicturesType
    {
        /// <summary>
        /// Names one specific; each picture set below keys its URLs by one value of that specific.
        /// </summary>
        public string VariationSpecificName { get; set; }
        public List<VariationSpecificPictureSetType> VariationSpecificPictureSet { get; set; }
    }

    [Serializable]
    public class VariationSpecificPictureSetType
    {
        public string VariationSpecificValue { get; set; }
        public List<string> PictureURL { get; set; }
        public List<string> ExternalPictureURL { get; set; }
    }
}
