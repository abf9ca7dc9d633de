/*
 * Sends a SetStorePreferences Trading call built only from the nullable properties set on the
 * request before Execute. Each property is added to the body only when it is not null, and with
 * nothing set an empty body is sent. The reply is not read; Success is set true once RequestApi
 * returns.
 */
namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class SetStorePreferencesRequest : EbayApiRequest
{
    public bool? OnVacation { get; set; }

    public bool? MessageItem { get; set; }

    public bool? MessageStore { get; set; }

    public bool? DisplayMessageStoreCustomText { get; set; }

    public DateTime? ReturnDate { get; set; }

    public string? MessageStoreCustomText { get; set; }

	public SetStorePreferencesResponse ApiResponse { get; set; }

    public SetStorePreferencesRequest(RequestContext context)
    {
        this.Context = context;
    }

    public async Task<SetStorePreferencesResponse> Execute()
    {
        Context.SetApi(EbayAPICodeType.Trading, "SetStorePreferences");
        Dictionary<string, object> content = new Dictionary<string, object>();

        if (OnVacation != null)
        {
            content.Add("onVacation", OnVacation);
        }

        if (MessageItem != null)
        {
            content.Add("messageItem", MessageItem);
        }

        if (MessageStore != null)
        {
            content.Add("messageStore", MessageStore);
        }

        if (DisplayMessageStoreCustomText != null)
        {
            content.Add("displayMessageStoreCustomText", DisplayMessageStoreCustomText);
        }

        if (MessageStoreCustomText != null)
        {
            // The custom text is added on its own null check; the code does not tie it to
            // DisplayMessageStoreCustomText.
            content.Add("messageStoreCustomText", MessageStoreCustomText);
        }

        if (ReturnDate != null)
        {
            // ReturnDate is added as a DateTime value, and its text form is left to whatever
            // serializes Context.Content.
            content.Add("returnDate", ReturnDate);
        }

        Context.Content = content;

        await this.RequestApi();
        this.ApiResponse = new SetStorePreferencesResponse { Success = true };
        return this.ApiResponse;
    }
}

public class SetStorePreferencesResponse : EbayApiResponse
{
    public bool Success { get; set; }
}
