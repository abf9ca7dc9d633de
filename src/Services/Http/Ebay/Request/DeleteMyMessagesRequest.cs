/*
 * Deletes the given messages through the Trading call DeleteMyMessages, sending the id list under
 * one key and reporting success once the request has been awaited.
 */
using static rensatro.Services.Data.UserData;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.Http.Ebay.Request
{
    public class DeleteMyMessagesRequest : EbayApiRequest
    {
        public List<string> MessageIds { get; set; }
        public DeleteMyMessagesResponse ApiResponse { get; set; }

        public DeleteMyMessagesRequest(RequestContext context)
        {
            Context = context;
        }

        public async Task<DeleteMyMessagesResponse> Execute(List<string> messageIds)
        {
            MessageIds = messageIds;
            Context.SetApi(EbayAPICodeType.Trading, "DeleteMyMessages");
            // The caller's list is stored and sent as the same instance, so later changes to it
            // also show in MessageIds.
            Context.Content = new Dictionary<string, object> { { "messageIds", MessageIds } };
            await RequestApi();
            // Nothing is read from the reply. Success only reflects that RequestApi returned
            // without throwing.
            ApiResponse = new DeleteMyMessagesResponse { Success = true };
            return ApiResponse;
        }
    }

    public class DeleteMyMessagesResponse : EbayApiResponse
    {
        public bool Success { get; set; }
    }
}
