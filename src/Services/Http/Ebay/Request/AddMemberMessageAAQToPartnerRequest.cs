/*
 * Sends a general question about one item to one user through the back-end and reports success
 * once the call returns. Execute copies its arguments into the public properties before building
 * the content from them, so those properties hold the last message sent.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Trading AddMemberMessageAAQToPartner: a question to the buyer (trading partner) of an item.
    /// </summary>
    public class AddMemberMessageAAQToPartnerRequest : EbayApiRequest
    {
        public string ItemID { get; set; }
        public string RecipientID { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// Execute does not set this, so set it before calling; it is sent as emailCopyToSender and
        /// stays false otherwise.
        /// </summary>
        public bool EmailCopyToSender { get; set; }
        public AddMemberMessageAAQToPartnerResponse ApiResponse { get; set; }

        public AddMemberMessageAAQToPartnerRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<AddMemberMessageAAQToPartnerResponse> Execute(string itemId, string recipientId, string subject, string body)
        {
            ItemID = itemId;
            RecipientID = recipientId;
            Subject = subject;
            Body = body;

            Context.SetApi(EbayAPICodeType.Trading, "AddMemberMessageAAQToPartner");
            // questionType is always General; callers cannot choose another kind.
            Context.Content = new Dictionary<string, object>
            {
                { "itemId", ItemID },
                { "recipientId", RecipientID },
                { "subject", Subject },
                { "body", Body },
                { "questionType", "General" },
                { "emailCopyToSender", EmailCopyToSender }
            };

            // Success means the call did not throw; a refusal comes as RensatroException.
            await RequestApi();
            // A new response with Success true replaces any earlier one; the reply body is never
            // read here.
            ApiResponse = new AddMemberMessageAAQToPartnerResponse { Success = true };
            return ApiResponse;
        }
    }
}
