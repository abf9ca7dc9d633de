/*
 * Keeps the signed-in user's state in step with the server API and keeps per-account folder data
 * in the local SQLite data database. The network methods fetch through ApiClient, copy the answer
 * onto the shared UserData.UserInformation or UserData.AccountInformation objects, and persist it
 * with a Save call whose selector names the part being stored. Only UpdateRensatroToken reports an
 * outcome, as a bool; the other network methods end quietly on failure. UpdateRensatroToken sets
 * the user ID on a first sign-in, and the other methods then use it, for example when stamping
 * connected accounts. The folder methods read and write one JSON row per account and rethrow after
 * capturing.
 */
namespace rensatro.Services.Data;

using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Models.Shippinglabel;
using rensatro.Services.Utils;
using System.Dynamic;
using System.Reflection;
using DB;
using Http;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

/// <summary>
/// Holds no fields of its own; every method works on the shared UserData, SettingsHelper and App
/// state, so calls from different places see and change the same objects.
/// </summary>
public class ManageClientData
{
    public async Task UpdateConnectedAccounts()
    {
        try
        {
            // Each returned account is written through UpdateConnectedAccount together with its
            // site; any failure, including a missing nested Ebay field, is reported and not
            // rethrown, so the refresh never interrupts the caller.
            var (_, result) = await ApiClient.Get<List<AccountType>>("/v2/user/accounts");
            foreach (var newAccount in result)
            {
                // Accounts are written one at a time as the loop goes. If a later account fails,
                // the ones before it stay written. Each one is stamped with the signed-in user's
                // ID, not an ID from the response.
                ManageData.Core.UpdateConnectedAccount(
                    new ConnectedAccountInformation
                    {
                        AccountID = newAccount.AccountId,
                        UserTokenExpirationTime = newAccount.Ebay.TokenDetails.Token.ExpirationTime,
                        UserTokenIsActive = newAccount.Ebay.TokenDetails.IsActive,
                        EiasToken = newAccount.Ebay.EiasToken,
                        UserID = UserData.UserInformation.UserID,
                        IsActive = newAccount.IsActive,
                        EbayUserName = newAccount.Ebay.UserName
                    },
                    newAccount.Ebay.Site
                );
            }
        }
        catch (Exception e)
        {
            App.CaptureException(e);
        }
    }
    
    public async Task UpdateEbayTokenDetails()
    {
        try
        {
            // Only the token's active flag and expiration time are taken from the response. The
            // rest of AccountInformation stays as it was, and only the EbayUserToken part is
            // saved.
            var (_, result) = await ApiClient.Get<AccountType>("/v2/ebay/account-details/token");

            UserData.AccountInformation.UserTokenIsActive = result.Ebay.TokenDetails.IsActive;
            UserData.AccountInformation.UserTokenExpirationTime =
                result.Ebay.TokenDetails.Token.ExpirationTime;

            UserData.AccountInformation.Save(
                AccountInformationSelectorCodeType.EbayUserToken);
        }
        catch (Exception e)
        {
            App.CaptureException(e);
        }
    }

