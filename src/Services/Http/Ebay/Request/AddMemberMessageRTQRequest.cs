/*
 * Sends a reply to an existing member message through the Trading call AddMemberMessageRTQ.
 * Execute stores the body, names the call on the shared Context, and builds the content
 * dictionary. It then awaits RequestApi and reports success. Nothing from the server's reply is
 * read back.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class AddMemberMessageRTQRequest : EbayApiRequest
    {
        public string ParentMessageID { get; set; }
        public bool DisplayToPublic { get; set; }
        public bool EmailCopyToSender { get; set; }
        public List<MessageMediaType> MessageMediaTypes { get; set; }
        public List<string> RecipientIDs { get; set; }
        public string Body { get; set; }
        public AddMemberMessageRTQResponse ApiResponse { get; set; }

        public AddMemberMessageRTQRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<AddMemberMessageRTQResponse> Execute(string body)
        {
            Body = body;
            Context.SetApi(EbayAPICodeType.Trading, "AddMemberMessageRTQ");

            // The four fixed keys are always added, so ParentMessageID and both flags must be set
            // before Execute. A ParentMessageID that was never set still goes into the dictionary,
            // as a null value.
            var content = new Dictionary<string, object> { { "body", body }, { "parentMessageId", ParentMessageID }, { "displayToPublic", DisplayToPublic }, { "emailCopyToSender", EmailCopyToSender } };
            // The recipient and media keys are added only when their lists are non-null. An empty
            // list is still added.
            if (RecipientIDs != null)
            {
                content.Add("recipientId", RecipientIDs);
            }
            if (MessageMediaTypes != null)
            {
                content.Add("messageMedia", MessageMediaTypes);
            }
            Context.Content = content;
            await RequestApi();
            // Success is true whenever the await returns, because nothing in the reply is
            // inspected.
            ApiResponse = new AddMemberMessageRTQResponse { Success = true };
            return ApiResponse;
        }
    }

    public class AddMemberMessageRTQResponse : EbayApiResponse
    {
        public bool Success { get; set; }
    }

}
