/*
 * Sends a ReviseMyMessagesFolders Trading call with the operation given to Execute and, when they
 * were set beforehand, the FolderId and Name properties. The reply is not read; Success is set
 * true once RequestApi returns.
 */
using rensatro.Models.Ebay.Trading;

namespace rensatro.Services.Http.Ebay.Request;

/**
 * Initialize
 * Execute
 * Return
 */

public class ReviseMyMessagesFoldersRequest : EbayApiRequest
{
    public long? FolderId { get; set; }

    public string? Name { get; set; }

    public MyMessagesFolderOperationCodeType Operation { get; set; }

    public ReviseMyMessagesFoldersResponse ApiResponse { get; set; }

    public ReviseMyMessagesFoldersRequest(RequestContext context)
    {
        this.Context = context;
    }

    /*
     * API Call
     */

    public async Task<ReviseMyMessagesFoldersResponse> Execute(MyMessagesFolderOperationCodeType operation)
    {
        this.Operation = operation;

        Context.SetApi(EbayAPICodeType.Trading, "ReviseMyMessagesFolders");
        Dictionary<string, object> content = new Dictionary<string, object>()
        {
            { "operation", Operation.ToString() }
        };

        // FolderId and Name are left out of the body when null, so each operation sends only the
        // fields that were set.
        if (FolderId != null)
        {
            content.Add("folderId", FolderId);
        }

        if (Name != null)
        {
            content.Add("name", Name);
        }

        Context.Content = content;

        await this.RequestApi();
        this.ApiResponse = new ReviseMyMessagesFoldersResponse { Success = true };
        return this.ApiResponse;
    }
}

public class ReviseMyMessagesFoldersResponse : EbayApiResponse
{
    public bool Success { get; set; }
}