    /// <summary>
    /// Returns true only when the session belongs to the stored user and its token has been saved.
    /// A user mismatch or any exception returns false and leaves the stored token untouched.
    /// </summary>
    public async Task<bool> UpdateRensatroToken(string email, string password, bool firstSignIn = false)
    {
        try
        {
            var requestData = new Dictionary<string, string>
            {
                { "email", email },
                { "password", password },
                { "clientVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString() }
            };

            // The request body carries the running assembly's version next to the credentials.
            var (_, result) = await ApiClient.Post<LoginResponseType>("/v2/auth/session", requestData);

            // A first sign-in (no user signed in yet) makes the returned user the stored,
            // signed-in one.
            if (firstSignIn)
            {
                UserData.UserInformation.UserID = result.UserId;
            }

            // On a first sign-in this always passes, since UserID was just set from the same
            // response. Otherwise a session for a different account is rejected before anything is
            // overwritten.
            if (result.UserId != UserData.UserInformation.UserID)
            {
                return false;
            }

            UserData.UserInformation.RensatroToken = result.Access.Token;
            // The name the dashboard greets, stored with the user by the save below.
            UserData.UserInformation.FirstName = result.FirstName;
            UserData.UserInformation.LastName = result.LastName;
            // The expiry arrives as a number and is turned into a string before conversion.
            UserData.UserInformation.RensatroTokenExpirationTime = Utilities.UnixTimeStampToDateTime(result.Access.Expires.ToString(), true);

            UserInformation.Save(UserInformationSelectorCodeType.RensatroToken);

            if (firstSignIn)
            {
                // The logged-in flag is set and saved only after the token save succeeded. A
                // failed first sign-in therefore leaves settings unchanged.
                SettingsHelper.Settings.GlobalSettings.LoggedIn = true;
                SettingsHelper.Settings.Save();
            }

            return true;
        }
        catch (Exception e)
        {
            App.CaptureException(e);
            return false;
        }
    }

    /// <summary>
    /// Every exception is swallowed without capture, so a failed fetch leaves the stored
    /// subscription as it was.
    /// </summary>
    public async Task InitUserSubscription(bool updateVersion)
    {
        try
        {
            var endpoint = "/v2/user/subscription";

            if (updateVersion)
                endpoint += $"?version={Assembly.GetExecutingAssembly().GetName().Version}";

            var (_, result) = await ApiClient.Get<SubscriptionType>(endpoint);

            UserData.UserInformation.SubscriptionStatus = result;
            UserInformation.Save(UserInformationSelectorCodeType.SubscriptionStatus);
        }
        catch (Exception e)
        {
            // ignored
        }
    }

    /// <summary>
    /// Without a main window the method returns before any request. The runner details below are
    /// pushed into its item lists.
    /// </summary>
    public async Task InitClientInformation(bool updateVersion, bool forceSLData, bool runner)
    {
        try
        {
            if (App.MainWindow == null)
                return;

            var endpoint = "/v2/user/client-information";

            // The query string is built from the two flags. Both flags give ?cv=V&run=true, only
            // runner gives ?run=true, only updateVersion gives ?cv=V, and neither gives the bare
            // path.
            if (updateVersion)
            {
                endpoint += $"?cv={Assembly.GetExecutingAssembly().GetName().Version}";

                if (runner)
                    endpoint += "&run=true";
            }
            else if (runner)
                endpoint += "?run=true";

            var (_, result) = await ApiClient.Get<ClientInformationResponseType>(endpoint);

            // The subscription is saved on its own here. The early returns further down do not
            // undo it.
            if (result.Subscription != null)
            {
                UserData.UserInformation.SubscriptionStatus = result.Subscription;
                UserInformation.Save(UserInformationSelectorCodeType.SubscriptionStatus);
            }

            if (runner)
            {
                if (result.QueueRunner != null)
                    App.MainWindow.Items.SyncQueueItems.SetRunnerDetails(result.QueueRunner.Details);

                if (result.ScheduledRunner != null)
                    App.MainWindow.Items.SyncScheduledItems.SetRunnerDetails(result.ScheduledRunner.Details);
            }

            if (result.Apps != null)
            {
                // With no stored AppsStatus the method ends here, and the later AppStatus save
                // never runs.
                if (UserData.UserInformation.AppsStatus == null)
                    return;

                UserData.UserInformation.AppsStatus.Shippinglabel = result.Apps.Shippinglabel;
                UserData.UserInformation.AppsStatus = UserData.UserInformation.AppsStatus;

                if (UserData.UserInformation.AppsStatus.Shippinglabel)
                {
                    // Cached label data younger than seven days is kept unless forceSLData is set.
                    // A stamp three days old returns here, one eight days old is refreshed.
                    // Returning here also skips the AppStatus save at the end.
                    if (UserData.UserInformation.AppsStatus.ShippinglabelDetails.LastUpdate > DateTime.UtcNow.AddDays(-7) &&
                        !forceSLData) return;

                    var slDetails = UserData.UserInformation.AppsStatus.ShippinglabelDetails;

                    var metadataResponse = await OrderService.ShippinglabelAPI.GetMetadata();
                    slDetails.Metadata = metadataResponse;

                    var carriers = await OrderService.ShippinglabelAPI.GetCarriers();

                    // The stored carriers are cleared before the emptiness check. An empty answer
                    // leaves an empty list and returns without saving or stamping.
                    UserData.UserInformation.AppsStatus.ShippinglabelDetails.Carriers.Clear();

                    if (!carriers.Any())
                        return;

                    // Carriers are fetched one after another in list order. Three carriers with
                    // one NONE give two GetCarrier calls.
                    foreach (var carrier in carriers)
                    {
                        // NONE entries are kept as listed; every carrier with a code triggers a
                        // separate GetCarrier call, whose result is stored in place of the entry.
                        if (carrier.CarrierCode == CarrierCodeType.NONE)
                        {
                            UserData.UserInformation.AppsStatus.ShippinglabelDetails.Carriers.Add(carrier);
                            continue;
                        }

                        var carrierDetail = await OrderService.ShippinglabelAPI.GetCarrier(carrier.CarrierCode);
                        UserData.UserInformation.AppsStatus.ShippinglabelDetails.Carriers.Add(carrierDetail);
                    }

                    var parcels = await OrderService.ShippinglabelAPI.GetParcels();

                    // An empty parcel answer keeps the previously stored parcels rather than
                    // clearing them.
                    if (parcels.Any())
                    {
                        UserData.UserInformation.AppsStatus.ShippinglabelDetails.Parcels = parcels;
                    }

                    var addresses = await OrderService.ShippinglabelAPI.GetAddresses();

                    UserData.UserInformation.AppsStatus.ShippinglabelDetails.Addresses = addresses;

                    // Addresses are always replaced. A null or empty answer is swapped for a
                    // single SHIPPING entry named from the shippingaddress resource, so later code
                    // always finds at least one address.
                    if (UserData.UserInformation.AppsStatus.ShippinglabelDetails.Addresses == null ||
                        !UserData.UserInformation.AppsStatus.ShippinglabelDetails.Addresses.Any())
                    {
                        UserData.UserInformation.AppsStatus.ShippinglabelDetails.Addresses = new List<AddressModelType>()
                        {
                            new AddressModelType()
                            {
                                AddressType = AddressCodeType.SHIPPING,
                                DisplayName = ManageData.FindResource("shippingaddress")
                            }
                        };
                    }

                    // Runs on the final list, so the placeholder entry gets its display name the
                    // same way as fetched ones.
                    UserData.UserInformation.AppsStatus.ShippinglabelDetails.Addresses.ForEach(x => x.InitDisplayName());

                    UserData.UserInformation.AppsStatus.ShippinglabelDetails.LastUpdate = DateTime.UtcNow;
                    // The view was refreshed above with the old stamp; it shows the new one now.
                    UserData.UserInformation.AppsStatus = UserData.UserInformation.AppsStatus;
                }

                // Reached when labels are off or after a full refresh. This stores the flag and
                // any refreshed label data.
                UserInformation.Save(UserInformationSelectorCodeType.AppStatus);
            }
        }
        catch (RensatroException)
        {
            // ignored
        }
        catch (Exception e)
        {
            App.CaptureException(e);
        }
    }

    public FolderData GetFolderData(AccountCodeType accountType)
    {
        try
        {
            // The default account type maps to row 0 rather than the current account's ID.
            // SetFolderData uses the same rule, so both methods read and write the same row.
            var accountID = accountType == default ? 0 : UserData.AccountInformation.AccountID;

            using var connection = Database.NewConnection(DataBaseCodeType.Data);
            using var command = connection.CreateCommand();
            command.CommandText = @"SELECT folder_data, folder_mapping FROM folder WHERE account_id = @AccountID";

            command.Parameters.AddWithValue("@AccountID", accountID);

            using var reader = command.ExecuteReader();
            var folderData = new FolderData();
            // Only the first row is read. With no row for the account, the new FolderData is
            // returned with its default contents.
            if (reader.HasRows && reader.Read())
            {
                folderData.CustomItemFolders = JsonConvert.DeserializeObject<List<CustomItemFolder>>(reader["folder_data"].ToString(), Utilities.JsonSerializerDefaultSettings);
                folderData.ItemFolderMappingList = JsonConvert.DeserializeObject<List<ItemFolderMapping>>(reader["folder_mapping"].ToString(), Utilities.JsonSerializerDefaultSettings);
            }
            return folderData;
        }
        catch (Exception e)
        {
            App.CaptureException(e);
            // Unlike the network methods, database failures are rethrown after capture, so callers
            // must handle them.
            throw;
        }
    }

    public void SetFolderData(FolderData folderData, AccountCodeType accountType)
    {
        try
        {
            var accountID = accountType == default ? 0 : UserData.AccountInformation.AccountID;

            using var connection = Database.NewConnection(DataBaseCodeType.Data);
            using var command = connection.CreateCommand();
            // INSERT OR REPLACE overwrites an existing row for the account, going by the folder
            // table's primary key account_id (Database.DataSchema); the VALUES
            // order must match the table's column order.
            command.CommandText = @"INSERT OR REPLACE INTO folder VALUES (@AccountID, @FolderData, @FolderMapping);";

            command.Parameters.AddWithValue("@AccountID", accountID);
            // Both lists are stored as JSON text, in the two columns GetFolderData reads back.
            command.Parameters.AddWithValue("@FolderData", Utilities.ConvertObjectToJson(folderData.CustomItemFolders));
            command.Parameters.AddWithValue("@FolderMapping", Utilities.ConvertObjectToJson(folderData.ItemFolderMappingList));
            command.ExecuteNonQuery();
        }
        catch (Exception e)
        {
            App.CaptureException(e);
            throw;
        }
    }
}
