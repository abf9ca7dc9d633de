/*
 * Asks the Account API which programs the seller has opted into and reduces the answer to a single
 * flag. The answer is read as a loose JToken rather than a typed model. UseBusinessPolicies
 * becomes true when any entry in the programs array has programType SELLING_POLICY_MANAGEMENT.
 */
using rensatro.Models.Ebay.Account;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetOptedInProgramsRequest : EbayApiRequest
    {
        public GetOptedInProgramsResponse ApiResponse { get; set; }

        public GetOptedInProgramsRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetOptedInProgramsResponse> Execute()
        {
            Context.SetApi(EbayAPICodeType.Account, "GetOptedInPrograms");
            
            JToken jResponse = await RequestApi<JToken>();
            // Created before the response is inspected, so a null or empty answer still returns an
            // object whose flag keeps its default of false.
            ApiResponse = new GetOptedInProgramsResponse();
            
            if (jResponse != null && jResponse.HasValues
                && jResponse["programs"] != null)
            {
                foreach (JToken prog in jResponse["programs"])
                {
                    if (prog.HasValues)
                    {
                        if (prog["programType"].ToString() == "SELLING_POLICY_MANAGEMENT")
                        {
                            ApiResponse.UseBusinessPolicies = true;
                            // One match is enough to set the flag, so the scan stops at the first
                            // one.
                            break;
                        }
                    }
                }
            }

            return ApiResponse;
        }
    }

    public class GetOptedInProgramsResponse : EbayApiResponse
    {
        public bool UseBusinessPolicies { get; set; }
    }
}
