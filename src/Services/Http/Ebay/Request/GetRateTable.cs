/*
 * Fetches the seller's rate tables and derives two flags. They record whether at least one
 * domestic table and at least one international table exist. The raw list stays on the response
 * alongside the flags.
 */
using rensatro.Models.Ebay.Account;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetRateTableRequest : EbayApiRequest
    {
        public GetRateTableResponse ApiResponse { get; set; }

        public GetRateTableRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetRateTableResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Account, "GetRateTable");
            // A null result becomes an empty response, so the loop below and callers never see
            // null, and both flags start false.
            ApiResponse = await RequestApi<GetRateTableResponse>() ?? new GetRateTableResponse();

            if (ApiResponse.RateTables != null)
            {
                foreach (var rateTable in ApiResponse.RateTables)
                {
                    // Example: localities DOMESTIC, DOMESTIC and INTERNATIONAL set both flags. A
                    // table with any other string, including a different letter case such as
                    // Domestic, sets neither. Flags are only ever raised here, never cleared.
                    switch (rateTable.Locality)
                    {
                        case "DOMESTIC":
                            ApiResponse.DomesticRateTable = true;
                            break;
                        case "INTERNATIONAL":
                            ApiResponse.InternationalRateTable = true;
                            break;
                    }
                }
            }

            return ApiResponse;
        }
    }

    public class GetRateTableResponse : EbayApiResponse
    {
        public bool DomesticRateTable { get; set; }
        public bool InternationalRateTable { get; set; }
        public List<RateTableType> RateTables { get; set; }
    }
}
