using rensatro.Models.Ebay;
using static rensatro.Services.Data.UserData;

namespace rensatro.Services.Http.Ebay.Request
{
    /// <summary>
    /// Carries only a success flag; the shown code never sets it, so it stays false unless set
    /// elsewhere.
    /// </summary>
    public class AddMemberMessageAAQToPartnerResponse : EbayApiResponse
    {
        public bool Success { get; set; }
    }
}
