/*
 * Fills the item editor window from eBay and catalog data, resets it, and runs the shared overlay
 * and dialogs around those steps. InitVariationsType and SetCatalogProductProperties both write
 * into the shared ItemSpecifics collection and then call UpdateSpecificsView, so the specifics
 * grid and the variation tab stay in step. SetCatalogProductProperties depends on
 * LoadCatalogProduct, which fills CatalogProduct and brackets the request with FullScreenMessage.
 * The variation and parts-compatibility tabs are created on demand by InitVariationView and
 * InitPartsCompatibilityView, each of which wires its event handlers at creation time.
 * ResetControls and DeleteCategoryProperties undo the category-bound state that the loading
 * methods set up.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Exceptions;
using rensatro.Models.Helper;
using rensatro.Models.Interfaces;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Views.Item.ManageItems.UserControls;
using rensatro.Views.Item.ManageItems.ChildWindows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.SimpleChildWindow;
using Notification.Wpf;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using rensatro.Models.Images;

namespace rensatro.Views.Item.ManageItems
{
    public partial class ManageItem : MetroWindow, IImageControl, IItemControl, IPriceFormatControl
    {
        /// <summary>
        /// Rebuilds the variation tab from an eBay VariationsType in four stages: it merges
        /// variation specifics into ItemSpecifics, builds one VariationRowType per live variation,
        /// hands the rows to VariationTab, and then attaches pictures to matching specific values.
        /// </summary>
        public void InitVariationsType(VariationsType variationsType)
        {
            try
            {
                // Runs before any VariationTab member is used below, because it creates the tab on
                // the first call and returns at once on later calls.
                InitVariationView();
                // DeleteCategoryProperties checks for this same index 2 when it decides whether to
                // fall back to index 1.
                PriceFormatTab.CmbListingType.SelectedIndex = 2; //Set FixedPriceItem 

                if (variationsType.VariationSpecificsSet != null)
                {
                    foreach (NameValueListType variationColumn in variationsType.VariationSpecificsSet)
                    {
                        // Specifics without values are skipped, and a null Value list is skipped
                        // too, because null > 0 evaluates to false.
                        if (variationColumn.Value?.Count > 0)
                        {
                            // Rows are matched on exact, case-sensitive name equality, and the
                            // first match wins, so a specific that already exists is updated in
                            // place rather than added twice.
                            ItemSpecificHelperType itemSpecificRow =
                                ItemSpecifics.FirstOrDefault(item => item.Name == variationColumn.Name);
                            if (itemSpecificRow == null)
                            {
                                ItemSpecifics.Add(new ItemSpecificHelperType(variationColumn, true));
                            }
                            else
                            {
                                itemSpecificRow.SetFromNameValue(variationColumn, true);
                            }
                        }
                    }
                }
                // Refreshes the specifics view once, after every variation specific has been
                // merged and before the variation rows are built.
                UpdateSpecificsView(true, true);
                List<VariationRowType> VariationList = new List<VariationRowType>();

                if (variationsType.Variation != null)
                {
                    foreach (VariationType variation in variationsType.Variation)
                    {
                        // Only variations whose Delete flag is false become rows, so variations
                        // marked for deletion never reach the tab.
                        if (variation.Delete == false)
                        {
                            VariationRowType variationRow = new VariationRowType()
                            {
                                SKU = variation.SKU
                            };

                            foreach (NameValueListType nameValueList in variation.VariationSpecifics)
                            {
                                // Stores only the first value of each specific, under its name,
                                // because a single variation row holds one value per specific.
                                variationRow.VariationValues.Add(nameValueList.Name, nameValueList.Value.First());
                            }
                            // Called only after the name/value pairs are filled in, before
                            // quantity and price are assigned.
                            variationRow.InitID();
                            variationRow.Quantity = variation.Quantity;
                            // When a hosted item is revised, the row shows the stock that is left.
                            // For example, Quantity 10 and QuantitySold 3 give 7. Queue items keep
                            // the full 10, but QuantitySold is still recorded as 3.
                            if (IsHostedItemRevise && variation.SellingStatus != null)
                            {
                                if (!IsQueueItem())
                                {
                                    variationRow.Quantity = variationRow.Quantity - variation.SellingStatus.QuantitySold;
                                }
                                variationRow.QuantitySold = variation.SellingStatus.QuantitySold;
                            }
                            // A variation without a StartPrice gets a price of 0 instead of
                            // throwing.
                            variationRow.Price = variation.StartPrice?.Value ?? 0;
                            // Hosted, non-queue revisions replace the start price with the current
                            // selling price when eBay supplies one, so queue items keep their
                            // start price.
                            if (IsHostedItemRevise && variation.SellingStatus?.CurrentPrice != null && !IsQueueItem())
                            {
                                variationRow.Price = variation.SellingStatus.CurrentPrice.Value;
                            }

                            // The original retail price is carried over only when discount pricing
                            // is turned on in the account settings, and otherwise stays at the
                            // row's default.
                            if (rensatro.Services.SettingsHelper.Settings.AccountSettings.DiscountPricingEnabled)
                            {
                                if (variation.DiscountPriceInfo?.OriginalRetailPrice != null)
                                {
                                    variationRow.OriginalRetailPrice = variation.DiscountPriceInfo.OriginalRetailPrice.Value;
                                }
                            }
                            // Only one identifier is kept, in the order EAN, then UPC, then ISBN.
                            // For example, a blank EAN and a set UPC give type "UPC"; if all three
                            // are blank, the row keeps no identifier.
                            if (variation.VariationProductListingDetails != null)
                            {
                                if (!string.IsNullOrWhiteSpace(variation.VariationProductListingDetails.EAN))
                                {
                                    variationRow.ProductIdentifierType = "EAN";
                                    variationRow.ProductIdentifierValue = variation.VariationProductListingDetails.EAN;
                                }
                                else if (!string.IsNullOrWhiteSpace(variation.VariationProductListingDetails.UPC))
                                {
                                    variationRow.ProductIdentifierType = "UPC";
                                    variationRow.ProductIdentifierValue = variation.VariationProductListingDetails.UPC;
                                }
                                else if (!string.IsNullOrWhiteSpace(variation.VariationProductListingDetails.ISBN))
                                {
                                    variationRow.ProductIdentifierType = "ISBN";
                                    variationRow.ProductIdentifierValue = variation.VariationProductListingDetails.ISBN;
                                }
                            }
                            VariationList.Add(variationRow);
                        }
                    }
                }

                // All rows are handed over in a single call, after the loop has finished.
                VariationTab.InitVariations(VariationList, true, false);

                if (variationsType.Pictures?.Count > 0)
                {
                    foreach (PicturesType pictureType in variationsType.Pictures)
                    {
                        // Picture sets are matched first against VariationImages by specific name
                        // and then against its VariationTypeImages by specific value. Sets with no
                        // matching name or value are ignored.
                        if (VariationTab.VariationImages.Any())
                        {
                            VariationImageType newVariationImageType = VariationTab.VariationImages.FirstOrDefault(x => x.VariationType == pictureType.VariationSpecificName);
                            if (newVariationImageType != null)
                            {
                                if (pictureType.VariationSpecificPictureSet != null)
                                {
                                    foreach (VariationSpecificPictureSetType variationImage in pictureType.VariationSpecificPictureSet)
                                    {
                                        if (variationImage.PictureURL != null && variationImage.PictureURL.Count != 0)
                                        {
                                            VariationTypeImageType newVariationImage = newVariationImageType.VariationTypeImages.FirstOrDefault(x => x.VariationSpecificName == variationImage.VariationSpecificValue);
                                            if (newVariationImage != null)
                                            {
                                                foreach (string pictureUrl in variationImage.PictureURL)
                                                {
                                                    // Each URL is wrapped in an ImageType, and it is
                                                    // added only when a BitmapImageSource comes back, so
                                                    // URLs that cannot be loaded are dropped without a
                                                    // message.
                                                    ImageType imageSource = new ImageType(pictureUrl, 30);
                                                    if (imageSource.BitmapImageSource != null)
                                                    {
                                                        newVariationImage.Images.Add(imageSource);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // This is assigned once per picture set, so after the loop the
                            // selection is the match for the last set and can be null if that
                            // set's name did not match.
                            VariationTab.SelectedVariationImageType = newVariationImageType;
                        }
                    }
                    // The image checks and the text update run once, after every picture set has
                    // been applied.
                    VariationTab.CheckAndUpdateVariationImages();
                    VariationTab.UpdateImageTextBlock();
                }
                // Both flags are set only at the end. Any exception above leaves variations
                // disabled; the catch block reports it and goes on.
                VariationEnabled = true;
                PriceFormatTab.VariationEnabled = true;
            }
            catch (Exception ex)
            {
                // A generic localized error toast is shown, and the exception is recorded through
                // App.CaptureException.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
                App.CaptureException(ex);
            }
        }


        /// <summary>
        /// Creates the parts-compatibility tab with a null category when it does not exist yet,
        /// which leaves PartsCompatibilityEnabled false, and then passes it the compatibility list.
        /// Any exception is swallowed without a message.
        /// </summary>
        public void InitPartsCompatibilityListType(ItemCompatibilityListType compatibilities)
        {
            try
            {
                if (PartsCompatibilityTab == null)
                {
                    InitPartsCompatibilityView(null);
                }
                PartsCompatibilityTab.SetCompatibilities(compatibilities);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the editor in one of two modes. The required-fields mode drops only
        /// category-bound data: categories, condition, best offer, compatibility rows and
        /// regulatory labels. The full mode calls ClearControl on the general, item, image,
        /// description, price and regulatory tabs. Both modes then clear specifics, variations,
        /// shipping and returns, and they disable parts compatibility.
        /// </summary>
        private void ResetControls(bool onlyRequiredFields = false)
        {
            // InitMainView can trigger an eBay details reload and return early, and the reset
            // below runs in either case.
            InitMainView();
            if (onlyRequiredFields)
            {
                GeneralTab.PrimaryCategoryName = null;
                GeneralTab.PrimaryCategoryID = null;
                GeneralTab.SecondCategoryName = null;
                GeneralTab.SecondCategoryID = null;

                ItemTab.CategoryFeaturesLoaded = false;
                ItemTab.ConditionCollection.Clear();
                ItemTab.ItemCondition = null;
                PriceFormatTab.BestOfferAccepted = false;
                PriceFormatTab.BestOfferEnabled = false;
                PriceFormatTab.BestOfferAutoDeclineEnabled = false;
                PriceFormatTab.BestOfferAutoAcceptEnabled = false;
                PriceFormatTab.InitControl();

                // The parts-compatibility tab exists only once it has been created on demand,
                // hence the null check.
                if (PartsCompatibilityTab != null)
                {
                    PartsCompatibilityTab.ClearView();
                }

                RegulatoryTab.ProductSafetyLabels = null;
                RegulatoryTab.HazardLabels = null;
            }
            else
            {
                GeneralTab.ClearControl();
                ItemTab.ClearControl();
                ImageTab.ClearControl();
                DescriptionTab.TemplateEditor.ClearContent();
                PriceFormatTab.ClearControl();
                PriceFormatTab.InitControl();
                RegulatoryTab.ClearControl();
            }

            ItemSpecifics.Clear();
            VariationAccepted = false;
            // VariationTab is touched only when variations are enabled. In this file that flag is
            // set only after InitVariationView has created the tab.
            if (VariationEnabled)
            {
                VariationEnabled = false;
                PriceFormatTab.VariationEnabled = false;
                VariationTab.ClearVariations(true);
            }
            // The specifics view is refreshed after ItemSpecifics and the variations have both
            // been cleared.
            UpdateSpecificsView(true, true);
            ShippingTab.ClearControl();
            ShippingTab.InitControl();
            ReturnTab.ClearControl();
            ReturnTab.InitControl();
            PartsCompatibilityEnabled = false;
        }

        /// <summary>
        /// Copies a catalog product's title, category, aspects, images and identifier into the
        /// tabs. The EPID comes from the loaded CatalogProduct if there is one, or else from
        /// ItemTab. Details are fetched only when missing, and a failed fetch returns before any
        /// tab is changed.
        /// </summary>
        public async void SetCatalogProductProperties()
        {
            string epid = CatalogProduct == null ? ItemTab.EPID : CatalogProduct.EPID;
            {
                if (CatalogProduct == null || !CatalogProduct.DetailsLoaded)
                {
                    if (!await LoadCatalogProduct(epid))
                    {
                        return;
                    }
                }
            }
            // The EPID is written back only after loading succeeds, so the field ends up matching
            // the product actually in use.
            ItemTab.EPID = epid;

            if (!string.IsNullOrWhiteSpace(CatalogProduct.Title))
            {
                GeneralTab.TitleProperty = CatalogProduct.Title;
            }
            if (!string.IsNullOrWhiteSpace(CatalogProduct.PrimaryCategoryId))
            {
                // The category features are loaded before the ID and name are assigned. If the
                // category is not found in the eBay details, the name keeps its previous value.
                await LoadCategoryFeatures(CatalogProduct.PrimaryCategoryId);
                GeneralTab.PrimaryCategoryID = CatalogProduct.PrimaryCategoryId;
                // The categories come with the eBay details, which a new window is still loading.
                await WaitForEbayDetails();
                CategoryType category = ManageData.EbayDetails.GetCategoryById(CatalogProduct.PrimaryCategoryId);
                if (category != null)
                {
                    GeneralTab.PrimaryCategoryName = category.CategoryName;
                }
            }
            if (CatalogProduct.Aspects != null)
            {
                // Catalog aspects replace every existing specific, not only matching ones. Aspects
                // without localized values are skipped.
                ItemSpecifics.Clear();
                foreach (CatalogAspectType catalogAspect in CatalogProduct.Aspects)
                {
                    if (catalogAspect.LocalizedValues?.Count > 0)
                    {
                        // SelectedValues points at the catalog list itself, while Values gets its
                        // own copy, so the offered values are independent of that list.
                        ItemSpecifics.Add(new ItemSpecificHelperType()
                        {
                            Name = catalogAspect.LocalizedName,
                            SelectedValues = catalogAspect.LocalizedValues,
                            Values = new List<string>(catalogAspect.LocalizedValues)
                        });
                    }
                }
                UpdateSpecificsView(true, true);

            }
            // The main catalog image goes first and the additional images follow in catalog order.
            // The image tab is replaced only if at least one image was found, so existing images
            // survive a product that has none.
            List<ImageType> imageSourceCollection = new List<ImageType>();
            if (CatalogProduct.Image != null)
            {
                imageSourceCollection.Add(new ImageType(CatalogProduct.Image.ImageUrl, 30));
            }
            if (CatalogProduct.AdditionalImages != null)
            {
                foreach (CatalogImageType catalogImage in CatalogProduct.AdditionalImages)
                {
                    imageSourceCollection.Add(new ImageType(catalogImage.ImageUrl, 30));
                }
            }
            if (imageSourceCollection.Any())
            {
                ImageTab.SetImageCollection(imageSourceCollection);
            }
            //Set Identifier
            if (!string.IsNullOrWhiteSpace(ItemTab.ProductIdentifierType))
            {
                // When an identifier type is already chosen, the value comes from the catalog list
                // of that type. An unrecognised type leaves the value unchanged, and no type at
                // all falls back to the first GTIN.
                switch (ItemTab.ProductIdentifierType)
                {
                    case "EAN":
                        {
                            ItemTab.ProductIdentifierValue = CatalogProduct.GetFirstIdentifier(CatalogProduct.EAN);
                            break;
                        }
                    case "UPC":
                        {
                            ItemTab.ProductIdentifierValue = CatalogProduct.GetFirstIdentifier(CatalogProduct.UPC);
                            break;
                        }
                    case "ISBN":
                        {
                            ItemTab.ProductIdentifierValue = CatalogProduct.GetFirstIdentifier(CatalogProduct.ISBN);
                            break;
                        }
                    default:
                        break;
                }
            }
            else
            {
                ItemTab.ProductIdentifierValue = CatalogProduct.GetFirstIdentifier(CatalogProduct.GTIN);
            }
        }

        /// <summary>
        /// Fetches a catalog product by EPID for the account's site and stores it in
        /// CatalogProduct, returning true on success. RensatroException shows eBay's own message
        /// and any other error shows a generic one, and both return false. The finally block hides
        /// the overlay on every path.
        /// </summary>
        public async Task<bool> LoadCatalogProduct(string epid)
        {
            try
            {
                FullScreenMessage(true, ManageData.FindResource("loadcatalogdata"));
                // The request context is built from the configured site ID and the signed-in
                // account ID.
                GetProductRequest productRequest =
                    new GetProductRequest(new rensatro.Services.Http.Ebay.Request.RequestContext(rensatro.Services.SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));

                GetProductResponse productResponse = await productRequest.Execute(epid);
                CatalogProduct = productResponse.Product;
                return true;
            }
            catch (RensatroException de)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, de.Error.ErrorMessage, NotificationType.Error);
                return false;
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
                App.CaptureException(ex);
                return false;
            }
            finally
            {
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Creates the variation tab once and subscribes the window's handlers to its events.
        /// Because of the early return, later calls cannot subscribe the handlers a second time.
        /// </summary>
        private void InitVariationView()
        {
            try
            {
                if (VariationTab != null)
                    return;

                VariationTab = new VariationControl(this);
                //Dynamic Control Event
                VariationTab.AddVariationSpecificsEvent += AddVariationSpecifics;
                VariationTab.SortItemSpecificsEvent += SortItemSpecifics;
                VariationTab.DeleteItemSpecificEvent += DeleteItemSpecifics;
                VariationTab.DeleteAllItemSpecificEvent += DeleteAllSpecifics;
                VariationTab.ManageItemSpecificEvent += ManageItemSpecific;
                VariationTab.SortItemSpecificValuesEvent += SortItemSpecificValues;
                VariationTab.ShowToastNotificationEvent += ShowToastNotificationEvent;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the parts-compatibility tab on first use and subscribes the window's handlers.
        /// Later calls only update the category. In both cases the tab is enabled exactly when
        /// categoryId is non-null.
        /// </summary>
        private void InitPartsCompatibilityView(string categoryId)
        {
            try
            {
                if (PartsCompatibilityTab != null)
                {
                    PartsCompatibilityTab.CategoryId = categoryId;
                    PartsCompatibilityEnabled = (categoryId != null);
                    return;
                }
                PartsCompatibilityTab = new PartsCompatibilityControl()
                {
                    CategoryId = categoryId,
                    ItemId = RensatroSourceItem?.EbayItemType?.ItemID ?? ManageData.GenerateUniqueID()
                };
                PartsCompatibilityTab.ReviseNotesEvent += OpenPartsCompatibilitySetNotesChildView;
                PartsCompatibilityTab.ImportKTypeEvent += OpenPartsCompatibilityKTypeImportsChildView;
                PartsCompatibilityTab.ShowToastNotificationEvent += ShowToastNotificationEvent;
                PartsCompatibilityTab.RemoveSelectionEvent += OpenPartsCompatibilityDeleteMessageChildView;
                PartsCompatibilityTab.ShowFullScreenMessageEvent += FullScreenMessageEvent;
                PartsCompatibilityEnabled = (categoryId != null);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Hides the overlay even on the early-return path, so a caller's loading message
                // is cleared either way.
                FullScreenMessage(false);
            }
        }

        private void InitMainView()
        {
            // Treats the eBay details as incomplete when the site list is missing or does not hold
            // exactly 22 entries, or when the product or item-specific details are missing. It
            // then forces a reload and skips the rest.
            if (ManageData.EbayDetails.SiteDetailsCollection == null ||
                ManageData.EbayDetails.SiteDetailsCollection.Count != 22 ||
                ManageData.EbayDetails.ProductDetailsType == null ||
                ManageData.EbayDetails.ItemSpecificDetailsType == null)
            {
                ForceReloadEbayDetails(null, null);
                return;
            }

            // The site list is filled only once. IgnoreSiteSelection is raised before SelectedSite
            // is assigned, which marks the default account site as a programmatic choice.
            if (SiteDetails == null || SiteDetails.Count == 0)
            {
                SiteDetails = new ObservableCollection<SiteDetails>(ManageData.EbayDetails.SiteDetailsCollection);
                SiteDetails siteDetails = SiteDetails.FirstOrDefault(x => x.SiteID == rensatro.Services.SettingsHelper.Settings.AccountSettings.SiteID);
                if (siteDetails != null)
                {
                    IgnoreSiteSelection = true;
                    SelectedSite = siteDetails;
                }
            }
            ProductIdentifierUnavailableText = ManageData.EbayDetails.ProductDetailsType.ProductIdentifierUnavailableText;
        }

        /// <summary>
        /// Keeps a most-recent-first list of at most 10 distinct titles in the settings and saves
        /// them. A title already in the list, compared after trimming, is left where it is and is
        /// not moved to the front. For example, a new title added to a full list of 10 makes 11
        /// entries, and RemoveAt(10) drops the oldest.
        /// </summary>
        private void UpdateSuggestedTitles()
        {
            try
            {
                if (GeneralTab == null)
                    return;
                if (!GeneralTab.UpdateSuggestedTitle || string.IsNullOrWhiteSpace(GeneralTab.TitleProperty))
                    return;

                string titleProperty = GeneralTab.TitleProperty.Trim();
                List<string> suggestedTitles = rensatro.Services.SettingsHelper.Settings.MngItemSettings.SuggestedTitles;
                if (suggestedTitles.Exists(x => x == titleProperty))
                    return;

                suggestedTitles.Insert(0, titleProperty);
                if (suggestedTitles.Count > 10)
                {
                    suggestedTitles.RemoveAt(10);
                }
                rensatro.Services.SettingsHelper.Settings.MngItemSettings.SuggestedTitles = suggestedTitles;
                rensatro.Services.SettingsHelper.Settings.Save();
            }
            catch (Exception)
            {
            }
        }

        private void FullScreenMessageEvent(object sender, Models.Events.SetFullScreenMessageEventArgs e)
        {
            FullScreenMessage(e.Visible, e.Message, e.SubMessage);
        }

        /// <summary>
        /// Fades the full-screen overlay in or out over 0.2 seconds. The title and subtitle are set
        /// first, so hiding with the default arguments clears the text straight away while the fade
        /// runs.
        /// </summary>
        public void FullScreenMessage(bool visible, string title = null, string subTitle = null)
        {
            TitleMessage = title;
            SubTitleMessage = subTitle;
            // This placeholder is always replaced by one of the two branches below.
            DoubleAnimation da = new DoubleAnimation();
            if (visible)
            {
               // The fade-in starts from the current opacity, so an overlay that is already shown
               // does not flicker, and a fade-out still running is replaced instead of collapsing it.
                this.FullscreenMessage.Visibility = Visibility.Visible; 
                // FillBehavior.Stop releases the opacity once the animation ends, which is why the
                // Completed handlers set the final value themselves.
                da = new DoubleAnimation()
                {
                    To = 1,
                    BeginTime = System.TimeSpan.FromSeconds(0),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.Stop,
                };

                // when fadein is complete, set the opacity to 1 to leave the screen opaque
                da.Completed += (s, a) => FullscreenMessage.Opacity = 1;
            }
            else
            {
                // Hiding an overlay that is already collapsed does nothing, so repeated hide
                // calls, such as those in finally blocks, are harmless.
                if (FullscreenMessage.Visibility == Visibility.Collapsed)
                {
                    return;
                }
                da = new DoubleAnimation()
                {
                    To = 0,
                    BeginTime = System.TimeSpan.FromSeconds(0),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.Stop,
                };

                // when fadeout is complete, set the opacity to 0 and collapse the screen
                da.Completed += (s, a) => FullscreenMessage.Opacity = 0;
                da.Completed += (s, a) => FullscreenMessage.Visibility = Visibility.Collapsed;
            }
            FullscreenMessage.BeginAnimation(OpacityProperty, da);
            // HideHTMLView is called with the same visible flag on both show and hide.
            HideHTMLView(visible, true);
        }

        public async Task ShowDefaultMessage(string title, string message)
        {
            await ManageData.ShowMessageDialogAsync(this, title, message, "OK", null);
        }

        /// <summary>
        /// Shows an eBay error in one of two ways. If there is more than one message, for example
        /// 3, the dialog offers to open all of them in a child window. If there is one message or
        /// none, it offers to copy the error text to the clipboard. Failures, including clipboard
        /// errors, are swallowed.
        /// </summary>
        public async Task HandleErrorMessage(RensatroErrorType error)
        {
            try
            {
                if (error.Messages?.Count > 1)
                {
                    MessageDialogResult dialogResult = await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("ebayerror"),
                        error.ErrorMessage,
                        ManageData.FindResource("furthererrormessages"), "OK");
                    if (dialogResult == MessageDialogResult.Affirmative)
                    {
                        await ManageData.ShowChildWindowAsync(this,
                            new ShowMessagesChildWindow(error.Messages, ManageData.FindResource("furthererrormessages"),
                                ManageData.FindResource("ebaymessagesdisplaytext")));
                    }
                    return;
                }

                MessageDialogResult result = await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("ebayerror"),
                    error.ErrorMessage,
                    ManageData.FindResource("copyerror"), "OK");
                if (result == MessageDialogResult.Affirmative)
                {
                    Clipboard.SetText(error.ErrorMessage);
                }
            }
            catch (Exception)
            {
            }
        }

        #region Window Title Button
        /// <summary>
        /// Copies the source item's ID to the clipboard, and any exception is ignored.
        /// </summary>
        private void CopyItemIDToClipboard_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Clipboard.SetDataObject(RensatroSourceItem?.ItemID);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens the listing on the eBay site whose SiteName matches the item's site, by joining
        /// that site's Address, "/itm/" and the item ID. Without a match it falls back to the
        /// eBay.com address. Errors are ignored.
        /// </summary>
        private void ShowItemOnline_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var siteDetails = ManageData.EbayDetails.SiteDetailsCollection.FirstOrDefault(x => x.SiteName == RensatroSourceItem.EbayItemType.Site);
                if (siteDetails == null)
                {
                    ManageData.StartProcess($"https://ebay.com/itm/{RensatroSourceItem?.EbayItemType?.ItemID}", null);
                }
                else
                {
                    ManageData.StartProcess($"{siteDetails.Address}/itm/{RensatroSourceItem?.EbayItemType?.ItemID}", null);
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Forwards toast requests from the child tabs to the window's own toast area.
        /// </summary>
        private void ShowToastNotificationEvent(object sender, Models.Events.ToastNotificationEventArgs e)
        {
            NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, e.Message, e.NotificationType);
        }
        #endregion

        #region Helper
        /// <summary>
        /// Queue, SyncQueue and SyncScheduled count as queued. InitVariationsType uses this to keep
        /// the full quantity and the start price for such items.
        /// </summary>
        public bool IsQueueItem()
        {
            return ItemStatus == ItemStatusCodeType.Queue ||
                   ItemStatus == ItemStatusCodeType.SyncQueue ||
                   ItemStatus == ItemStatusCodeType.SyncScheduled;
        }

        /// <summary>
        /// Draft and SyncDraft count as drafts.
        /// </summary>
        public bool IsDraftItem()
        {
            return ItemStatus == ItemStatusCodeType.Draft ||
                   ItemStatus == ItemStatusCodeType.SyncDraft;
        }
        #endregion

        #region Category Property
        /// <summary>
        /// Reloads the category features for whatever primary category the general tab holds when
        /// the event fires.
        /// </summary>
        private async void LoadCategoryFeatureEvent(object sender, EventArgs e)
        {
            await LoadCategoryFeatures(GeneralTab.PrimaryCategoryID);
        }

        /// <summary>
        /// Removes the categories and everything that depends on them: condition, suggested
        /// specifics, variations, best offer settings and parts compatibility. A confirmation is
        /// asked for only when variations are enabled and information messages are not hidden, and
        /// in every other case the method goes ahead directly.
        /// </summary>
        public async void DeleteCategoryProperties(object sender, EventArgs e)
        {
            try
            {
                MessageDialogResult result = MessageDialogResult.Affirmative;

                if (VariationEnabled && !rensatro.Services.SettingsHelper.Settings.MngItemSettings.HideInformationMessages)
                {
                    result = await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("deletefirstcategory"),
                        ManageData.FindResource("deletefirstcategorywarning"), ManageData.FindResource("delete"),
                        ManageData.FindResource("cancel"));
                }

                if (result != MessageDialogResult.Affirmative)
                {
                    return;
                }

                GeneralTab.PrimaryCategoryName = null;
                GeneralTab.PrimaryCategoryID = null;

                GeneralTab.SecondCategoryName = null;
                GeneralTab.SecondCategoryID = null;

                ItemTab.CategoryFeaturesLoaded = false;
                ItemTab.ConditionCollection.Clear();
                ItemTab.ConditionEnabled = ConditionEnabledCodeType.Disabled;
                ItemTab.ItemCondition = null;

                SpecificTab.EnableDownloadSuggestedSpecifics = false;
                SpecificTab.HideSuggestedSpecificOption = true;

                VariationAccepted = false;
                // Leaves listing type index 2 for index 1 while saving and restoring the duration
                // index, so the user's duration survives the switch.
                if (PriceFormatTab.CmbListingType.SelectedIndex == 2)
                {
                    int durationIndex = PriceFormatTab.CmbDuration.SelectedIndex;
                    PriceFormatTab.CmbListingType.SelectedIndex = 1; //Back to FixePrice
                    PriceFormatTab.CmbDuration.SelectedIndex = durationIndex;
                }
                // The variations are cleared only if the tab was ever created, and the variation
                // flag is cleared along with them.
                if (VariationTab != null)
                {
                    VariationEnabled = false;
                    PriceFormatTab.VariationEnabled = false;
                    VariationTab.ClearVariations(true);
                }

                PriceFormatTab.BestOfferAccepted = false;
                PriceFormatTab.BestOfferEnabled = false;
                PriceFormatTab.BestOfferAutoAcceptEnabled = false;
                PriceFormatTab.BestOfferAutoDeclineEnabled = false;

                PartsCompatibilityEnabled = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies only the first condition policy. For each condition descriptor it adds or
        /// updates the item specific whose name equals the descriptor name, and it then raises
        /// ItemConditionChangedEvent. A null or empty policy list, or a policy without conditions,
        /// returns before ItemCondition is set or the event is raised.
        /// </summary>
        private void SetItemConditionPolicies(List<ItemConditionPolicy> policies)
        {
            try
            {
                if (policies == null || !policies.Any())
                    return;

                ItemConditionPolicy itemConditionPolicy = policies.First();
                if (itemConditionPolicy.ItemConditions == null || !itemConditionPolicy.ItemConditions.Any())
                    return;

                ItemCondition = itemConditionPolicy;
                foreach (var itemCondition in itemConditionPolicy.ItemConditions)
                {
                    if (itemCondition.ConditionDescriptors != null && itemCondition.ConditionDescriptors.Any())
                    {
                        foreach (ConditionDescriptor conditionDescriptor in itemCondition.ConditionDescriptors)
                        {
                            ItemSpecificHelperType currentItemSpecificHelperType = ItemSpecifics.FirstOrDefault(item => item.Name == conditionDescriptor.ConditionDescriptorName);
                            // A descriptor with no matching specific gets a new row, while a
                            // matching row is updated and re-notified so that bound views pick up
                            // the change.
                            if (currentItemSpecificHelperType == null)
                            {
                                currentItemSpecificHelperType = new ItemSpecificHelperType();
                                currentItemSpecificHelperType.SetFromItemCondition(conditionDescriptor);
                                ItemSpecifics.Add(currentItemSpecificHelperType);
                            }
                            else
                            {
                                currentItemSpecificHelperType.SetFromItemCondition(conditionDescriptor);
                                currentItemSpecificHelperType.UpdatePropertyChanged(); //Data troggered
                            } 
                        }
                    }
                }
                // Raised once, after all descriptors have been merged, so listeners see the
                // complete set of specifics.
                ItemConditionChangedEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                // Exceptions are recorded through App.CaptureException rather than shown to the
                // user.
                App.CaptureException(ex);
            }
        }
        #endregion
    }
}
