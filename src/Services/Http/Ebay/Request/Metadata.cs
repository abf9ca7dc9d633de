/*
 * Fetches eBay metadata lists: hazardous-materials labels, item condition policies for a category,
 * and product safety labels. Unlike the wrapper-style requests, each Execute deserialises the
 * reply straight into its response class and stores it in ApiResponse. The two label requests then
 * sort Statements by StatementDescription when the list is present and not empty.
 */
using rensatro.Models.Ebay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class HazardousMaterialsLabelsRequest : EbayApiRequest
    {
        public HazardousMaterialsLabelsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public HazardousMaterialsLabelsResponse? ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends to eBay
        /// </summary>
        public async Task<HazardousMaterialsLabelsResponse?> Execute()
        {
            Context.SetApi(EbayAPICodeType.Metadata, "HazardousMaterialsLabels");
            // The response class itself is the RequestApi target, so SignalWords, Statements and
            // Pictograms are filled from the reply in one step.
            ApiResponse = await RequestApi<HazardousMaterialsLabelsResponse>();
            // The property pattern guards against both a null response and a null list, and Any()
            // skips sorting an empty list. OrderBy is stable, so statements with equal
            // descriptions keep their reply order.
            if (ApiResponse is { Statements: not null } &&
                ApiResponse.Statements.Any())
            {
                ApiResponse.Statements =
                    ApiResponse.Statements.OrderBy(x => x.StatementDescription)
                        .ToList();
            }

            return ApiResponse;
        }
    }

    public class HazardousMaterialsLabelsResponse : EbayApiResponse
    {
        public List<Signalword>? SignalWords { get; set; }

        public List<Statement>? Statements { get; set; }

        public List<Pictogram>? Pictograms { get; set; }
    }


    public class ItemConditionPoliciesRequest : EbayApiRequest
    {
        public ItemConditionPoliciesRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties
        
        public ItemConditionPoliciesResponse? ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends the category id to eBay
        /// </summary>
        public async Task<ItemConditionPoliciesResponse?> Execute(string categoryId)
        {
            Context.SetApi(EbayAPICodeType.Metadata, "ItemConditionPolicies");
            // The category id is sent as a one-entry string dictionary; for example, categoryId
            // "c1" gives { "categoryId": "c1" }.
            Context.Content = new Dictionary<string, string>{ { "categoryId", categoryId } };
            ApiResponse = await RequestApi<ItemConditionPoliciesResponse>();
            return ApiResponse;
        }
    }

    public class ItemConditionPoliciesResponse : EbayApiResponse
    {
        public List<ItemConditionPolicy>? ItemConditionPolicies { get; set; }
    }

    public class ProductSafetyLabelsRequest : EbayApiRequest
    {
        public ProductSafetyLabelsRequest(RequestContext context)
        {
            Context = context;
        }

        #region Public Properties

        public ProductSafetyLabelsResponse? ApiResponse { get; set; }
        #endregion

        /// <summary>
        /// Sends to eBay
        /// </summary>
        public async Task<ProductSafetyLabelsResponse?> Execute()
        {
            Context.SetApi(EbayAPICodeType.Metadata, "ProductSafetyLabels");
            ApiResponse = await RequestApi<ProductSafetyLabelsResponse>();
            // Uses the same guard and sort as the hazardous-materials request; Pictograms are left
            // in reply order.
            if (ApiResponse is { Statements: not null } &&
                ApiResponse.Statements.Any())
            {
                ApiResponse.Statements =
                    ApiResponse.Statements.OrderBy(x => x.StatementDescription)
                        .ToList();
            }

            return ApiResponse;
        }
    }

    public class ProductSafetyLabelsResponse : EbayApiResponse
    {
        public List<Statement>? Statements { get; set; }

        public List<Pictogram>? Pictograms { get; set; }
    }

}
