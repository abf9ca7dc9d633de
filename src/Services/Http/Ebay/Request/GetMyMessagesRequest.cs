/*
 * Fetches a single message by id through the Trading call GetMyMessages by sending a one-element
 * id list. The response always carries the requested id. When the server returns messages, the
 * first becomes Message with its Content cleared, and MessageExists is set.
 */
using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class GetMyMessagesRequest : EbayApiRequest
    {
        public string MessageId { get; set; }
        public GetMyMessagesResponse ApiResponse { get; set; }

        public GetMyMessagesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<GetMyMessagesResponse> Execute(string messageId)
        {
            MessageId = messageId;

            Context.SetApi(EbayAPICodeType.Trading, "GetMyMessages");
            // The single id is wrapped in a new list because the messageIds key takes a list. A
            // null messageId becomes a list holding one null.
            Context.Content = new Dictionary<string, object> { { "messageIds", new List<string> { MessageId } } };

            // Only the first matching message is used; an empty or missing list leaves
            // MessageExists false.
            var messages = await this.RequestApi<List<MyMessagesMessageType>>();
            ApiResponse = new GetMyMessagesResponse { MessageId = messageId };
            if (messages != null && messages.Any())
            {
                ApiResponse.Message = messages.FirstOrDefault();
                ApiResponse.Message.Content = null; //don't set this. use each message saved separately. resource intensive.
                ApiResponse.MessageExists = true;
            }

            return ApiResponse;
        }
    }

    public class GetMyMessagesResponse : EbayApiResponse
    {
        public string MessageId { get; set; }

        public MyMessagesMessageType Message { get; set; }

        public bool MessageExists { get; set; }
    }
}
