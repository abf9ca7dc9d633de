/*
 * Fetches the transactions for one item and transaction id through the Trading call
 * GetItemTransactions. The parsed response gets the requested ids stamped onto it, or an empty
 * response does when none arrives. The buyer of the first transaction is copied into Buyer.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetItemTransactionsRequest : EbayApiRequest
    {
        public string ItemID { get; set; }
        public string TransactionID { get; set; }
        public GetItemTransactionsResponse ApiResponse { get; set; }

        public GetItemTransactionsRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetItemTransactionsResponse> Execute(string itemId, string transactionId)
        {
            ItemID = itemId;
            TransactionID = transactionId;

            Context.SetApi(EbayAPICodeType.Trading, "GetItemTransactions");
            // Both ids are added as given, including null ones, since the dictionary is built
            // directly from the arguments.
            Context.Content = new Dictionary<string, string> {
                { "itemId", ItemID },
                { "transactionId", TransactionID },
            };

            ApiResponse = await this.RequestApi<GetItemTransactionsResponse>();
            if (ApiResponse == null)
            {
                ApiResponse = new GetItemTransactionsResponse();
            }
            // The caller's ids replace any parsed values, so they match the request even on an
            // empty response.
            ApiResponse.ItemID = ItemID;
            ApiResponse.TransactionID = TransactionID;
            // Buyer stays null when no transactions came back. Otherwise only the first
            // transaction's buyer is used, so with several transactions the later buyers are not
            // reflected.
            if (ApiResponse.TransactionArray != null && ApiResponse.TransactionArray.Any())
            {
                ApiResponse.Buyer = ApiResponse.TransactionArray.First().Buyer;
            }
            return ApiResponse;
        }
    }

    public class GetItemTransactionsResponse : EbayApiResponse
    {
        public string ItemID { get; set; }
        public string TransactionID { get; set; }
        public List<TransactionType> TransactionArray { get; set; }
        public UserType Buyer { get; set; }
    }
}
