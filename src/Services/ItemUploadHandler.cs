using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Exceptions;
using rensatro.Models.Images;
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
        /// Uploads the item's local pictures, then sends it by its action and stores the outcome
        /// on it. Returns whether eBay accepted it.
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
                string pictureError = await UploadLocalPictures(item);
                if (pictureError != null)
                {
                    SetStatus(itemId, item, ProcessStatusCodeType.Error, pictureError);
                    return false;
                }

                await SendItem(item, checkOnly);

                // A check leaves the item waiting for its upload.
                SetStatus(itemId, item, checkOnly ? ProcessStatusCodeType.None : ProcessStatusCodeType.Success, null);
                return true;
            }
            catch (RensatroException ex)
            {
                SetStatus(itemId, item, ProcessStatusCodeType.Error, ex.Error?.ErrorMessage, ex.Error?.Messages);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                SetStatus(itemId, item, ProcessStatusCodeType.Error, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends the item by its action: a new item through AddItem, or through AddFixedPriceItem
        /// when it has variations; revise and relist as they are. With checkOnly eBay only verifies
        /// it. eBay's refusal comes as a RensatroException. The queue and the item editor share
        /// this step.
        /// </summary>
        public static async Task SendItem(RensatroItemType item, bool checkOnly)
        {
            var context = new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);
            bool hasVariations = item.EbayItemType.Variations?.Variation?.Any() == true;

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
                            // The new listing's times, as an added listing gets them.
                            item.EbayItemType.ListingDetails ??= new ListingDetailsType();
                            item.EbayItemType.ListingDetails.StartTime = relist.StartTime;
                            item.EbayItemType.ListingDetails.EndTime = relist.EndTime;
                        }
                    }
                    break;
                default:
                    if (checkOnly && hasVariations)
                    {
                        await new VerifyAddFixedPriceItemRequest(context).Execute(item);
                    }
                    else if (checkOnly)
                    {
                        await new VerifyAddItemRequest(context).Execute(item);
                    }
                    else
                    {
                        await new AddItemRequest(context).Execute(item, hasVariations);
                    }
                    break;
            }
        }

        /// <summary>
        /// Uploads the pictures that the item editor keeps locally (the stored images and the file
        /// paths, of the item and of each variation value) through
        /// ManageData.UploadImagesToEbayServer and puts the returned URLs in their places. Returns
        /// the message of the first picture that failed (the item is then left as it was), or null.
        /// </summary>
        private static async Task<string> UploadLocalPictures(RensatroItemType item)
        {
            ItemType ebayItem = item.EbayItemType;
            List<ImageStorageType> stored = item.Images?.ToList() ?? new List<ImageStorageType>();

            // A picture list with its file paths as pictures to upload and the stored images of its
            // variation value (null: the item's own) put back at their places.
            List<object> Collect(List<string> urls, string value)
            {
                List<object> pictures = urls?.Select(url => Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile ? new ImageType(url) : (object)url).ToList() ?? new List<object>();
                foreach (ImageStorageType image in stored.Where(x => x.VariationInformation == value).OrderBy(x => x.Order < 0 ? int.MaxValue : x.Order).ToList())
                {
                    pictures.Insert(image.Order < 0 ? pictures.Count : Math.Min(image.Order, pictures.Count), new ImageType(image.Image) { Name = image.Name });
                    stored.Remove(image);
                }

                return pictures;
            }

            List<object> itemPictures = Collect(ebayItem.PictureDetails?.PictureURL, null);
            var variationPictures = (ebayItem.Variations?.Pictures ?? new List<PicturesType>())
                .SelectMany(x => x.VariationSpecificPictureSet ?? new List<VariationSpecificPictureSetType>())
                .Select(set => (Set: set, Pictures: Collect(set.PictureURL, set.VariationSpecificValue)))
                .ToList();

            List<ImageType> uploads = itemPictures.Concat(variationPictures.SelectMany(x => x.Pictures)).OfType<ImageType>().ToList();
            if (!uploads.Any())
            {
                return null;
            }

            await ManageData.UploadImagesToEbayServer(uploads);

            // The upload stops at the first picture that fails.
            ImageType failed = uploads.FirstOrDefault(x => !x.IsHosted);
            if (failed != null)
            {
                return $"{ManageData.FindResource("erroruploadingpicturestoebay")} - {ManageData.FindResource("imagename")} {failed.Name} - {failed.ErrorMessage}";
            }

            static List<string> Urls(List<object> pictures) => pictures.Select(x => x is ImageType image ? image.Source.ToString() : (string)x).ToList();

            if (itemPictures.Any())
            {
                ebayItem.PictureDetails ??= new PictureDetailsType();
                ebayItem.PictureDetails.PictureURL = Urls(itemPictures);
            }

            foreach (var (set, pictures) in variationPictures.Where(x => x.Pictures.Any()))
            {
                set.PictureURL = Urls(pictures);
            }

            item.Images = stored.Any() ? stored : null;
            return null;
        }

        /// <summary>
        /// Stores the status and eBay's messages on the local item; the item service replaces its
        /// queue row. The requests put the eBay item ID into ItemID, so the queue ID is set back
        /// first: the eBay ID stays in the eBay part of the item.
        /// </summary>
        private static void SetStatus(string itemId, RensatroItemType item, ProcessStatusCodeType status, string message, List<string> messages = null)
        {
            item.ItemID = itemId;
            item.ProcessStatus = status;
            item.Message = message;
            item.Messages = messages;
            ItemService.SetItem(item);
        }
        #endregion
    }
}
