using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Services
{
    /// <summary>
    /// Runs the local upload queue: each queued item is sent to eBay (or only verified) through the
    /// request layer, and its ProcessStatus and Message are stored on the local item.
    /// </summary>
    public class ItemUploadHandler
    {
        #region Properties
        private CancellationTokenSource Cancellation { get; set; }

        private bool IsRunning { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Uploads the given queue items one after another, waiting intervalMs between two items.
        /// With checkOnly the items are only verified by eBay and nothing is listed. The run ends
        /// early on StopUpload; the queue's loading flag is cleared when it ends.
        /// </summary>
        public async Task StartManualUpload(List<string> itemIds, int intervalMs, bool checkOnly)
        {
            if (IsRunning)
            {
                return;
            }

            IsRunning = true;
            Cancellation = new CancellationTokenSource();
            CancellationToken token = Cancellation.Token;
            int succeeded = 0;
            int failed = 0;

            try
            {
                for (int i = 0; i < itemIds.Count; i++)
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    if (i > 0 && intervalMs > 0)
                    {
                        try
                        {
                            await Task.Delay(intervalMs, token);
                        }
                        catch (TaskCanceledException)
                        {
                            break;
                        }
                    }

                    if (await ProcessItem(itemIds[i], checkOnly))
                    {
                        succeeded++;
                    }
                    else
                    {
                        failed++;
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
            finally
            {
                IsRunning = false;
                LoadingInformation.Instance.Queue = false;
            }

            // The run goes on a worker thread; the toast is shown on the UI thread.
            Application.Current?.Dispatcher.Invoke(() => NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                ManageData.FindResource(checkOnly ? "checkitems" : "uploadall") + $": {succeeded} / {succeeded + failed}",
                failed == 0 ? NotificationType.Success : NotificationType.Warning));
        }

        /// <summary>
        /// Stops the running upload after the item that is being sent.
        /// </summary>
        public void StopUpload()
        {
            Cancellation?.Cancel();
        }

        /// <summary>
        /// Sends one item by its action (add, revise, relist) and stores the outcome on it. Returns
        /// whether eBay accepted it.
        /// </summary>
        private static async Task<bool> ProcessItem(string itemId, bool checkOnly)
        {
            RensatroItemType item = ItemService.GetLocalItem(itemId);
            if (item == null)
            {
                return false;
            }

            SetStatus(itemId, item, ProcessStatusCodeType.Running, null);

            try
            {
                var context = new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

                switch (item.Action)
                {
                    case ItemActionCodeType.Revise:
                    case ItemActionCodeType.PartialRevise:
                        await new ReviseItemRequest(context).Execute(item, null, checkOnly);
                        break;
                    case ItemActionCodeType.Relist:
                        if (checkOnly)
                        {
                            await new VerifyRelistItemRequest(context).Execute(item, null);
                        }
                        else
                        {
                            RelistItemResponse relist = await new RelistItemRequest(context).Execute(item, null);
                            if (!string.IsNullOrEmpty(relist.ItemID))
                            {
                                item.EbayItemType.ItemID = relist.ItemID;
                            }
                        }
                        break;
                    default:
                        if (checkOnly)
                        {
                            await new VerifyAddItemRequest(context).Execute(item);
                        }
                        else
                        {
                            await new AddItemRequest(context).Execute(item);
                        }
                        break;
                }

                // A check leaves the item waiting for its upload.
                SetStatus(itemId, item, checkOnly ? ProcessStatusCodeType.None : ProcessStatusCodeType.Success, null);
                return true;
            }
            catch (RensatroException ex)
            {
                SetStatus(itemId, item, ProcessStatusCodeType.Error, ex.Error?.ErrorMessage);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                SetStatus(itemId, item, ProcessStatusCodeType.Error, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Stores the status on the local item; the item service replaces its queue row. The
        /// requests put the eBay item ID into ItemID, so the queue ID is set back first: the eBay ID
        /// stays in the eBay part of the item.
        /// </summary>
        private static void SetStatus(string itemId, RensatroItemType item, ProcessStatusCodeType status, string message)
        {
            item.ItemID = itemId;
            item.ProcessStatus = status;
            item.Message = message;
            ItemService.SetItem(item);
        }
        #endregion
    }
}
