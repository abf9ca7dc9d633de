using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models
{
    /// <summary>
    /// An eBay account connected to the user's rensatro account, as the server returns it
    /// (/v2/user/accounts, /v2/ebay/account-details/token).
    /// </summary>
    [Serializable]
    public class AccountType
    {
        public int AccountId { get; set; }
        public bool IsActive { get; set; }
        public AccountEbayType Ebay { get; set; }
    }

    [Serializable]
    public class AccountEbayType
    {
        public string UserName { get; set; }
        public string EiasToken { get; set; }
        public SiteCodeType Site { get; set; }
        public AccountTokenDetailsType TokenDetails { get; set; }
    }

    /// <summary>
    /// Whether the eBay token still works, and when it runs out.
    /// </summary>
    [Serializable]
    public class AccountTokenDetailsType
    {
        public bool IsActive { get; set; }
        public AccountTokenType Token { get; set; }
    }

    [Serializable]
    public class AccountTokenType
    {
        public DateTime ExpirationTime { get; set; }
    }
}
