/*
 * Sends a ReviseMyMessages Trading call for the given message ids. Read, replied, flagged and
 * folder settings are added only for the properties set on the request before Execute is called.
 * No reply body is parsed, and the response only reports Success.
 */
namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class ReviseMyMessagesRequest : EbayApiRequest
{
    public List<string>? MessageIds { get; set; }

    public bool? Read { get; set; }

    public bool? Flagged { get; set; }

    public bool? Replied { get; set; }

    public long? FolderId { get; set; }

    public ReviseMyMessagesResponse ApiResponse { get; set; }

    public ReviseMyMessagesRequest(RequestContext context)
    {
        this.Context = context;
    }

    /*
     * API Call
     */

    public async Task<ReviseMyMessagesResponse> Execute(List<string> messageIds)
    {
        this.MessageIds = messageIds;

        Context.SetApi(EbayAPICodeType.Trading, "ReviseMyMessages");
        Dictionary<string, object> content = new Dictionary<string, object>()
        {
            { "messageIds", MessageIds }
        };

        // A property left null is omitted from the body rather than sent as null, so only the
        // chosen settings go out.
        if (this.Read != null)
        {
            content.Add("read", Read);
        }

        if (this.Replied != null)
        {
            content.Add("replied", Replied);
        }

        if (this.Flagged != null)
        {
            content.Add("flagged", Flagged);
        }

        if (this.FolderId != null)
        {
            content.Add("folderId", FolderId); 
        }

        Context.Content = content;

        await this.RequestApi();
        // Success is set true as soon as RequestApi returns, without reading anything from its
        // reply.
        this.ApiResponse = new ReviseMyMessagesResponse { Success = true };
        return this.ApiResponse;
    }
}

public class ReviseMyMessagesResponse : EbayApiResponse
{
    public bool Success { get; set; }
}
