using System.Collections.Concurrent;
using System.IO;
using Microsoft.Data.Sqlite;

namespace rensatro.Services.DB
{
    /// <summary>
    /// Opens the SQLite databases in Caching.DatabasePath. Each connection is returned open, and
    /// the tables it needs are created first if they are missing.
    /// </summary>
    public static class Database
    {
        #region Schema

        /// <summary>
        /// data.db: the local items, item folders, CSV profiles and scheduled CSV exports. The
        /// folder columns keep this order, because folder is written with a positional INSERT.
        /// </summary>
        private const string DataSchema = @"
            CREATE TABLE IF NOT EXISTS folder (account_id INTEGER PRIMARY KEY, folder_data TEXT, folder_mapping TEXT);
            CREATE TABLE IF NOT EXISTS csv_profile (profile_id TEXT PRIMARY KEY, profile_data TEXT);
            CREATE TABLE IF NOT EXISTS csv_export_operation (id TEXT PRIMARY KEY, data TEXT);
            CREATE TABLE IF NOT EXISTS item (item_id TEXT PRIMARY KEY, account_id INTEGER, item_status TEXT, item_data TEXT, last_update TEXT);";

        /// <summary>
        /// rensatro.db: the settings, grid layouts, users, their eBay accounts and the feedback
        /// cache. An ebay_account row belongs to a user and goes with it when the user is deleted
        /// (foreign keys on). The user '0' is the default user and is always there.
        /// </summary>
        private const string RensatroSchema = @"
            CREATE TABLE IF NOT EXISTS settings (settings_id INTEGER PRIMARY KEY, settings_data TEXT);
            CREATE TABLE IF NOT EXISTS grid_settings (grid_type TEXT PRIMARY KEY, grid_data TEXT);
            CREATE TABLE IF NOT EXISTS user (user_id TEXT PRIMARY KEY, rensatro_token TEXT, rensatro_token_expiration_time TEXT, subscription_status TEXT, notification_update_time TEXT, apps_status TEXT, user_data TEXT);
            CREATE TABLE IF NOT EXISTS ebay_account (account_id INTEGER PRIMARY KEY, user_id TEXT REFERENCES user(user_id) ON DELETE CASCADE, default_account INTEGER, ebay_user_name TEXT, eias_token TEXT, site TEXT, is_active INTEGER, token_is_active INTEGER, token_expiration_time TEXT, item_time TEXT, account_settings TEXT, account_data TEXT, account_information TEXT);
            CREATE TABLE IF NOT EXISTS feedback (feedback_id TEXT PRIMARY KEY, account_id INTEGER, comment_type TEXT, comment_text TEXT, item_title TEXT, commenting_user TEXT, commenting_user_score INTEGER, item_price_value REAL, item_price_currency_id TEXT, comment_time TEXT, feedback_data TEXT);
            INSERT OR IGNORE INTO user (user_id) VALUES ('0');";

        /// <summary>
        /// ebay.db: the eBay details and categories of each site (EbayDetails).
        /// </summary>
        private const string EbaySchema = @"
            CREATE TABLE IF NOT EXISTS ebay_details (site_id INTEGER PRIMARY KEY, details_data TEXT, category_data TEXT, last_update TEXT);";

        /// <summary>
        /// The database files whose tables were created by this process; the schema runs once per
        /// file, so later connections take no write lock for it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> CreatedFiles = new();

        #endregion

        #region Methods

        /// <summary>
        /// Returns the file name of a database.
        /// </summary>
        private static string GetFileName(DataBaseCodeType type)
        {
            return type switch
            {
                DataBaseCodeType.Rensatro => "rensatro.db",
                DataBaseCodeType.Ebay => "ebay.db",
                _ => "data.db"
            };
        }

        /// <summary>
        /// Opens a connection to the database and creates its missing tables. The caller
        /// disposes the connection.
        /// </summary>
        public static SqliteConnection NewConnection(DataBaseCodeType type)
        {
            Directory.CreateDirectory(Caching.DatabasePath);

            string file = Path.Combine(Caching.DatabasePath, GetFileName(type));
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = file
            };

            var connection = new SqliteConnection(builder.ToString());
            connection.Open();

            if (CreatedFiles.ContainsKey(file))
            {
                return connection;
            }

            string schema = type switch
            {
                DataBaseCodeType.Rensatro => RensatroSchema,
                DataBaseCodeType.Ebay => EbaySchema,
                _ => DataSchema
            };

            using (var command = connection.CreateCommand())
            {
                command.CommandText = schema;
                command.ExecuteNonQuery();
            }

            CreatedFiles[file] = true;
            return connection;
        }

        #endregion
    }
}
