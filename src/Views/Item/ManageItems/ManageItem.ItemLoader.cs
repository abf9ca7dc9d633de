/*
 * Copies a listing item from the eBay model into the editor's tabs (general, item, specifics,
 * images, description, price and format, payment, shipping, returns, compatibility and
 * regulatory). If the item belongs to a different eBay site than the account's, that site's market
 * details are loaded first. In that case the site combo box is switched and, unless NoDataReset is
 * set, the controls are reset before any values are applied. Each section after that runs only
 * when importSelection is null or its flag is set. Several steps await loads (category features,
 * catalog product, video details, safety and hazmat labels), so they finish before the fields that
 * follow are filled. Any exception gets the item's ID and the item itself attached to its Data and
 * is rethrown.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Account;
using rensatro.Models.Ebay.Media;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Helper;
using rensatro.Models.Images;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Services.Utils;
using ImageType = rensatro.Models.Images.ImageType;
using VideoDetailsType = rensatro.Models.Ebay.Media.VideoDetailsType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace rensatro.Views.Item.ManageItems
{
    public partial class ManageItem
    {
        /// <summary>
        /// Populates the editor fields from the given item.
        /// </summary>
        /// <param name="item">The <see cref="ItemType"/> you want to import into this editor.</param>
        public async Task ImportItem(ItemType item, ItemDataImportType importSelection = null)
        {
            // One try block covers the whole import, so a failure in any section reaches the catch
            // below and is rethrown with the item attached.
            try
            {
                // A site switch happens only when the item's site differs from the account's
                // configured site. Items from the account's own site keep the already loaded
                // market data and are never reset here.
                if (item.Site != SettingsHelper.Settings.AccountSettings.Site)
                {
                    // A full-screen message is shown while the other site's details load. Its
                    // first argument is built from the site name, for example "ebay-" followed by
                    // the site value.
                    FullScreenMessage(true, "ebay-" + item.Site.ToString(), ManageData.FindResource("loadingebaydetails"));
                    // The site is looked up by name in the known site list. If nothing matches,
                    // the whole switch is skipped and the item is imported against the current
                    // market's data.
                    var siteDetails = SiteDetails.FirstOrDefault(x => x.SiteName == item.Site);
                    if (siteDetails != null)
                    {
                        // The default market must be set before InitEbayDetails runs, because the
                        // details are then loaded for that market.
                        ManageData.EbayDetails.SetDefaultEbayMarket(siteDetails.SiteID, siteDetails.SiteName);

                        // The detail load runs through Task.Run, off the calling thread, and is
                        // awaited. Later lookups such as GetCategoryById therefore see the new
                        // site's data.
                        await Task.Run(() =>
                        {
                            return ManageData.EbayDetails.InitEbayDetails();
                        });

                        // The flag is raised before the combo box selection changes and before the
                        // reset below, so it is already in effect while they run.
                        IgnoreSiteSelection = true; //Hacky fix to stop the below data reset from loading money type details on each site switch

                        // The site combo box is moved to the item's site so the editor shows the
                        // market the item now belongs to.
                        cmbSiteDetails.SelectedItem = siteDetails;
                        // The reset runs only on a site switch, and only when the caller did not
                        // ask for NoDataReset. A null importSelection counts as a normal import
                        // and resets.
                        if (importSelection == null || !importSelection.NoDataReset) ResetControls(false);
                    }
                }

                // Every section uses the same guard: a null importSelection imports everything,
                // otherwise only the sections whose flags are true.
                if (importSelection == null || importSelection.General)
                {
                    GeneralTab.TitleProperty = item.Title;
                    GeneralTab.SubTitleProperty = item.SubTitle;

                    if (item.PrimaryCategory != null)
                    {
                        // The category ID is set first and its features are awaited, so the rest
                        // of the import runs only after that category's features have loaded.
                        GeneralTab.PrimaryCategoryID = item.PrimaryCategory.CategoryID;
                        await LoadCategoryFeatures(item.PrimaryCategory.CategoryID);

                        // Category names from the item use ':' between levels. They are shown with
                        // " > ", so "Books:Fiction" becomes "Books > Fiction".
                        if (!string.IsNullOrEmpty(item.PrimaryCategory.CategoryName))
                            GeneralTab.PrimaryCategoryName = item.PrimaryCategory.CategoryName.Replace(":", " > ");
                        else
                        {
                            // With no name on the item, the name is looked up locally by ID. If
                            // that fails too, the ID stays set, the name is left as it was, and a
                            // warning toast is shown.
                            var category = ManageData.EbayDetails.GetCategoryById(item.PrimaryCategory.CategoryID);
                            if (category != null)
                                GeneralTab.PrimaryCategoryName = category.CategoryName;
                            else
                                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("nocategoryfoundtothisid"),
                                    Notification.Wpf.NotificationType.Warning);
                        }
                    }

                    // Unlike the primary category, the secondary ID is set only together with a
                    // resolved name. An unknown secondary ID leaves both fields unchanged and
                    // shows no warning.
                    if (item.SecondaryCategory != null)
                    {
                        if (!string.IsNullOrEmpty(item.SecondaryCategory.CategoryName))
                        {
                            GeneralTab.SecondCategoryName = item.SecondaryCategory.CategoryName.Replace(":", " > ");
                            GeneralTab.SecondCategoryID = item.SecondaryCategory.CategoryID;
                        }
                        else
                        {
                            var category = ManageData.EbayDetails.GetCategoryById(item.SecondaryCategory.CategoryID);
                            if (category != null)
                            {
                                GeneralTab.SecondCategoryName = category.CategoryName;
                                GeneralTab.SecondCategoryID = category.CategoryID;
                            }
                        }
                    }

                    // Items whose status is SyncScheduled keep their current schedule. Schedule
                    // data from the eBay item is applied only to other statuses.
                    if (ItemStatus != ItemStatusCodeType.SyncScheduled)
                    {
                        // ScheduleTimeSpecified alone is not enough: a default DateTime has zero
                        // ticks and is treated as no schedule. The time is converted to local time
                        // for display.
                        if (item.ScheduleTimeSpecified && item.ScheduleTime.Ticks != 0)
                        {
                            GeneralTab.ScheduleTime = item.ScheduleTime.ToLocalTime();
                            GeneralTab.SetScheduler("ebay");
                        }
                        else if (item.ListingDetails?.StartTime != null)
                        {
                            // Without an explicit schedule, a start time counts only if it lies in
                            // the future. It is compared with UtcNow, so StartTime is treated as
                            // UTC. A listing that has already started does not switch on the
                            // scheduler.
                            if (item.ListingDetails.StartTime > DateTime.UtcNow)
                            {
                                GeneralTab.ScheduleTime = item.ListingDetails.StartTime.ToLocalTime();
                                GeneralTab.SetScheduler("ebay");
                            }
                        }
                    }

                    // Store categories are applied only for accounts marked as store owners, and
                    // only when the item carries storefront data.
                    if (SettingsHelper.Settings.AccountSettings.StoreOwner && item.Storefront != null)
                    {
                        // The code waits 200 ms before reading the shop category combo boxes. If a
                        // list is still empty afterwards, its selection is left unchanged.
                        await Task.Delay(200);

                        // A store category ID of 0 or less means none is set, and the combo box is
                        // left alone.
                        if (item.Storefront.StoreCategoryID > 0)
                        {
                            if (GeneralTab.CmbFirstShopCategory?.Items?.Count > 0)
                            {
                                foreach (ComboBoxItem catItem in GeneralTab.CmbFirstShopCategory.Items)
                                {
                                    // Entries are matched by comparing each item's Tag, as a
                                    // string, with the ID's string form. The first match is
                                    // selected and the loop stops.
                                    if (catItem.Tag.ToString() == item.Storefront.StoreCategoryID.ToString())
                                    {
                                        GeneralTab.CmbFirstShopCategory.SelectedItem = catItem;
                                        break;
                                    }
                                }
                            }
                        }

                        // Same matching for the second store category, using the second combo box
                        // and StoreCategory2ID.
                        if (item.Storefront.StoreCategory2ID > 0)
                        {
                            if (GeneralTab.CmbSecondShopCategory?.Items?.Count > 0)
                            {
                                foreach (ComboBoxItem catItem in GeneralTab.CmbSecondShopCategory.Items)
                                {
                                    if (catItem.Tag.ToString() == item.Storefront.StoreCategory2ID.ToString())
                                    {
                                        GeneralTab.CmbSecondShopCategory.SelectedItem = catItem;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (importSelection == null || importSelection.Variations)
                {
                    // Variations are handed over as a whole. When the item has none, the variation
                    // state already in the editor stays as it is.
                    if (item.Variations != null)
                        InitVariationsType(item.Variations);
                }

                if (importSelection == null || importSelection.Item)
                {
                    // The condition is selected by its numeric ID.
                    ItemTab.SelectConditionByID(item.ConditionID);
                    ItemTab.ConditionDescription = item.ConditionDescription;

                    // The country is matched by its code. If nothing matches, CountryProperty
                    // becomes null.
                    ItemTab.CountryProperty = ItemTab.CountryCollection.FirstOrDefault(x => x.Country == item.Country);
                    // Postal code, location and SKU are copied as they are, including null values,
                    // which overwrite whatever the editor held.
                    ItemTab.PostalCode = item.PostalCode;
                    ItemTab.ItemLocation = item.Location;
                    ItemTab.SKU = item.SKU;

                    if (item.ProductListingDetails != null)
                    {
                        // Product identifiers are taken only when no variation has been created.
                        // The first non-blank value wins, in the order EAN, UPC, ISBN. For
                        // example, a whitespace-only EAN and a filled UPC give type "UPC".
                        if (!VariationCreated)
                        {
                            if (!string.IsNullOrWhiteSpace(item.ProductListingDetails.EAN))
                            {
                                ItemTab.ProductIdentifierType = "EAN";
                                ItemTab.ProductIdentifierValue = item.ProductListingDetails.EAN;
                            }
                            else if (!string.IsNullOrWhiteSpace(item.ProductListingDetails.UPC))
                            {
                                ItemTab.ProductIdentifierType = "UPC";
                                ItemTab.ProductIdentifierValue = item.ProductListingDetails.UPC;
                            }
                            else if (!string.IsNullOrWhiteSpace(item.ProductListingDetails.ISBN))
                            {
                                ItemTab.ProductIdentifierType = "ISBN";
                                ItemTab.ProductIdentifierValue = item.ProductListingDetails.ISBN;
                            }
                        }

                        // EPID and the catalog-details flag are copied whether or not variations
                        // exist. The EPID is also what the image section falls back on when the
                        // item has no pictures.
                        ItemTab.EPID = item.ProductListingDetails.ProductReferenceID;
                        ItemTab.IncludeCatalogDetails = item.ProductListingDetails.IncludeeBayProductDetails;
                    }
                }

                if (importSelection == null || importSelection.Specifics)
                {
                    if (item.ItemSpecifics != null)
                    {
                        foreach (var sourceItemSpecific in item.ItemSpecifics)
                        {
                            // Only specifics with at least one value are imported; those with
                            // empty or null value lists are skipped.
                            if (sourceItemSpecific.Value?.Any() == true)
                            {
                                // Specifics are merged by name. An existing entry with the same
                                // name is updated in place, otherwise a new one is added, so
                                // importing twice does not create duplicates.
                                var itemSpecific = ItemSpecifics.FirstOrDefault(x => x.Name == sourceItemSpecific.Name);
                                if (itemSpecific == null)
                                {
                                    itemSpecific = new ItemSpecificHelperType();
                                    ItemSpecifics.Add(itemSpecific);
                                }

                                itemSpecific.SetFromNameValue(sourceItemSpecific);
                                // UpdatePropertyChanged is called after the values change so
                                // anything bound to this specific picks them up.
                                itemSpecific.UpdatePropertyChanged();
                            }
                        }
                    }

                    // Condition descriptors are processed only when the item has at least one.
                    if (item.ConditionDescriptors?.ConditionDescriptor?.Any() == true)
                    {
                        // Descriptors are mapped only for these two condition IDs. For any other
                        // condition, the item's descriptors are ignored.
                        if (item.ConditionID == 4000 || item.ConditionID == 2750)
                        {
                            if (ItemCondition != null)
                            {
                                // The condition metadata keeps ConditionId as a string, so the
                                // numeric ConditionID is converted before comparing. If no
                                // metadata is loaded or nothing matches, no descriptors are
                                // applied.
                                var conditionItem = ItemCondition.ItemConditions?.FirstOrDefault(x => x.ConditionId == item.ConditionID.ToString());
                                if (conditionItem != null)
                                {
                                    foreach (var descriptor in item.ConditionDescriptors.ConditionDescriptor)
                                    {
                                        // The descriptor's Name holds the descriptor ID, which is
                                        // matched against ConditionDescriptorId. Descriptors with
                                        // no matching metadata are skipped.
                                        var condition = conditionItem.ConditionDescriptors?.FirstOrDefault(x => x.ConditionDescriptorId == descriptor.Name);
                                        if (condition != null)
                                        {
                                            // Only the descriptor's first value is used. It is
                                            // matched against the allowed value IDs to get display
                                            // names. A match yields a one-name list; no match
                                            // yields an empty list.
                                            var values = condition.ConditionDescriptorValues?.Where(x => x.ConditionDescriptorValueId == descriptor.Value.FirstOrDefault())
                                                .Select(x => x.ConditionDescriptorValueName).ToList();

                                            // The specific is keyed by the descriptor's display
                                            // name. If missing, it is built from the condition
                                            // metadata and added, so condition descriptors end up
                                            // in the same collection as ordinary specifics.
                                            var itemSpecific = ItemSpecifics.FirstOrDefault(x => x.Name == condition.ConditionDescriptorName);
                                            if (itemSpecific == null)
                                            {
                                                itemSpecific = new ItemSpecificHelperType();
                                                itemSpecific.SetFromItemCondition(condition);
                                                ItemSpecifics.Add(itemSpecific);
                                            }

                                            // Selected values are set only when something matched.
                                            // An unmatched value ID leaves the specific's current
                                            // selection untouched.
                                            if (values != null && values.Any())
                                            {
                                                itemSpecific.SetSelectedValues(values.ToList());
                                            }

                                            itemSpecific.UpdatePropertyChanged();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The specifics view is refreshed once, after all specifics and descriptors
                    // have been merged.
                    UpdateSpecificsView(true, true);
                }

                if (importSelection == null || importSelection.Images)
                {
                    if (item.PictureDetails?.PictureURL?.Count > 0)
                    {
                        // Picture URLs are collected in their original order. An image whose
                        // construction reports an ErrorMessage is dropped and named in a warning
                        // toast; the rest are kept.
                        var images = new List<ImageType>();
                        foreach (var pictureURL in item.PictureDetails.PictureURL)
                        {
                            var imageItem = new ImageType(pictureURL, 30);

                            if(imageItem.ErrorMessage != null)
                            {
                                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, imageItem.Name + " - " + imageItem.ErrorMessage, Notification.Wpf.NotificationType.Warning);
                            }
                            else
                            {
                                images.Add(imageItem);
                            }
                        }

                        // The image tab's collection is set once from the URLs that loaded.
                        // Pictures that failed are missing from it rather than shown broken.
                        ImageTab.SetImageCollection(images);

                        // Gallery Plus is only switched on here, never off, so an item without it
                        // leaves the current setting unchanged.
                        if (item.PictureDetails.GalleryType == GalleryTypeCodeType.Plus)
                        {
                            ImageTab.GalleryPlus = true;
                        }
                    }
                    else if (ItemTab.EPID != null)
                    {
                        //Attempt to use catalog images
                        try
                        {
                            // With no item pictures but an EPID, catalog images are fetched for
                            // the selected site and account. Any exception in this block is
                            // swallowed, so a failed lookup leaves the images as they were and the
                            // import carries on.
                            var response = await new GetProductRequest(
                                new RequestContext(SelectedSite.SiteID, UserData.AccountInformation.AccountID)).Execute(ItemTab.EPID);

                            if (response.Product != null)
                            {
                                // The catalog product is stored whenever the response has one,
                                // even if it has no images.
                                CatalogProduct = response.Product;

                                var images = new List<ImageType>();
                                if (response.Product.Image != null)
                                {
                                    // The catalog's main image goes first, followed by its
                                    // additional images in order.
                                    images.Add(new ImageType(response.Product.Image.ImageUrl, 30));
                                }

                                if (response.Product.AdditionalImages != null)
                                {
                                    foreach (var additionalImage in response.Product.AdditionalImages)
                                    {
                                        images.Add(new ImageType(additionalImage.ImageUrl, 30));
                                    }
                                }

                                // The image tab is replaced only when the catalog provided at
                                // least one image.
                                if (images.Any())
                                {
                                    ImageTab.SetImageCollection(images);
                                }
                            }
                        }
                        catch (Exception) { }
                    }

                    if (item.VideoDetails != null)
                    {
                        // Only the first video ID is used, and its details are fetched and awaited
                        // before being shown.
                        if (item.VideoDetails.VideoID?.Any() == true)
                        {
                            var videoDetails = await GetVideoDetails(item.VideoDetails.VideoID.FirstOrDefault());
                            ImageTab.SetVideoDetails(videoDetails);
                        }
                        else if (item.VideoDetails.LocalPath != null)
                        {
                            // A video with no ID but a local path is shown as pending upload from
                            // that path.
                            var videoDetails = new VideoDetailsType
                            {
                                Status = VideoStatusCodeType.PENDING_UPLOAD,
                                UploadPath = item.VideoDetails.LocalPath,
                            };
                            ImageTab.SetVideoDetails(videoDetails);
                        }
                    }
                }

                if (importSelection == null || importSelection.Description)
                {
                    // The item's HTML description is loaded into the template editor with the
                    // second argument false.
                    DescriptionTab.TemplateEditor.SetHtml(item.Description, false);
                }

                if (importSelection == null || importSelection.PriceFormat)
                {
                    PriceFormatTab.AllowEbayPlus = item.eBayPlus;

                    // An auction (Chinese) listing selects the first listing type. Any other type
                    // selects the second, but only when no variation has been created; otherwise
                    // the current listing type is kept.
                    if (item.ListingType == ListingTypeCodeType.Chinese)
                    {
                        PriceFormatTab.CmbListingType.SelectedIndex = 0;
                    }
                    else if (!VariationCreated) PriceFormatTab.CmbListingType.SelectedIndex = 1; //Select fixed rate automatically

                    //Select duration on first load
                    if (PriceFormatTab.Durations?.Count > 0)
                    {
                        // The duration is matched by its code. With no match, SelectedDuration
                        // becomes null.
                        PriceFormatTab.SelectedDuration = PriceFormatTab.Durations.FirstOrDefault(x => x.CodeType == item.ListingDuration);

                        // When the duration combo box ends up with no selection, the price is
                        // cleared to 0. The price steps below overwrite it whenever the item
                        // carries a current or start price.
                        if (PriceFormatTab.CmbDuration?.SelectedIndex < 0)
                            PriceFormatTab.ItemPrice = 0;
                    }

                    //Sale price gets set correctly when repopulating existing listing
                    if (IsHostedItemRevise && !IsQueueItem() && item.SellingStatus?.CurrentPrice != null)
                        PriceFormatTab.ItemPrice = item.SellingStatus.CurrentPrice.Value;
                    else if (item.StartPrice != null)
                        PriceFormatTab.ItemPrice = item.StartPrice.Value;

                    // A reserve price of 0 is treated as no reserve and leaves the field
                    // unchanged.
                    if (item.ReservePrice != null)
                    {
                        if (item.ReservePrice.Value != 0)
                            PriceFormatTab.ReservePrice = item.ReservePrice.Value;
                    }

                    // A Buy It Now price of 0 is likewise treated as absent.
                    if (item.BuyItNowPrice != null)
                    {
                        if (item.BuyItNowPrice.Value != 0)
                            PriceFormatTab.BuyItNowPrice = item.BuyItNowPrice.Value;
                    }

                    //Correct the spin button quantity when repopulating an existing listing
                    if (IsHostedItemRevise && !IsQueueItem() && item.SellingStatus != null && RensatroSourceItem.ItemStatus != ItemStatusCodeType.Sold)
                    {
                        // For a hosted revise the quantity shown is what remains. For example, 10
                        // listed with 3 sold shows 7. Sold items and queue items get the full
                        // Quantity instead. This branch reads RensatroSourceItem.
                        PriceFormatTab.Quantity = item.Quantity - item.SellingStatus.QuantitySold;
                    }
                    else
                    {
                        PriceFormatTab.Quantity = item.Quantity;
                    }

                    // Lot sizes of 1 or less are not copied, so the field keeps its current value.
                    if (item.LotSize > 1)
                        PriceFormatTab.LotSize = item.LotSize;

                    // The original retail price is copied only when discount pricing is enabled
                    // for the account and the item has one.
                    if (SettingsHelper.Settings.AccountSettings.DiscountPricingEnabled)
                    {
                        if (item.DiscountPriceInfo?.OriginalRetailPrice != null)
                            PriceFormatTab.OriginalRetailPrice = item.DiscountPriceInfo.OriginalRetailPrice.Value;
                    }

                    // Best offer prices are copied only when best offer is enabled on the item.
                    // Each price is taken from ListingDetails only if present.
                    if (item.BestOfferDetails != null && item.BestOfferDetails.BestOfferEnabled)
                    {
                        PriceFormatTab.BestOfferChecked = true;

                        if (item.ListingDetails?.MinimumBestOfferPrice != null)
                            PriceFormatTab.MinimumBestOfferPrice = item.ListingDetails.MinimumBestOfferPrice.Value;

                        if (item.ListingDetails?.BestOfferAutoAcceptPrice != null)
                            PriceFormatTab.AutoAcceptBestOfferPrice = item.ListingDetails.BestOfferAutoAcceptPrice.Value;
                    }

                    // The duration is matched a second time. Here a missing match leaves the
                    // previous selection in place rather than setting it to null.
                    if (item.ListingDuration != null)
                    {
                        if (PriceFormatTab.Durations?.Count > 0)
                        {
                            foreach (var durationItem in PriceFormatTab.Durations)
                            {
                                if (durationItem.CodeType == item.ListingDuration)
                                {
                                    PriceFormatTab.SelectedDuration = durationItem;
                                    break;
                                }
                            }
                        }
                    }

                    // VAT is switched on only when the item says the percentage is specified.
                    // Otherwise the VAT fields keep their current values.
                    if (item.VATDetails != null && item.VATDetails.VATPercentSpecified)
                    {
                        PriceFormatTab.VATEnabled = true;
                        PriceFormatTab.VATProperty = item.VATDetails.VATPercent;
                    }

                    // These two flags are copied as they are, so false on the item clears them in
                    // the editor.
                    PriceFormatTab.PrivateListing = item.PrivateListing;
                    PriceFormatTab.AutoPay = item.AutoPay;
                }

                if (importSelection == null || importSelection.Payment)
                {
                    // Cash on pickup is only ever switched on here, never off.
                    if (item.PaymentMethods?.Any(x => x == BuyerPaymentMethodCodeType.CashOnPickup) == true)
                        PriceFormatTab.CashOnPickup = true;

                    //Business Policy flow
                    if (UseBusinessPolicies)
                    {
                        // Under business policies the payment policy is matched by LongID against
                        // the item's profile ID. A missing match sets it to null without any
                        // warning, unlike shipping and returns.
                        if (item.SellerProfiles?.SellerPaymentProfile != null)
                            PaymentPolicy = PolicyService.PaymentPolicies.FirstOrDefault(x => x.LongID() == item.SellerProfiles.SellerPaymentProfile.PaymentProfileID);
                    }
                }

                if (importSelection == null || importSelection.Shipping)
                {
                    //Business Policy flow
                    if (UseBusinessPolicies)
                    {
                        // profileSet starts true and is cleared only when a matching fulfillment
                        // policy is selected. While it stays true, the user is warned and the
                        // default policy is applied.
                        var profileSet = true;

                        if (item.SellerProfiles?.SellerShippingProfile != null && ShippingTab.FulfillmentPolicies.Any())
                        {
                            var shippingProfile = ShippingTab.FulfillmentPolicies.FirstOrDefault(x => x.LongID() == item.SellerProfiles.SellerShippingProfile.ShippingProfileID);
                            if (shippingProfile != null)
                            {
                                ShippingTab.SelectedPolicy = shippingProfile;
                                profileSet = false;
                            }
                        }

                        if (profileSet)
                        {
                            NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("noshippingprofilemessage"),
                                Notification.Wpf.NotificationType.Warning);

                            ShippingTab.SetDefaultPolicy();
                        }
                    }
                    else
                    {
                        if (item.ShippingDetails != null)
                        {
                            // The shipping type is applied with false here. The international path
                            // further down applies it with true.
                            ShippingTab.SetShippingType(item.ShippingDetails.ShippingType, false);

                            if (item.ShippingDetails.ShippingServiceOptions != null)
                            {
                                // The domestic list is cleared only when the item has at least one
                                // option, so an empty list keeps the current rows.
                                if (item.ShippingDetails.ShippingServiceOptions.Any())
                                    ShippingTab.DomesticShippingServices.Clear();

                                for (int i = 0; i < item.ShippingDetails.ShippingServiceOptions.Count; i++)
                                {
                                    var shippingServiceOption = item.ShippingDetails.ShippingServiceOptions[i];
                                    // The && binds tighter than ||. The branch runs for a null
                                    // option, for a null service name, or when the only option is
                                    // a service whose name contains "Pickup".
                                    if (shippingServiceOption == null || shippingServiceOption.ShippingService == null
                                        || shippingServiceOption.ShippingService.Contains("Pickup") && item.ShippingDetails.ShippingServiceOptions.Count == 1)
                                    {
                                        //No shipping is specified
                                        ShippingTab.SetShippingType(ShippingTypeCodeType.NotSpecified, false);
                                        // An empty row is added so the domestic list is not left
                                        // empty, and the loop stops, ignoring any later options.
                                        ShippingTab.DomesticShippingServices.Add(new ShippingServiceDisplayType());
                                        break;
                                    }

                                    var shippingService = new ShippingServiceDisplayType();

                                    // The service is matched by its option code against the known
                                    // domestic services. With no match, ShippingService stays null
                                    // but the row is still added with its costs.
                                    foreach (var shippingItem in ShippingTab.ShippingServiceList)
                                    {
                                        if (shippingItem.ShippingServiceOption == shippingServiceOption.ShippingService)
                                        {
                                            shippingService.ShippingService = shippingItem;
                                            break;
                                        }
                                    }

                                    if (shippingServiceOption.ShippingServiceCost != null)
                                    {
                                        // Free shipping is marked only for the first service when
                                        // its cost is 0. With costs [0, 4.99], the first row is
                                        // free and the second is not.
                                        if (shippingServiceOption.ShippingServiceCost.Value == 0 && i == 0)
                                            shippingService.IsFreeShipping = true;

                                        shippingService.ShippingServiceCost = shippingServiceOption.ShippingServiceCost.Value;
                                    }
                                    else shippingService.ShippingServiceCost = 0;

                                    // A missing additional cost becomes 0.
                                    shippingService.AdditionalShippingServiceCost = shippingServiceOption.ShippingServiceAdditionalCost?.Value ?? 0;

                                    ShippingTab.DomesticShippingServices.Add(shippingService);
                                }
                            }
                            else
                            {
                                // An item with shipping details but no service list is shown as
                                // not specified.
                                ShippingTab.SetShippingType(ShippingTypeCodeType.NotSpecified, false);
                            }

                            // Domestic packaging and handling costs are copied only when
                            // calculated domestic shipping is selected.
                            if (ShippingTab.DomesticCalculatedShippingSelected && item.ShippingDetails.CalculatedShippingRate != null)
                            {
                                ShippingTab.PackagingHandlingCosts = item.ShippingDetails.CalculatedShippingRate.PackagingHandlingCosts?.Value;
                            }

                            if (item.ShipToLocations?.Any() == true)
                            {
                                // "Worldwide" and "None" are filtered out before the remaining
                                // ship-to locations are passed on.
                                ShippingTab.SetShipToLocations(item.ShipToLocations.Where(x => x != "Worldwide" && x != "None").ToList());
                            }

                            // International shipping is enabled when ship-to locations exist and
                            // either there is more than one or the single one differs from the
                            // item's country, or when any international options exist. For
                            // example, only "DE" on a DE item with no international options does
                            // not enable it.
                            if (item.ShipToLocations?.Any() == true
                                && (item.ShipToLocations.Count > 1 || !item.ShipToLocations.Contains(item.Country.ToString()))
                                || item.ShippingDetails.InternationalShippingServiceOption?.Count > 0)
                            {
                                ShippingTab.SetShippingType(item.ShippingDetails.ShippingType, true);

                                if (ShippingTab.InternationalCalculatedShippingSelected && item.ShippingDetails.CalculatedShippingRate != null)
                                {
                                    ShippingTab.IntlPackagingHandlingCosts = item.ShippingDetails.CalculatedShippingRate.InternationalPackagingHandlingCosts?.Value;
                                }
                            }

                            if (item.ShippingDetails.InternationalShippingServiceOption?.Count > 0)
                            {
                                // International rows are cleared and rebuilt in the item's order.
                                // Each row follows the same cost rules as domestic rows and also
                                // keeps its ship-to locations.
                                ShippingTab.InternationalShippingServices.Clear();

                                for (int i = 0; i < item.ShippingDetails.InternationalShippingServiceOption.Count; i++)
                                {
                                    var shippingServiceOption = item.ShippingDetails.InternationalShippingServiceOption[i];
                                    var shippingService = new ShippingServiceDisplayType();

                                    foreach (var shippingItem in ShippingTab.IntlShippingServiceList)
                                    {
                                        if (shippingItem.ShippingServiceOption == shippingServiceOption.ShippingService)
                                        {
                                            shippingService.ShippingService = shippingItem;
                                            break;
                                        }
                                    }

                                    if (shippingServiceOption.ShippingServiceCost != null)
                                    {
                                        if (shippingServiceOption.ShippingServiceCost.Value == 0 && i == 0)
                                            shippingService.IsFreeShipping = true;

                                        shippingService.ShippingServiceCost = shippingServiceOption.ShippingServiceCost.Value;
                                    }
                                    else shippingService.ShippingServiceCost = 0;

                                    shippingService.AdditionalShippingServiceCost = shippingServiceOption.ShippingServiceAdditionalCost?.Value ?? 0;
                                    shippingService.ShippingLocations = shippingServiceOption.ShipToLocation;

                                    ShippingTab.InternationalShippingServices.Add(shippingService);
                                }
                            }

                            // For each rate table, a non-empty ID selects that table, which
                            // becomes null if no loaded table has that ID. Without an ID, the
                            // value "Default" only ticks the checkbox.
                            if (item.ShippingDetails.RateTableDetails != null)
                            {
                                var rateTable = item.ShippingDetails.RateTableDetails;
                                if (!string.IsNullOrEmpty(rateTable.DomesticRateTableId))
                                {
                                    ShippingTab.DomesticRateTableChecked = true;
                                    ShippingTab.DomesticRateTable = ShippingTab.DomesticRateTables.FirstOrDefault(x => x.RateTableId == rateTable.DomesticRateTableId);
                                }
                                else if (rateTable.DomesticRateTable == "Default")
                                {
                                    ShippingTab.DomesticRateTableChecked = true;
                                }

                                if (!string.IsNullOrEmpty(rateTable.InternationalRateTableId))
                                {
                                    ShippingTab.IntlRateTableChecked = true;
                                    ShippingTab.IntlRateTable = ShippingTab.IntlRateTables.FirstOrDefault(x => x.RateTableId == rateTable.InternationalRateTableId);
                                }
                                else if (rateTable.InternationalRateTable == "Default")
                                {
                                    ShippingTab.IntlRateTableChecked = true;
                                }
                            }

                            // The domestic promotional discount flag is copied directly.
                            ShippingTab.DomesticPromotionShippingProfileChecked = item.ShippingDetails.PromotionalShippingDiscount;

                            // A blank discount profile ID or "0" means no profile, and the profile
                            // is looked up only when the discount profile list is loaded.
                            if (!string.IsNullOrWhiteSpace(item.ShippingDetails.ShippingDiscountProfileID)
                                && item.ShippingDetails.ShippingDiscountProfileID != "0" && ShippingTab.DiscountProfileCollection != null)
                            {
                                ShippingTab.SelectedDomesticDiscountProfile = Utilities.GetDiscountProfile(item.ShippingDetails.ShippingDiscountProfileID, ShippingTab.DiscountProfileCollection.ToList());
                                ShippingTab.DomesticFlatCalcDiscountChecked = true;
                            }

                            // The same rules apply to international promotional discounts and
                            // discount profiles.
                            ShippingTab.IntlPromotionShippingProfileChecked = item.ShippingDetails.InternationalPromotionalShippingDiscount;

                            if (!string.IsNullOrWhiteSpace(item.ShippingDetails.InternationalShippingDiscountProfileID)
                                && item.ShippingDetails.InternationalShippingDiscountProfileID != "0" && ShippingTab.DiscountProfileCollection != null)
                            {
                                ShippingTab.SelectedIntlDiscountProfile = Utilities.GetDiscountProfile(item.ShippingDetails.InternationalShippingDiscountProfileID, ShippingTab.DiscountProfileCollection.ToList());
                                ShippingTab.IntlFlatCalcDiscountChecked = true;
                            }

                            if (item.ShippingDetails.ExcludeShipToLocation?.Count > 0)
                            {
                                // A single "NONE" entry means no exclusions. Any other single
                                // entry, or more than one entry, turns exclusions on.
                                if (item.ShippingDetails.ExcludeShipToLocation.Count > 1 || 
                                    (item.ShippingDetails.ExcludeShipToLocation.Count == 1 && item.ShippingDetails.ExcludeShipToLocation[0] != "NONE"))
                                { 
                                    ShippingTab.ExcludeShippingLocationChecked = true;
                                    // The exclusion list is passed as a new list built from the
                                    // item's entries.
                                    ShippingTab.SetExcludeLocations(item.ShippingDetails.ExcludeShipToLocation.ToArray().ToList());
                                }
                            }

                            // Global shipping is copied directly.
                            ShippingTab.GSPChecked = item.ShippingDetails.GlobalShipping;
                        }

                        // The handling time is matched by comparing string forms of the values. A
                        // missing match sets it to null. This runs only when business policies are
                        // not used.
                        if (ShippingTab.HandleTimeValues.Any())
                            ShippingTab.SelectedHandleTime = ShippingTab.HandleTimeValues.FirstOrDefault(x => x.Value.ToString() == item.DispatchTimeMax.ToString());
                    }

                    // Package details are applied in both policy and non-policy modes.
                    if (item.ShippingPackageDetails != null)
                        ShippingTab.SetShippingPackageDetails(item.ShippingPackageDetails);
                }

                if (importSelection == null || importSelection.Return)
                {
                    //Business Policy flow
                    if (UseBusinessPolicies)
                    {
                        // notifyUser mirrors profileSet above: it is cleared only when a matching
                        // return policy is selected, otherwise the user is warned and the default
                        // is applied.
                        var notifyUser = true;

                        if (item.SellerProfiles?.SellerReturnProfile != null && ReturnTab.ReturnPolicies.Any())
                        {
                            var policy = ReturnTab.ReturnPolicies.FirstOrDefault(x => x.LongID() == item.SellerProfiles.SellerReturnProfile.ReturnProfileID);
                            if (policy != null)
                            {
                                ReturnTab.SelectedPolicy = policy;
                                notifyUser = false;
                            }
                        }

                        if (notifyUser)
                        {
                            NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("noreturnprofilemessage"),
                                Notification.Wpf.NotificationType.Warning);
                            ReturnTab.SetDefaultPolicy();
                        }
                    }
                    else
                    {
                        if (item.ReturnPolicy != null)
                        {
                            // Without business policies, return settings come from the item's
                            // return policy fields.
                            ReturnTab.ReturnInstructions = item.ReturnPolicy.Description;

                            // Returns count as accepted only when the option equals
                            // "ReturnsAccepted" exactly. The dependent lookups match by key and
                            // become null if a key is unknown.
                            ReturnTab.DomesticReturnsEnabled = item.ReturnPolicy.ReturnsAcceptedOption == "ReturnsAccepted";
                            if (ReturnTab.DomesticReturnsEnabled == true)
                            {
                                ReturnTab.SelectedDomesticReturnsWithin = ReturnTab.ReturnsWithinValues.FirstOrDefault(x => x.Key == item.ReturnPolicy.ReturnsWithinOption);
                                ReturnTab.SelectedDomesticShippingCostPaidBy = ReturnTab.ShippingCostPaidByValues.FirstOrDefault(x => x.Key == item.ReturnPolicy.ShippingCostPaidByOption);
                                ReturnTab.SelectedDomesticRefund = ReturnTab.RefundValues.FirstOrDefault(x => x.Key == item.ReturnPolicy.RefundOption);
                            }

                            // International returns follow the same rules, using the international
                            // option fields.
                            ReturnTab.IntlReturnsEnabled = item.ReturnPolicy.InternationalReturnsAcceptedOption == "ReturnsAccepted";
                            if (ReturnTab.IntlReturnsEnabled == true)
                            {
                                ReturnTab.SelectedIntlReturnsWithin = ReturnTab.ReturnsWithinValues.FirstOrDefault(x => x.Key == item.ReturnPolicy.InternationalReturnsWithinOption);
                                ReturnTab.SelectedIntlShippingCostPaidBy = ReturnTab.ShippingCostPaidByValues.FirstOrDefault(x => x.Key == item.ReturnPolicy.InternationalShippingCostPaidByOption);
                                ReturnTab.SelectedIntlRefund = ReturnTab.RefundValues.FirstOrDefault(x => x.Key == item.ReturnPolicy.InternationalRefundOption);
                            }
                        }
                    }
                }

                if (importSelection == null || importSelection.Compatibility)
                {
                    // Parts compatibility is handed over as a whole list.
                    if (item.ItemCompatibilityList != null)
                        InitPartsCompatibilityListType(item.ItemCompatibilityList);
                }

                if (importSelection == null || importSelection.Regulatory)
                {
                    if (item.Regulatory != null)
                    {
                        if (item.Regulatory.EnergyEfficiencyLabel != null)
                        {
                            if (item.Regulatory.EnergyEfficiencyLabel.ImageUrl != null)
                            {
                                // Energy label images are built with 0 as the second argument,
                                // unlike the 30 used for listing pictures.
                                RegulatoryTab.EnergyEfficiencyLabel = new ImageType(item.Regulatory.EnergyEfficiencyLabel.ImageUrl, 0);
                            }

                            if (item.Regulatory.EnergyEfficiencyLabel.ProductInformationsheet != null)
                            {
                                RegulatoryTab.ProductInformationSheet = new ImageType(item.Regulatory.EnergyEfficiencyLabel.ProductInformationsheet, 0);
                            }
                        }

                        if (item.Regulatory.ProductSafety != null)
                        {
                            // Product safety labels are loaded and awaited before the item's
                            // product safety values are applied.
                            await LoadProductSafetyLabels();
                            RegulatoryTab.SetProductSafety(item.Regulatory.ProductSafety);
                        }

                        if (item.Regulatory.Hazmat != null)
                        {
                            // Hazmat labels are likewise loaded and awaited before the hazmat
                            // details are applied.
                            await LoadHazardMaterialLabels();
                            RegulatoryTab.SetHazmatDetails(item.Regulatory.Hazmat);
                        }

                        if (item.Regulatory.Manufacturer != null)
                        {
                            RegulatoryTab.SetManufacturer(item.Regulatory.Manufacturer);
                        }

                        // Responsible persons are applied only when at least one is present.
                        if (item.Regulatory.ResponsiblePersons?.ResponsiblePerson?.Any() == true)
                        {
                            RegulatoryTab.SetResponsiblePersons(item.Regulatory.ResponsiblePersons.ResponsiblePerson);
                        }

                        if (item.Regulatory?.Documents?.Document?.Any() == true)
                        {
                            // Only the document IDs are passed to the regulatory tab.
                            RegulatoryTab.SetProductDocuments(item.Regulatory.Documents.Document.Select(x => x.DocumentID).ToList());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The description is cleared on the caller's item object before that object is
                // attached to the exception. The attached data therefore excludes the HTML
                // description, and the caller's item loses it too.
                if (item != null)
                    item.Description = null;

                // The item ID and the item are stored in the exception's Data. The bare throw
                // rethrows the same exception with its original stack trace.
                ex.Data.Add("ItemID", item?.ItemID);
                ex.Data.Add("ItemData", item);
                throw;
            }
        }
    }
}
