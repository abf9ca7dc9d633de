using rensatro.Models;

namespace rensatro.Services.Data
{
    /// <summary>
    ///     Contains data about the current user.
    /// </summary>
    public static class UserData
    {
        #region Constructors

        /// <summary>
        ///     Initializes static members of the <see cref="UserData" /> class.
        /// </summary>
        static UserData()
        {
            // Both holders start as empty objects so readers never see null before login. Logout
            // replaces them with new empty instances instead of setting them to null.
            UserInformation = new UserInformation();
            AccountInformation = new ConnectedAccountInformation();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the account information.
        /// </summary>
        /// <value>The user information.</value>
        public static UserInformation UserInformation { get; set; }

        /// <summary>
        ///     Gets or sets the main ebay account information.
        /// </summary>
        /// <value>The eBay account information.</value>
        public static ConnectedAccountInformation AccountInformation { get; set; }
        #endregion
    }
}
