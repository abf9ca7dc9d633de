using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Carries only a success flag, set once the call has gone through without an error.
    /// </summary>
    public class AddMemberMessageAAQToPartnerResponse : EbayApiResponse
    {
        public bool Success { get; set; }
    }
}
