/*
 * Keeps the app's settings, users, eBay accounts and grid layouts in rensatro.db. Each call opens
 * its own connection through Database.NewConnection and disposes it before returning. User and
 * account writes start from the shared UserData.UserInformation and UserData.AccountInformation
 * objects: an INSERT OR IGNORE makes sure the row exists, then one UPDATE writes only the columns
 * the selector picks, both inside one transaction. Reads work the other way round: they
 * deserialize the JSON column first and then let the separate columns override what it held.
 * Account writes need UserData to hold a current user and a non-zero AccountID.
 */
using System;
using System.IO;
using System.Text;
using rensatro.Models;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.DB;
using rensatro.Services.Ebay;
using rensatro.Services.Utils;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.UI.Xaml.Grid;

namespace rensatro.Services.Data
{
    /// <summary>
    /// Stores the settings, the user, the eBay accounts and the grid layouts in rensatro.db.
    /// Each part of the user and the account that a selector names has a column of its own; the
    /// rest of the object is kept as JSON beside it.
    /// </summary>
    public class ManageCoreData
    {
        #region Settings

        /// <summary>
        /// Writes the settings (without AccountSettings, which goes with the account).
        /// </summary>
        public void SetSettings(Settings settings)
        {
            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteCommand command = connection.CreateCommand();
            // There is only ever one settings row, id 0. INSERT OR REPLACE overwrites it whole,
            // and a null JSON result is passed as DBNull so the column becomes SQL NULL.
            command.CommandText = "INSERT OR REPLACE INTO settings (settings_id, settings_data) VALUES (0, @Data)";
            command.Parameters.AddWithValue("@Data", Utilities.ConvertObjectToJson(settings, "Settings") ?? (object)DBNull.Value);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the stored settings; with none stored, every group holds its defaults.
        /// </summary>
        public Settings GetSettings()
        {
            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT settings_data FROM settings WHERE settings_id = 0";

            // ExecuteScalar gives null when there is no row and DBNull when the column is NULL.
            // The "as string" cast turns both into null, so both fall to the defaults below.
            var data = command.ExecuteScalar() as string;
            if (string.IsNullOrEmpty(data))
            {
                return new Settings();
            }

            // The deserializer can still return null, for example for the JSON text "null", so the
            // defaults are the fallback here too.
            return JsonConvert.DeserializeObject<Settings>(data, Utilities.JsonSerializerDefaultSettings) ?? new Settings();
        }

        #endregion

        #region User

        /// <summary>
        /// Writes the current user (UserData.UserInformation): the part the selector names into its
        /// column, and the whole object as user_data.
        /// </summary>
        public void SetUserInformation(UserInformationSelectorCodeType selector)
        {
            // Whatever the shared current user holds at the moment of this call is what gets
            // written.
            UserInformation user = UserData.UserInformation;

            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteTransaction transaction = connection.BeginTransaction();
            using SqliteCommand command = connection.CreateCommand();

            // user_id is a TEXT column, so the int is stored as text, e.g. 5 becomes "5", in the
            // same form as the default user '0'.
            command.Parameters.AddWithValue("@UserID", user.UserID.ToString());
            command.Parameters.AddWithValue("@UserData", Utilities.ConvertObjectToJson(user, "UserID: " + user.UserID) ?? (object)DBNull.Value);

            // Makes sure the row exists so the UPDATE below always finds it. For an existing row
            // this does nothing. Running both in one transaction means a reader sees either both
            // steps or neither.
            command.CommandText = "INSERT OR IGNORE INTO user (user_id) VALUES (@UserID)";
            command.ExecuteNonQuery();

            // Every branch writes user_data along with its own column, so the JSON copy keeps up
            // with the column that changed.
            switch (selector)
            {
                case UserInformationSelectorCodeType.RensatroToken:
                    // The token and its expiration are written together. GetUserInformation reads
                    // the expiration only when a token is present.
                    command.CommandText = "UPDATE user SET rensatro_token = @Token, rensatro_token_expiration_time = @Expires, user_data = @UserData WHERE user_id = @UserID";
                    command.Parameters.AddWithValue("@Token", user.RensatroToken ?? (object)DBNull.Value);
                    command.Parameters.AddWithValue("@Expires", user.RensatroTokenExpirationTime);
                    break;
                case UserInformationSelectorCodeType.SubscriptionStatus:
                    command.CommandText = "UPDATE user SET subscription_status = @Subscription, user_data = @UserData WHERE user_id = @UserID";
                    // The subscription is stored as JSON in a column of its own.
                    // GetUserInformation reads it back with ReadJson and prefers it over the copy
                    // inside user_data.
                    command.Parameters.AddWithValue("@Subscription", Utilities.ConvertObjectToJson(user.SubscriptionStatus) ?? (object)DBNull.Value);
                    break;
                case UserInformationSelectorCodeType.AppStatus:
                    command.CommandText = "UPDATE user SET apps_status = @Apps, user_data = @UserData WHERE user_id = @UserID";
                    command.Parameters.AddWithValue("@Apps", Utilities.ConvertObjectToJson(user.AppsStatus) ?? (object)DBNull.Value);
                    break;
                // Any selector not named above lands here and writes the notification time.
                default:
                    command.CommandText = "UPDATE user SET notification_update_time = @Time, user_data = @UserData WHERE user_id = @UserID";
                    command.Parameters.AddWithValue("@Time", user.NotificationUpdateTime);
                    break;
            }

            // Only the parameters added in the chosen branch are used by the UPDATE. The shared
            // @UserID and @UserData serve every branch.
            command.ExecuteNonQuery();
            transaction.Commit();
        }

        /// <summary>
        /// Reads the stored user: the signed-in one when loggedIn is set, otherwise the default
        /// user '0'. Returns null when no such user is stored.
        /// </summary>
        public UserInformation GetUserInformation(bool loggedIn)
        {
            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteCommand command = connection.CreateCommand();
            // For a signed-in user, takes the non-default row with the highest rowid, which is the
            // one inserted most recently. INSERT OR IGNORE keeps an existing row's rowid, so
            // rewriting a user does not move it to the top.
            command.CommandText = loggedIn
                ? "SELECT * FROM user WHERE user_id != '0' ORDER BY rowid DESC LIMIT 1"
                : "SELECT * FROM user WHERE user_id = '0'";

            using SqliteDataReader reader = command.ExecuteReader();
            // With loggedIn false there is normally a row, because the rensatro.db schema inserts
            // user '0' whenever this process creates the tables.
            if (!reader.Read())
            {
                return null;
            }

            // The JSON is the starting point. The column values below override it where they are
            // set.
            var user = ReadJson<UserInformation>(reader["user_data"]) ?? new UserInformation();
            // user_id holds text, so it is parsed back to the int UserID.
            user.UserID = int.Parse(reader["user_id"].ToString());

            // A NULL column comes back as DBNull, which fails the "is string" test, so the value
            // from the JSON stays in place.
            if (reader["rensatro_token"] is string token)
            {
                user.RensatroToken = token;
                user.RensatroTokenExpirationTime = DateTime.Parse(reader["rensatro_token_expiration_time"].ToString());
            }

            if (reader["notification_update_time"] is string time)
            {
                user.NotificationUpdateTime = DateTime.Parse(time);
            }

            // A NULL or empty column gives null here, and the value from the JSON is kept.
            user.SubscriptionStatus = ReadJson<SubscriptionType>(reader["subscription_status"]) ?? user.SubscriptionStatus;
            user.AppsStatus = ReadJson<ConnectedAppsType>(reader["apps_status"]) ?? user.AppsStatus;
            return user;
        }

        #endregion

        #region Account

        /// <summary>
        /// Writes the current account (UserData.AccountInformation): the part the selector names
        /// into its columns (All: every column), and the rest of the object as
        /// account_information. AccountSettings comes from SettingsHelper.Settings.
        /// </summary>
        public void SetAccountInformation(AccountInformationSelectorCodeType selector)
        {
            // Works on the shared current account. Its state at the time of the call is what gets
            // stored.
            ConnectedAccountInformation account = UserData.AccountInformation;
            bool all = selector == AccountInformationSelectorCodeType.All;

            // Before an account is loaded (the first sign-in, after a logout) there is none to store.
            if (account.AccountID == 0)
            {
                return;
            }

            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteTransaction transaction = connection.BeginTransaction();
            using SqliteCommand command = connection.CreateCommand();

            command.Parameters.AddWithValue("@AccountID", account.AccountID);
            // The account row is owned by the current user's id, stored as text to match user_id
            // in the user table.
            command.Parameters.AddWithValue("@UserID", UserData.UserInformation.UserID.ToString());

            // ExecuteNonQuery returns 1 when the row was inserted and 0 when it already existed. A
            // first write of an account therefore takes the full path, even if the selector was,
            // say, AccountSettings.
            command.CommandText = "INSERT OR IGNORE INTO ebay_account (account_id, user_id) VALUES (@AccountID, @UserID)";
            // A new row is written in full.
            all |= command.ExecuteNonQuery() > 0;

            // These two columns are written whatever the selector. The other clauses below are
            // appended to this list.
            var columns = new StringBuilder("account_information = @Information, item_time = @ItemTime");
            command.Parameters.AddWithValue("@Information", GetAccountInformationJson(account) ?? (object)DBNull.Value);
            command.Parameters.AddWithValue("@ItemTime", account.ItemUpdateTime);

            // For example, selector EbayUserToken on an existing row sets account_information,
            // item_time, token_is_active and token_expiration_time, and nothing more.
            if (all)
            {
                columns.Append(", user_id = @UserID, default_account = @Default, ebay_user_name = @UserName, eias_token = @EiasToken, is_active = @IsActive");
                command.Parameters.AddWithValue("@Default", account.DefaultAccount);
                command.Parameters.AddWithValue("@UserName", account.EbayUserName ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@EiasToken", account.EiasToken ?? (object)DBNull.Value);
                command.Parameters.AddWithValue("@IsActive", account.IsActive);
            }

            if (all || selector == AccountInformationSelectorCodeType.AccountSettings)
            {
                columns.Append(", account_settings = @Settings");
                // The settings are taken from SettingsHelper.Settings, not from the account
                // object.
                command.Parameters.AddWithValue("@Settings", Utilities.ConvertObjectToJson(SettingsHelper.Settings.AccountSettings) ?? (object)DBNull.Value);
            }

            if (all || selector == AccountInformationSelectorCodeType.EbayUserToken)
            {
                columns.Append(", token_is_active = @TokenIsActive, token_expiration_time = @TokenExpires");
                command.Parameters.AddWithValue("@TokenIsActive", account.UserTokenIsActive);
                command.Parameters.AddWithValue("@TokenExpires", account.UserTokenExpirationTime);
            }

            if (all || selector == AccountInformationSelectorCodeType.AccountData)
            {
                columns.Append(", account_data = @Data");
                command.Parameters.AddWithValue("@Data", Utilities.ConvertObjectToJson(account.AccountData, "AccountID: " + account.AccountID) ?? (object)DBNull.Value);
            }

            // The column names come only from the fixed strings above, and every value goes in as
            // a parameter.
            command.CommandText = "UPDATE ebay_account SET " + columns + " WHERE account_id = @AccountID";
            command.ExecuteNonQuery();
            transaction.Commit();
        }

        /// <summary>
        /// Inserts or updates a connected account as the back-end lists it. Only the columns the
        /// back-end knows are written; the account's settings, data and sync times stay.
        /// </summary>
        public void UpdateConnectedAccount(ConnectedAccountInformation account, SiteCodeType site)
        {
            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteTransaction transaction = connection.BeginTransaction();
            using SqliteCommand command = connection.CreateCommand();

            command.Parameters.AddWithValue("@AccountID", account.AccountID);
            command.Parameters.AddWithValue("@UserID", account.UserID.ToString());
            command.Parameters.AddWithValue("@UserName", account.EbayUserName ?? (object)DBNull.Value);
            command.Parameters.AddWithValue("@EiasToken", account.EiasToken ?? (object)DBNull.Value);
            command.Parameters.AddWithValue("@Site", site.ToString());
            command.Parameters.AddWithValue("@IsActive", account.IsActive);
            command.Parameters.AddWithValue("@TokenIsActive", account.UserTokenIsActive);
            command.Parameters.AddWithValue("@TokenExpires", account.UserTokenExpirationTime);

            // The insert result is not checked here, because the UPDATE below writes the same
            // columns whether the row is new or old.
            command.CommandText = "INSERT OR IGNORE INTO ebay_account (account_id, user_id) VALUES (@AccountID, @UserID)";
            command.ExecuteNonQuery();

            // The site is stored by its enum name. GetAccountInformation matches it against
            // SiteName.ToString() of EbayDetails.Sites. Setting user_id here moves the account to
            // the user the back-end lists.
            command.CommandText = "UPDATE ebay_account SET user_id = @UserID, ebay_user_name = @UserName, eias_token = @EiasToken, site = @Site, is_active = @IsActive, token_is_active = @TokenIsActive, token_expiration_time = @TokenExpires WHERE account_id = @AccountID";
            command.ExecuteNonQuery();

            // The user's first account from the back-end becomes the main (default) account.
            command.CommandText = "UPDATE ebay_account SET default_account = 1 WHERE account_id = @AccountID AND NOT EXISTS (SELECT 1 FROM ebay_account WHERE user_id = @UserID AND default_account = 1)";
            // Example: if the user already has account 7 with default_account 1, then for a new
            // account 9 the NOT EXISTS check fails and account 9 stays non-default.
            command.ExecuteNonQuery();
            transaction.Commit();
        }

        /// <summary>
        /// Reads the main account of a user (the default account first) and its AccountSettings;
        /// an account without stored settings gets new ones for its site. Returns null when the
        /// user has no stored account.
        /// </summary>
        public (ConnectedAccountInformation account, AccountSettings settings) GetAccountInformation(int userID)
        {
            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteCommand command = connection.CreateCommand();
            // DESC puts default_account 1 before 0 and before NULL, since SQLite sorts NULL
            // lowest. Ties go to the lowest account_id. Example: accounts 4 (0) and 9 (1) give 9.
            command.CommandText = "SELECT * FROM ebay_account WHERE user_id = @UserID ORDER BY default_account DESC, account_id LIMIT 1";
            // The int is sent as text to match the TEXT user_id column.
            command.Parameters.AddWithValue("@UserID", userID.ToString());

            using SqliteDataReader reader = command.ExecuteReader();
            // A user with no account row gets both parts as null.
            if (!reader.Read())
            {
                return (null, null);
            }

            // The JSON gives the base object; the id and the columns below override it.
            var account = ReadJson<ConnectedAccountInformation>(reader["account_information"]) ?? new ConnectedAccountInformation();
            account.AccountID = Convert.ToInt32(reader["account_id"]);
            account.UserID = userID;

            if (reader["ebay_user_name"] is string userName) account.EbayUserName = userName;
            if (reader["eias_token"] is string eiasToken) account.EiasToken = eiasToken;
            // SQLite returns INTEGER columns as long, and these flags are stored as 0 or 1, so any
            // non-zero value counts as true.
            if (reader["is_active"] is long isActive) account.IsActive = isActive != 0;
            if (reader["default_account"] is long defaultAccount) account.DefaultAccount = defaultAccount != 0;
            if (reader["token_is_active"] is long tokenIsActive) account.UserTokenIsActive = tokenIsActive != 0;
            if (reader["token_expiration_time"] is string tokenExpires) account.UserTokenExpirationTime = DateTime.Parse(tokenExpires);
            if (reader["item_time"] is string itemTime) account.ItemUpdateTime = DateTime.Parse(itemTime);

            // The order is the account_data column, then any AccountData inside the JSON, then a
            // new empty object. GetAccountInformationJson strips AccountData before storing, so
            // the middle step usually finds nothing.
            account.AccountData = ReadJson<AccountData>(reader["account_data"]) ?? account.AccountData ?? new AccountData();

            var settings = ReadJson<AccountSettings>(reader["account_settings"]);
            // A NULL site, or a name not in EbayDetails.Sites, gives null here. For example,
            // "Germany" matches the entry with SiteID 77.
            var site = EbayDetails.Sites.FirstOrDefault(x => x.SiteName.ToString() == reader["site"] as string);
            // Stored settings always win. New settings are built only when none are stored and the
            // site is known. Otherwise settings stays null while the account is still returned.
            if (settings == null && site != null)
            {
                settings = new AccountSettings { SiteID = site.SiteID, Site = site.SiteName };
            }

            return (account, settings);
        }

        #endregion

        #region Grids

        /// <summary>
        /// Stores the layout of a grid (its columns and sorting, see DataGridHelper).
        /// </summary>
        public void SaveGridSettings(SfDataGrid grid, GridTypeCodeType type)
        {
            // The layout is serialized into memory first and saved as UTF-8 text. InitGridSettings
            // reverses this with Encoding.UTF8.GetBytes.
            using var stream = new MemoryStream();
            grid.Serialize(stream, DataGridHelper.SerializationOptions);

            using SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro);
            using SqliteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT OR REPLACE INTO grid_settings (grid_type, grid_data) VALUES (@Type, @Data)";
            command.Parameters.AddWithValue("@Type", type.ToString());
            command.Parameters.AddWithValue("@Data", Encoding.UTF8.GetString(stream.ToArray()));
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Restores the stored layout of a grid. A grid with no stored layout keeps its own; a
        /// layout that cannot be read is reported and dropped.
        /// </summary>
        public void InitGridSettings(SfDataGrid grid, GridTypeCodeType type)
        {
            // The try covers both the database read and the deserialize, so a failure in either is
            // reported and does not reach the caller.
            try
            {
                string data;
                // The connection is disposed before the grid is touched, so it is not held open
                // while the layout is applied.
                using (SqliteConnection connection = Database.NewConnection(DataBaseCodeType.Rensatro))
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT grid_data FROM grid_settings WHERE grid_type = @Type";
                    command.Parameters.AddWithValue("@Type", type.ToString());
                    data = command.ExecuteScalar() as string;
                }

                // No row, or an empty one, leaves the grid's current layout as it is.
                if (string.IsNullOrEmpty(data))
                {
                    return;
                }

                using var stream = new MemoryStream(Encoding.UTF8.GetBytes(data));
                grid.Deserialize(stream, DataGridHelper.DeserializationOptions);
            }
            catch (Exception exception)
            {
                // The grid type is attached to the exception so the report shows which layout
                // failed. Nothing is rethrown.
                exception.Data.Add("grid_type", type.ToString());
                App.CaptureException(exception);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The account as JSON without AccountData, which has a column of its own.
        /// </summary>
        private static string GetAccountInformationJson(ConnectedAccountInformation account)
        {
            // The JSON is built with the same default settings used elsewhere. The key removed
            // below has to match the property name as those settings write it, or AccountData
            // would stay in the JSON.
            var json = JObject.FromObject(account, JsonSerializer.Create(Utilities.JsonSerializerDefaultSettings));
            json.Remove("accountData");
            return json.ToString(Formatting.None);
        }

        /// <summary>
        /// Turns a reader value into T. DBNull, any other non-string value, or an empty string
        /// gives null without calling the deserializer.
        /// </summary>
        private static T ReadJson<T>(object value) where T : class
        {
            return value is string json && json != ""
                ? JsonConvert.DeserializeObject<T>(json, Utilities.JsonSerializerDefaultSettings)
                : null;
        }

        #endregion
    }
}
