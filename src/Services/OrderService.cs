/*
 * Keeps each order of the current account as a JSON row in SQLite and mirrors those rows into
 * Orders, which is changed only inside OrdersLock. SetOrders is the single write path: it commits
 * the rows first and only then adds or refreshes the matching entries in Orders. SynchronizeOrders
 * pages through the back-end, copies local fields from the stored copy of each order, and writes
 * each page through SetOrders. OrderUpdateTime moves forward only when every page was stored.
 * GetOrder and LoadOrders report errors instead of throwing, and return null or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services.API;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Http;

namespace rensatro.Services
{
    /// <summary>
    /// The orders of the current account: kept in rensatro.db (table orders, one JSON document per
    /// order) and shown as rows in Orders, which the orders view and the dashboard read.
    /// </summary>
    public static class OrderService
    {
        #region Properties
        /// <summary>
        /// Lock for Orders; the orders view registers it for collection synchronization.
        /// </summary>
        public static readonly object OrdersLock = new();

        /// <summary>
        /// SetOrders and LoadOrders change this collection only while holding OrdersLock, and
        /// anything else that changes it should do the same.
        /// </summary>
        public static ObservableCollection<OrderRowType> Orders { get; set; } = new();

        public static int OrderViewCount { get; set; }

        public static OrderServer OrderAPI { get; } = new OrderServer();

        public static ShippinglabelServer ShippinglabelAPI { get; } = new ShippinglabelServer();

        /// <summary>
        /// Page size of the back-end order sync.
        /// </summary>
        private const int SyncPageSize = 200;
        #endregion

        #region Local store
        /// <summary>
        /// Runs CREATE TABLE IF NOT EXISTS on every open, so a new database works on first use. The
        /// caller owns the returned connection and disposes it.
        /// </summary>
        private static SqliteConnection OpenConnection()
        {
            SqliteConnection conn = Database.NewConnection(DataBaseCodeType.Rensatro);
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // The key pairs the order with the account, so one order ID can have a row under
                // each account. INSERT OR REPLACE in SetOrders overwrites the row for the same
                // pair.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS orders (order_id TEXT NOT NULL, account_id INTEGER NOT NULL, created_time TEXT, order_data TEXT, PRIMARY KEY (order_id, account_id))";
                cmd.ExecuteNonQuery();
            }

            return conn;
        }

        /// <summary>
        /// The stored order of the current account, or null if there is none.
        /// </summary>
        public static RensatroOrderType GetOrder(string orderId)
        {
            try
            {
                using (SqliteConnection conn = OpenConnection())
                using (SqliteCommand cmd = new("SELECT order_data FROM orders WHERE order_id = @OrderID AND account_id = @AccountID", conn))
                {
                    // A null ID is bound as SQL NULL, and `order_id = NULL` never matches, so a
                    // null ID returns null.
                    cmd.Parameters.AddWithValue("@OrderID", orderId ?? (object)DBNull.Value);
                    cmd.Parameters.AddWithValue("@AccountID", UserData.AccountInformation.AccountID);

                    // ExecuteScalar gives null when no row matches and DBNull when order_data is
                    // NULL. Neither is a string, so both cases return null.
                    if (cmd.ExecuteScalar() is not string data)
                    {
                        return null;
                    }

                    return JsonConvert.DeserializeObject<RensatroOrderType>(data);
                }
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return null;
            }
        }

        /// <summary>
        /// Stores the order for the current account and adds or refreshes its row in Orders.
        /// </summary>
        public static bool SetOrder(RensatroOrderType order)
        {
            return SetOrders(new List<RensatroOrderType> { order });
        }

        /// <summary>
        /// All rows go in one transaction. If any insert fails, the whole batch is rolled back,
        /// Orders is left untouched, and the method returns false. An empty list commits nothing
        /// and returns true.
        /// </summary>
        public static bool SetOrders(List<RensatroOrderType> orders)
        {
            using (SqliteConnection conn = OpenConnection())
            using (SqliteTransaction transaction = conn.BeginTransaction())
            {
                try
                {
                    using (SqliteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "INSERT OR REPLACE INTO orders (order_id, account_id, created_time, order_data) VALUES (@OrderID, @AccountID, @CreatedTime, @OrderData)";
                        cmd.Parameters.Add("@OrderID", SqliteType.Text);
                        cmd.Parameters.Add("@AccountID", SqliteType.Integer);
                        cmd.Parameters.Add("@CreatedTime", SqliteType.Text);
                        cmd.Parameters.Add("@OrderData", SqliteType.Text);

                        foreach (RensatroOrderType order in orders)
                        {
                            cmd.Parameters["@OrderID"].Value = order.OrderID;
                            cmd.Parameters["@AccountID"].Value = UserData.AccountInformation.AccountID;
                            // The "o" format is fixed-width, so sorting the text in LoadOrders
                            // follows time order for values of the same DateTimeKind. Without an
                            // EbayOrder the column is NULL, and such rows are skipped on load
                            // anyway.
                            cmd.Parameters["@CreatedTime"].Value = order.EbayOrder?.CreatedTime.ToString("o") ?? (object)DBNull.Value;
                            cmd.Parameters["@OrderData"].Value = JsonConvert.SerializeObject(order);
                            cmd.ExecuteNonQuery();
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    ReportError(ex);
                    return false;
                }
            }

            lock (OrdersLock)
            {
                foreach (RensatroOrderType order in orders)
                {
                    // Rows are matched by OrderID alone. This works because LoadOrders fills
                    // Orders with the current account's orders only.
                    OrderRowType row = Orders.FirstOrDefault(x => x.OrderID == order.OrderID);
                    if (row == null)
                    {
                        Orders.Add(order.GetConvertedColumnType(new OrderRowType()));
                    }
                    else
                    {
                        // The existing row object is refilled in place and then notified, so views
                        // bound to it see the new values.
                        order.GetConvertedColumnType(row);
                        row.UpdatePropertyChanged();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills Orders with the stored orders of the current account, newest first.
        /// </summary>
        public static void LoadOrders()
        {
            // Rows are collected outside the lock. If reading fails partway, the rows read so far
            // still replace Orders. A failure before the first row leaves Orders empty.
            var rows = new List<OrderRowType>();

            try
            {
                using (SqliteConnection conn = OpenConnection())
                using (SqliteCommand cmd = new("SELECT order_data FROM orders WHERE account_id = @AccountID ORDER BY created_time DESC", conn))
                {
                    cmd.Parameters.AddWithValue("@AccountID", UserData.AccountInformation.AccountID);
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var order = JsonConvert.DeserializeObject<RensatroOrderType>(reader.GetString(0));
                            if (order?.EbayOrder != null)
                            {
                                rows.Add(order.GetConvertedColumnType(new OrderRowType()));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }

            lock (OrdersLock)
            {
                Orders.Clear();
                rows.ForEach(Orders.Add);
            }
        }
        #endregion

        #region Back-end
        /// <summary>
        /// Fetches the orders changed since the account's last order update from the back-end, page
        /// by page, and stores them. Returns the number of orders received.
        /// </summary>
        public static async Task<int> SynchronizeOrders()
        {
            var since = UserData.AccountInformation.OrderUpdateTime;
            // The stored time is treated as UTC whatever its Kind, then turned into Unix seconds
            // and clamped at 0. A default DateTime.MinValue gives a negative value, so it becomes
            // 0 and the whole order history is requested.
            int lastUpdate = (int)Math.Max(0, new DateTimeOffset(DateTime.SpecifyKind(since, DateTimeKind.Utc)).ToUnixTimeSeconds());
            // The start time is taken before the first request, so orders that change while the
            // sync runs are fetched again by the next sync.
            DateTime started = DateTime.UtcNow;
            int count = 0;

            // With pages of 200 and 450 changed orders, requests use skip 0, 200 and 400. They
            // return 200, 200 and 50 orders, and the short third page ends the loop with count
            // 450. With exactly 400 orders, a fourth request returns an empty page, which ends the
            // loop.
            for (int skip = 0; ; skip += SyncPageSize)
            {
                var (_, orders) = await ApiClient.SendRequest<List<OrderType>>(OrderAPI.GetServerOrders(lastUpdate, SyncPageSize, skip));
                if (orders == null || orders.Count == 0)
                {
                    break;
                }

                var converted = orders.Select(x =>
                {
                    var order = new RensatroOrderType(x);
                    order.InitTransactionValues();
                    return order;
                }).ToList();

                // Private notes, shipment labels and row colours are local data and stay.
                foreach (RensatroOrderType order in converted)
                {
                    // GetOrder opens a separate connection for each order in the page.
                    RensatroOrderType stored = GetOrder(order.OrderID);
                    if (stored != null)
                    {
                        order.PrivateNotes = stored.PrivateNotes;
                        order.Shipment = stored.Shipment;
                        order.RowColor = stored.RowColor;
                    }
                }

                // On a storage failure the method returns the count so far without saving a new
                // OrderUpdateTime, so the next sync starts again from the old time. Pages already
                // stored are simply replaced then.
                if (!SetOrders(converted))
                {
                    return count;
                }

                count += orders.Count;
                if (orders.Count < SyncPageSize)
                {
                    break;
                }
            }

            // This is reached only after the loop ends normally, meaning every page was stored.
            UserData.AccountInformation.OrderUpdateTime = started;
            UserData.AccountInformation.Save();
            return count;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Kept apart so that the methods above name no WPF type.
        /// </summary>
        private static void ReportError(Exception exception)
        {
            App.CaptureException(exception);
        }
        #endregion
    }
}
