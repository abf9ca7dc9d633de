/*
 * Builds the three Trading calls that fill the site's details, its category tree and one
 * category's features, and declares the reply types they are read into. Each method names its call
 * on the shared Context, replaces Context.Content with that call's parameters, and only then sends
 * it through the base RequestApi, which reads Context to build the request. A reply with no body
 * gives null rather than a response object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using rensatro.Models.Ebay;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Services.Ebay
{
    /// <summary>
    /// The eBay Trading calls that fill EbayDetails: GeteBayDetails (the site's lists of
    /// shipping locations, shipping services, payment options, product and item specific
    /// rules), GetCategories (the site's category tree) and GetCategoryFeatures (the features of
    /// one category). They go through the back-end like every eBay call.
    /// </summary>
    public class EbayDetailsRequest : EbayApiRequest
    {
        public EbayDetailsRequest(RequestContext context)
        {
            // All three methods write the call name and content into this one context, so each
            // call replaces the content of the one before.
            Context = context;
        }

        #region Methods

        public async Task<GeteBayDetailsResponse> GeteBayDetails()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GeteBayDetails");
            // Each name in detailName matches a property of GeteBayDetailsResponse, so a section
            // added here is read only if a property of the same name is added there.
            Context.Content = new Dictionary<string, object>
            {
                { "detailName", new[] { "CountryDetails", "ShippingLocationDetails", "ExcludeShippingLocationDetails", "ShippingServiceDetails", "ShippingPackageDetails", "PaymentOptionDetails", "ProductDetails", "ItemSpecificDetails" } }
            };
            return await RequestApi<GeteBayDetailsResponse>();
        }

        public async Task<GetCategoriesResponse> GetCategories()
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetCategories");
            // ReturnAll with viewAllNodes asks for the full tree in one reply, which is read into
            // CategoryArray.
            Context.Content = new Dictionary<string, object>
            {
                { "detailLevel", "ReturnAll" },
                { "viewAllNodes", true }
            };
            return await RequestApi<GetCategoriesResponse>();
        }

        public async Task<GetCategoryFeaturesResponse> GetCategoryFeatures(string categoryId)
        {
            Context.SetApi(EbayAPICodeType.Trading, "GetCategoryFeatures");
            // Only categoryId changes between calls; allFeaturesForCategory asks for every feature
            // of that single category.
            Context.Content = new Dictionary<string, object>
            {
                { "categoryID", categoryId },
                { "detailLevel", "ReturnAll" },
                { "allFeaturesForCategory", true }
            };
            return await RequestApi<GetCategoryFeaturesResponse>();
        }

        #endregion
    }

    /// <summary>
    /// JSON names fill these properties; ProductDetails and ItemSpecificDetails are single objects,
    /// while the other sections are lists.
    /// </summary>
    public class GeteBayDetailsResponse : EbayApiResponse
    {
        public List<CountryDetailsType> CountryDetails { get; set; }

        public List<ShippingLocationDetailsType> ShippingLocationDetails { get; set; }

        public List<ExcludeShippingLocationDetailsType> ExcludeShippingLocationDetails { get; set; }

        public List<ShippingServiceDetailsType> ShippingServiceDetails { get; set; }

        public List<ShippingPackageDetailsType> ShippingPackageDetails { get; set; }

        public List<PaymentOptionDetailsType> PaymentOptionDetails { get; set; }

        public ProductDetailsType ProductDetails { get; set; }

        public ItemSpecificDetailsType ItemSpecificDetails { get; set; }
    }

    /// <summary>
    /// A shipping service as GeteBayDetails lists it.
    /// </summary>
    public class ShippingServiceDetailsType
    {
        public string ShippingService { get; set; }

        public string Description { get; set; }

        public bool ValidForSellingFlow { get; set; }

        public bool InternationalService { get; set; }
    }

    public class GetCategoriesResponse : EbayApiResponse
    {
        public List<CategoryType> CategoryArray { get; set; }
    }

    public class GetCategoryFeaturesResponse : EbayApiResponse
    {
        public List<CategoryFeatureType> Category { get; set; }
    }
}
