/*
 * Turns the current state of the ManageItem window into a RensatroItemType that wraps an eBay
 * Trading ItemType, reading the General, Item, Regulatory, Price/Format, Variation, Shipping,
 * Return, Image, Description and Parts Compatibility tabs in a fixed order. Each required value
 * that is missing or invalid ends the build the same way: the offending field or tab goes to
 * SetUserControl, a toast or message may be shown, and null is returned. Draft and SyncDraft
 * targets relax most of these checks. The comp flag skips every upload and a few checks. Images,
 * documents and video are either uploaded, stored as bytes on the item, or passed on as paths or
 * URLs, depending on whether the item is a sync item, a local one or a listing.
 */
using rensatro.Models;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Ebay;
using rensatro.Models.Helper;
using rensatro.Models.Images;
using rensatro.Models.Interfaces;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using rensatro.Services;
using MahApps.Metro.IconPacks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using rensatro.Services.Http;
using System.Windows.Documents;
using rensatro.Models.Ebay.Media;
using rensatro.Models.Events;
using Document = rensatro.Models.Ebay.Media.Document;
using ImageType = rensatro.Models.Images.ImageType;
using ItemCondition = rensatro.Models.Ebay.ItemCondition;
using System.Windows.Documents.Serialization;
using Point = System.Windows.Point;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
using Timer = System.Timers.Timer;

namespace rensatro.Views.Item.ManageItems
{
    /// <summary>
    /// Logique d'interaction pour ManageItem.xaml
    /// </summary>
    public partial class ManageItem : INotifyPropertyChanged, IImageControl, IItemControl, IPriceFormatControl
    {
        /// <summary>
        /// Builds the item for targetStatus, or returns null when validation fails or an exception
        /// is caught. Callers must treat null as "stay in the editor", because the user has already
        /// been pointed at the problem. When comp is true, no images, documents or video are
        /// uploaded, a missing title is allowed, and condition descriptors are not written. All
        /// awaits use ConfigureAwait(true) so the method keeps running on the UI thread, where it
        /// reads and writes tab controls.
        /// </summary>
        private async Task<RensatroItemType> AssembleRensatroItemType(ItemStatusCodeType targetStatus, bool comp = false)
        {
            // Every early return below yields null, and so does either catch block. A non-null
            // result means every check that applied to this target status passed.
            try
            {
                // ebayItem is filled in step by step through the whole method. It is handed to the
                // RensatroItemType constructor early, so that item-level fields (images, schedule,
                // gallery image, ship-to locations) can be added to the wrapper as they come up.
                ItemType ebayItem = new();

                // reqCheck controls the "required" validations below. It is true for every target
                // status except Draft and SyncDraft, so saving a draft skips checks such as
                // category, location, price, duration, pictures and description.
                bool reqCheck = true;

                if (targetStatus == ItemStatusCodeType.Draft
                    || targetStatus == ItemStatusCodeType.SyncDraft)
                {
                    reqCheck = false;
                }

                // source decides how pictures are treated later. A Local source stores bytes or
                // paths on the item, a sync item (IsSyncItem) links binary images by Id, and any
                // other source uploads the pictures to eBay. It also decides whether the shipping
                // block is built.
                ItemSourceCodeType source = Utilities.ConvertItemStatusToSource(targetStatus);

                // When an already hosted listing is being revised, the new ItemType keeps the
                // existing ItemID and WatchCount, so the result refers to the same listing instead
                // of a new one.
                if (IsHostedItemRevise)
                {
                    ebayItem.ItemID = RensatroSourceItem.EbayItemType.ItemID;
                    ebayItem.WatchCount = RensatroSourceItem.EbayItemType.WatchCount;
                }

                RensatroItemType rensatroItem = new(ebayItem, targetStatus);

                rensatroItem.PrivateNotes = ItemTab.PrivateNotes;
                // LastUpdate is stamped in UTC at build time, not at save time.
                rensatroItem.LastUpdate = DateTime.UtcNow;
                // Starts as an empty list that the picture code below adds stored images to. If
                // nothing is added, it is set back to null just before returning.
                rensatroItem.Images = new();
                ebayItem.Site = SelectedSite.SiteName;

                // The currency is derived from the chosen site, and every amount built later (best
                // offer, start, reserve, buy-it-now, retail and variation prices) copies
                // ebayItem.Currency. This line must therefore stay ahead of all price handling.
                ebayItem.Currency = CurrencyUtility.GetDefaultCurrencyCodeType(ebayItem.Site);

                // A title is required even for drafts: only comp mode lets a blank title through.
                // The title is left unset on ebayItem in that case.
                if (!string.IsNullOrWhiteSpace(GeneralTab.TitleProperty))
                {
                    ebayItem.Title = GeneralTab.TitleProperty;
                }
                else if (!comp)
                {
                    // Resets the title to an empty string before pointing the user at the title
                    // box. The same reset-then-focus pattern is used for the other required text
                    // fields below.
                    GeneralTab.TitleProperty = "";
                    SetUserControl(0, GeneralTab.CmbTitle);
                    return null;
                }

                if (!string.IsNullOrWhiteSpace(GeneralTab.SubTitleProperty))
                {
                    ebayItem.SubTitle = GeneralTab.SubTitleProperty;
                }

                // The category check looks at the name, not the ID. A category ID without a name
                // is dropped, and for a non-draft target it counts as missing.
                if (!string.IsNullOrEmpty(GeneralTab.PrimaryCategoryName))
                {
                    ebayItem.PrimaryCategory = new()
                    {
                        CategoryID = GeneralTab.PrimaryCategoryID,
                        CategoryName = GeneralTab.PrimaryCategoryName
                    };
                }
                else if (reqCheck)
                {
                    GeneralTab.PrimaryCategoryName = "";
                    SetUserControl(0, GeneralTab.TbPrimaryCategory);
                    return null;
                }

                if (!string.IsNullOrEmpty(GeneralTab.SecondCategoryName))
                {
                    ebayItem.SecondaryCategory = new()
                    {
                        CategoryID = GeneralTab.SecondCategoryID,
                        CategoryName = GeneralTab.SecondCategoryName
                    };
                }

                // SyncScheduled uses the application's own scheduler: the "rensatro" scheduler is
                // selected on the General tab, and the time goes onto rensatroItem.ScheduleTime,
                // not onto the eBay item.
                if (targetStatus == ItemStatusCodeType.SyncScheduled)
                {
                    GeneralTab.SetScheduler("rensatro");

                    // A missing schedule time always blocks a SyncScheduled build, whatever
                    // reqCheck is.
                    if (GeneralTab.ScheduleTime is null)
                    {
                        GeneralTab.ScheduleTime = null;

                        SetUserControl(0, GeneralTab.DpScheduleTime);
                        return null;
                    }

                    DateTime scheduler = ((DateTime)GeneralTab.ScheduleTime).ToUniversalTime();

                    // A new time must be at least 10 minutes ahead in UTC. An unchanged time
                    // passes, because it equals the source item's saved ScheduleTime. For example,
                    // a time 5 minutes away is rejected if it was just entered, but kept if it was
                    // already saved on the source item.
                    if(RensatroSourceItem?.ScheduleTime != scheduler && scheduler < DateTime.UtcNow.AddMinutes(10))
                    {
                        GeneralTab.ScheduleTime = null;
                        SetUserControl(0, GeneralTab.DpScheduleTime);
                        return null;
                    }

                    rensatroItem.ScheduleTime = scheduler;
                }
                else if (GeneralTab.SchedulerEnabled("ebay"))
                {
                    // With eBay's own scheduler, a time that is not in the future is silently left
                    // off rather than rejected. The comparison uses local time, and the stored
                    // value is converted to UTC.
                    if (GeneralTab.ScheduleTime != null && GeneralTab.ScheduleTime > DateTime.Now)
                    {
                        ebayItem.ScheduleTime = ((DateTime)GeneralTab.ScheduleTime).ToUniversalTime();
                    }
                }

                // Store owners always get a Storefront object, even when no shop category is
                // chosen. Each category ID is read from the selected ComboBoxItem's Tag, and a Tag
                // that does not parse as a long leaves that ID unset.
                if (SettingsHelper.Settings.AccountSettings.StoreOwner)
                {
                    ebayItem.Storefront = new();

                    if (GeneralTab.CmbFirstShopCategory.SelectedIndex > -1 && long.TryParse(((ComboBoxItem)GeneralTab.CmbFirstShopCategory.SelectedItem).Tag.ToString(), out long shopID))
                    {
                        ebayItem.Storefront.StoreCategoryID = shopID;
                    }

                    if (GeneralTab.CmbSecondShopCategory.SelectedIndex > -1 && long.TryParse(((ComboBoxItem)GeneralTab.CmbSecondShopCategory.SelectedItem).Tag.ToString(), out long secShopId))
                    {
                        ebayItem.Storefront.StoreCategory2ID = secShopId;
                    }
                }

                // ConditionID and ConditionDisplayName come from the Item tab's selected
                // condition. They must be set before the condition-descriptor block further down,
                // which reads ebayItem.ConditionID.
                if (ItemTab.ItemCondition != null)
                {
                    ebayItem.ConditionID = ItemTab.ItemCondition.ID;
                    ebayItem.ConditionDisplayName = ItemTab.ItemCondition.DisplayName;
                }
                else if (ItemTab.ConditionEnabled == ConditionEnabledCodeType.Required && reqCheck && ItemTab.ConditionCollection != null)
                {
                    SetUserControl(1, ItemTab.CmbItemCondition);
                    return null;
                }

                if (!string.IsNullOrWhiteSpace(ItemTab.ConditionDescription))
                {
                    ebayItem.ConditionDescription = ItemTab.ConditionDescription;
                }

                // Country is read without a null check on CountryProperty, so the Item tab needs a
                // country object before any build.
                ebayItem.Country = ItemTab.CountryProperty.Country;

                if (!string.IsNullOrWhiteSpace(ItemTab.ItemLocation))
                {
                    ebayItem.Location = ItemTab.ItemLocation;
                }

                if (!string.IsNullOrWhiteSpace(ItemTab.PostalCode))
                {
                    ebayItem.PostalCode = ItemTab.PostalCode;
                }

                // Location and postal code are each optional, but a non-draft needs at least one
                // of them. If both are blank, the user is sent to the location box.
                if (string.IsNullOrWhiteSpace(ItemTab.ItemLocation) && string.IsNullOrWhiteSpace(ItemTab.PostalCode) && reqCheck)
                {
                    ItemTab.ItemLocation = "";
                    SetUserControl(1, ItemTab.TbItemLocation);
                    return null;
                }

                // ProductListingDetails is always attached, even when no identifier and no EPID
                // are set, in which case it goes out empty.
                ProductListingDetailsType productListingDetails = new();

                // The item-level EAN/ISBN/UPC is only used when no variations have been created.
                // Variations carry their own identifiers further down. An identifier type other
                // than these three is ignored.
                if (!VariationCreated && !string.IsNullOrWhiteSpace(ItemTab.ProductIdentifierType) && !string.IsNullOrWhiteSpace(ItemTab.ProductIdentifierValue))
                {
                    if (ItemTab.ProductIdentifierType == "EAN")
                    {
                        productListingDetails.EAN = ItemTab.ProductIdentifierValue;
                    }
                    else if (ItemTab.ProductIdentifierType == "ISBN")
                    {
                        productListingDetails.ISBN = ItemTab.ProductIdentifierValue;
                    }
                    else if (ItemTab.ProductIdentifierType == "UPC")
                    {
                        productListingDetails.UPC = ItemTab.ProductIdentifierValue;
                    }
                }

                // Setting an EPID also turns on IncludeeBayProductDetails, independently of the
                // EAN/ISBN/UPC choice above.
                if (!string.IsNullOrWhiteSpace(ItemTab.EPID))
                {
                    productListingDetails.ProductReferenceID = ItemTab.EPID;
                    productListingDetails.IncludeeBayProductDetails = true;
                }

                ebayItem.ProductListingDetails = productListingDetails;

                if (!string.IsNullOrWhiteSpace(ItemTab.SKU))
                {
                    ebayItem.SKU = ItemTab.SKU;
                }
                else if (reqCheck && SettingsHelper.Settings.MngItemSettings.SetSKUAsRequired)
                {
                    ItemTab.SKU = "";
                    SetUserControl(1, ItemTab.TbSKU);
                    return null;
                }

                // The Regulatory block is created with an EnergyEfficiencyLabel container whenever
                // either file is present. The product information sheet URL is stored inside that
                // same EnergyEfficiencyLabel object, so the container exists even when only the
                // sheet is set.
                if (RegulatoryTab.EnergyEfficiencyLabel != null || RegulatoryTab.ProductInformationSheet != null)
                {
                    ebayItem.Regulatory = new()
                    {
                        EnergyEfficiencyLabel = new()
                    };

                    if (RegulatoryTab.EnergyEfficiencyLabel != null)
                    {
                        // Outside comp mode, the label image is uploaded first and its Source is
                        // then read as the URL. A non-null ErrorMessage after the upload aborts
                        // the build with an error toast. In comp mode, the current Source is used
                        // as it stands.
                        if (!comp)
                        {
                            FullScreenMessage(true, ManageData.FindResource("uploadingpicturestoebay"));
                            await ManageData.UploadImagesToEbayServer(new() { RegulatoryTab.EnergyEfficiencyLabel }).ConfigureAwait(true);

                            if (RegulatoryTab.EnergyEfficiencyLabel.ErrorMessage != null)
                            {
                                SetUserControl(10, null);

                                ShowToastNotificationEvent(null, new ToastNotificationEventArgs()
                                {
                                    Message = ManageData.FindResource("errorwhenuploadingtheenergyefficienclyabel"),
                                    NotificationType = Notification.Wpf.NotificationType.Error
                                });

                                return null;
                            }
                        }

                        ebayItem.Regulatory.EnergyEfficiencyLabel.ImageUrl = RegulatoryTab.EnergyEfficiencyLabel.Source.ToString();
                    }

                    // Handled the same way as the energy label: upload outside comp mode, abort on
                    // ErrorMessage, then use Source as the sheet URL.
                    if (RegulatoryTab.ProductInformationSheet != null)
                    {
                        if (!comp)
                        {
                            FullScreenMessage(true, ManageData.FindResource("uploadingpicturestoebay"));
                            await ManageData.UploadImagesToEbayServer(new() { RegulatoryTab.ProductInformationSheet }).ConfigureAwait(true);

                            if (RegulatoryTab.ProductInformationSheet.ErrorMessage != null)
                            {
                                SetUserControl(10, null);

                                ShowToastNotificationEvent(null, new ToastNotificationEventArgs()
                                {
                                    Message = ManageData.FindResource("errorwhenuploadingtheproductinformationsheet"),
                                    NotificationType = Notification.Wpf.NotificationType.Error
                                });

                                return null;
                            }
                        }

                        ebayItem.Regulatory.EnergyEfficiencyLabel.ProductInformationsheet = RegulatoryTab.ProductInformationSheet.Source.ToString();
                    }
                }

                ProductSafetyType productSafetyType = RegulatoryTab.GetProductSafety();

                if (productSafetyType != null)
                {
                    // The ??= keeps any Regulatory object built above, so product safety, hazmat,
                    // manufacturer, responsible persons and documents all collect on one instance,
                    // in whatever combination the tab has.
                    ebayItem.Regulatory ??= new();
                    ebayItem.Regulatory.ProductSafety = productSafetyType;
                }

                Hazmat hazmatObj = RegulatoryTab.GetHazmatDetails();

                if (hazmatObj != null)
                {
                    ebayItem.Regulatory ??= new();

                    // Hazmat details need at least one pictogram and at least one statement unless
                    // this is a draft. Any() != true treats a null list the same as an empty one.
                    if (reqCheck && (hazmatObj.Pictograms?.Pictogram?.Any() != true
                        || hazmatObj.Statements?.Statement?.Any() != true))
                    {
                        SetUserControl(10, null);

                        ShowToastNotificationEvent(null, new ToastNotificationEventArgs()
                        {
                            Message = ManageData.FindResource("hazmatrequiredfields"),
                            NotificationType = Notification.Wpf.NotificationType.Error
                        });

                        return null;
                    }

                    ebayItem.Regulatory.Hazmat = hazmatObj;
                }

                // A manufacturer is sent only when HasEntry reports at least some data, so an
                // untouched address form is not sent.
                if (RegulatoryTab.Manufacturer?.HasEntry() == true)
                {
                    ebayItem.Regulatory ??= new();
                    ebayItem.Regulatory.Manufacturer = RegulatoryTab.Manufacturer;
                }

                // Only responsible persons with an entry are sent. InitResponsiblePersonTypes is
                // called on the tab's own objects just before they are added to the request.
                if (RegulatoryTab.ResponsiblePersons?.Any(x => x.HasEntry()) == true)
                {
                    ebayItem.Regulatory ??= new();

                    ebayItem.Regulatory.ResponsiblePersons = new()
                    {
                        ResponsiblePerson = new()
                    };

                    foreach (PersonAddressType personAddress in RegulatoryTab.ResponsiblePersons)
                    {
                        if (personAddress.HasEntry())
                        {
                            personAddress.InitResponsiblePersonTypes();
                            ebayItem.Regulatory.ResponsiblePersons.ResponsiblePerson.Add(personAddress);
                        }
                    }
                }

                if (RegulatoryTab.ProductDocuments.Any())
                {
                    ebayItem.Regulatory ??= new();

                    DocumentsType documents = new()
                    {
                        Document = new()
                    };

                    // Documents without a DocumentID are created on eBay first (outside comp
                    // mode), and the returned document replaces the tab's entry. This way a later
                    // build reuses the ID instead of creating the document again. Only DocumentIDs
                    // go into the request.
                    for (int i = 0; i < RegulatoryTab.ProductDocuments.Count; i++)
                    {
                        Document doc = RegulatoryTab.ProductDocuments[i];

                        if (!comp && doc.DocumentID == null)
                        {
                            FullScreenMessage(true, ManageData.FindResource("uploaddocuments"));
                            doc = await ManageData.CreateProductDocument(doc).ConfigureAwait(true);
                            doc.InitPath();
                            RegulatoryTab.ProductDocuments[i] = doc;
                        }

                        documents.Document.Add(new()
                        {
                            DocumentID = doc.DocumentID
                        });
                    }

                    if (documents.Document.Any())
                    {
                        ebayItem.Regulatory.Documents = documents;
                    }
                }

                List<NameValueListType> itemSpecifics = new();

                // Only specifics not used for variations become item specifics. A single-value
                // specific sends just its first selected value. A multi-value specific sends its
                // whole SelectedValues list.
                foreach (var specific in ItemSpecifics)
                {
                    if (specific.IsVariationSpecific == false)
                    {
                        if (specific.SelectedValues.Any())
                        {
                            if (specific.IsSingleValue)
                            {
                                itemSpecifics.Add(new()
                                {
                                    Name = specific.Name,
                                    Value = new() { specific.SelectedValues.First() }
                                });
                            }
                            else
                            {
                                itemSpecifics.Add(new()
                                {
                                    Name = specific.Name,
                                    Value = specific.SelectedValues
                                });
                            }
                        }
                        else if (specific.IsRequired && reqCheck)
                        {
                            SetUserControl(2);

                            NotificationService.ShowWindowToast(
                                WindowToastCodeType.ManageItemToast,
                                ManageData.FindResource("youhavetofilloutmandatoryfields"),
                                Notification.Wpf.NotificationType.Error);

                            return null;
                        }
                    }
                }

                // ItemSpecifics stays null when nothing is selected, which is why the descriptor
                // code below uses ebayItem.ItemSpecifics?.
                if (itemSpecifics.Any()) { ebayItem.ItemSpecifics = itemSpecifics; }

                // Condition descriptors are only built for the two listed ConditionIDs. They are
                // looked up in this window's ItemCondition (not the Item tab's) by matching
                // ConditionId as a string against ebayItem.ConditionID.
                if (ItemCondition != null)
                {
                    if (ebayItem.ConditionID == 4000 || ebayItem.ConditionID == 2750)
                    {
                        ebayItem.ConditionDescriptors = new()
                        {
                            ConditionDescriptor = new()
                        };

                        ItemCondition conditionDetail = ItemCondition.ItemConditions?.FirstOrDefault(x => x.ConditionId == ebayItem.ConditionID.ToString());
                        if (conditionDetail?.ConditionDescriptors?.Any() == true)
                        {
                            foreach (var descriptors in conditionDetail.ConditionDescriptors)
                            {
                                // Only descriptors marked REQUIRED are handled. Each one is read
                                // from the item specific whose Name equals the descriptor name, so
                                // the Specifics tab is where the user enters descriptor values.
                                if (descriptors.ConditionDescriptorConstraint?.Usage == "REQUIRED")
                                {
                                    var specific = ItemSpecifics.FirstOrDefault(x => x.Name == descriptors.ConditionDescriptorName);

                                    if (specific is null && !comp)
                                    {
                                        SetUserControl(2);

                                        NotificationService.ShowWindowToast(
                                            WindowToastCodeType.ManageItemToast,
                                            ManageData.FindResource("youmustentervalueforspecific").Replace("%SPECIFIC_NAME%", descriptors.ConditionDescriptorName),
                                            Notification.Wpf.NotificationType.Error);

                                        return null;
                                    }

                                    // Maps the specific's first selected value to descriptor value
                                    // IDs by comparing value names. For example, if the descriptor
                                    // lists values with names and IDs, and the specific's first
                                    // value equals one of those names, ids holds that value's ID.
                                    // If nothing matches, ids is empty and a non-comp build stops
                                    // with the same toast.
                                    var ids = descriptors.ConditionDescriptorValues.Where(x => x.ConditionDescriptorValueName == specific?.SelectedValues?.FirstOrDefault()).Select(x => x.ConditionDescriptorValueId);

                                    if (!ids.Any() && !comp)
                                    {
                                        SetUserControl(2);

                                        NotificationService.ShowWindowToast(
                                            WindowToastCodeType.ManageItemToast,
                                            ManageData.FindResource("youmustentervalueforspecific").Replace("%SPECIFIC_NAME%", descriptors.ConditionDescriptorName),
                                            Notification.Wpf.NotificationType.Error);

                                        return null;
                                    }

                                    // In comp mode nothing is written here, so
                                    // ConditionDescriptors stays as the empty container created
                                    // above.
                                    if (!comp)
                                    {
                                        // The descriptor is sent by ID: its Name is the descriptor
                                        // ID, and its Value is the matched value IDs.
                                        ConditionDescriptorType conditionDescriptorType = new()
                                        {
                                            Name = descriptors.ConditionDescriptorId,
                                            Value = ids.ToList(),
                                        };

                                        ebayItem.ConditionDescriptors.ConditionDescriptor.Add(conditionDescriptorType);

                                        // The same name is removed from ItemSpecifics, so a value
                                        // sent as a condition descriptor is not also sent as an
                                        // item specific.
                                        var specificsNameValueListType = ebayItem.ItemSpecifics?.FirstOrDefault(x => x.Name == descriptors.ConditionDescriptorName);
                                        if (specificsNameValueListType != null) { ebayItem.ItemSpecifics.Remove(specificsNameValueListType); }
                                    }
                                }
                            }
                        }
                    }
                }

                // ListingType is parsed from the selected listing-type item's Tag. A Tag that is
                // not a ListingTypeCodeType member throws, and the general catch below handles it.
                ebayItem.ListingType = Enum.Parse<ListingTypeCodeType>(((ComboBoxItem)PriceFormatTab.CmbListingType.SelectedItem).Tag.ToString());

                // A missing duration on a non-draft build only gets the generic "something went
                // wrong" toast, and no field is focused.
                if (PriceFormatTab.SelectedDuration != null)
                {
                    ebayItem.ListingDuration = PriceFormatTab.SelectedDuration.CodeType;
                }
                else if (reqCheck)
                {
                    NotificationService.ShowWindowToast(
                                                WindowToastCodeType.ManageItemToast,
                                                ManageData.FindResource("somethingwentwrong"),
                                                Notification.Wpf.NotificationType.Error);

                    return null;
                }

                // Best offer is only sent when the format allows it (BestOfferEnabled) and the
                // user ticked it (BestOfferChecked). Prices of zero or less are treated as unset.
                if (PriceFormatTab.BestOfferEnabled == true && PriceFormatTab.BestOfferChecked == true)
                {
                    ebayItem.BestOfferDetails = new()
                    {
                        BestOfferEnabled = true
                    };

                    // listingDetails collects the minimum and auto-accept prices. It is only
                    // attached to ebayItem by the check below.
                    ListingDetailsType listingDetails = new();
                    if (PriceFormatTab.MinimumBestOfferPrice != null && PriceFormatTab.MinimumBestOfferPrice > 0)
                    {
                        listingDetails.MinimumBestOfferPrice = new()
                        {
                            CurrencyID = ebayItem.Currency,
                            Value = PriceFormatTab.MinimumBestOfferPrice.Value
                        };
                    }

                    if (PriceFormatTab.BestOfferAutoAcceptEnabled == true)
                    {
                        if (PriceFormatTab.AutoAcceptBestOfferPrice != null && PriceFormatTab.AutoAcceptBestOfferPrice > 0)
                        {
                            listingDetails.BestOfferAutoAcceptPrice = new()
                            {
                                CurrencyID = ebayItem.Currency,
                                Value = PriceFormatTab.AutoAcceptBestOfferPrice.Value
                            };
                        }
                    }

                    // ListingDetails, which holds the minimum and auto-accept prices, is attached
                    // when auto-decline or auto-accept is on and at least one of those prices is set.
                    if (PriceFormatTab.BestOfferAutoDeclineEnabled == true || PriceFormatTab.BestOfferAutoAcceptEnabled == true)
                    {
                        if(listingDetails.BestOfferAutoAcceptPrice != null || listingDetails.MinimumBestOfferPrice != null)
                        {
                            ebayItem.ListingDetails = listingDetails;
                        }
                    }
                }

                // VATPercent is copied directly from the tab, with no range check here.
                if (PriceFormatTab.VATEnabled == true)
                {
                    ebayItem.VATDetails = new()
                    {
                        VATPercent = PriceFormatTab.VATProperty
                    };
                }

                ebayItem.eBayPlus = PriceFormatTab.AllowEbayPlus.Value;
                ebayItem.AutoPay = PriceFormatTab.AutoPay.Value;
                ebayItem.PrivateListing = PriceFormatTab.PrivateListing.Value;

                // This replaces PaymentMethods with a list that holds only cash on pickup. The DEV
                // branch further down can replace the list again.
                if (PriceFormatTab.CashOnPickup == true)
                {
                    ebayItem.PaymentMethods = new() { BuyerPaymentMethodCodeType.CashOnPickup };
                }

                // The listing-type list's position decides the pricing branch. Indexes 0 and 1
                // need a start price. Index 0 also takes reserve and buy-it-now prices and is
                // fixed at quantity 1. Index 1 takes a quantity and, if enabled, discount pricing.
                // Index 2 means variations, whose prices and quantity come from the Variation tab.
                if (PriceFormatTab.CmbListingType.SelectedIndex < 2)
                {
                    // A start price of zero or less counts as missing. On a non-draft build it is
                    // cleared and the price box is focused.
                    if (PriceFormatTab.ItemPrice != null && PriceFormatTab.ItemPrice > 0)
                    {
                        ebayItem.StartPrice = new()
                        {
                            CurrencyID = ebayItem.Currency,
                            Value = PriceFormatTab.ItemPrice.Value
                        };
                    }
                    else if (reqCheck)
                    {
                        PriceFormatTab.ItemPrice = null;
                        SetUserControl(5, PriceFormatTab.NudItemPrice);

                        return null;
                    }

                    if (PriceFormatTab.CmbListingType.SelectedIndex == 0)
                    {
                        if (PriceFormatTab.ReservePrice != null && PriceFormatTab.ReservePrice > 0)
                        {
                            ebayItem.ReservePrice = new()
                            {
                                CurrencyID = ebayItem.Currency,
                                Value = PriceFormatTab.ReservePrice.Value
                            };
                        }

                        if (PriceFormatTab.BuyItNowPrice != null && PriceFormatTab.BuyItNowPrice > 0)
                        {
                            ebayItem.BuyItNowPrice = new()
                            {
                                CurrencyID = ebayItem.Currency,
                                Value = PriceFormatTab.BuyItNowPrice.Value
                            };
                        }

                        ebayItem.Quantity = 1;
                    }
                    else if (PriceFormatTab.CmbListingType.SelectedIndex == 1)
                    {
                        // A quantity of 0 is accepted. Only a null quantity blocks a non-draft
                        // build, and the value is truncated to int.
                        if (PriceFormatTab.Quantity != null && PriceFormatTab.Quantity >= 0)
                        {
                            ebayItem.Quantity = (int)PriceFormatTab.Quantity.Value;
                        }
                        else if (reqCheck)
                        {
                            PriceFormatTab.Quantity = null;
                            SetUserControl(5, PriceFormatTab.NudQuantity);

                            return null;
                        }

                        // The original retail price is only sent when the account has discount
                        // pricing enabled and the price is positive.
                        if (SettingsHelper.Settings.AccountSettings.DiscountPricingEnabled && PriceFormatTab.OriginalRetailPrice != null && PriceFormatTab.OriginalRetailPrice > 0)
                        {
                            ebayItem.DiscountPriceInfo = new()
                            {
                                OriginalRetailPrice = new()
                                {
                                    CurrencyID = ebayItem.Currency,
                                    Value = PriceFormatTab.OriginalRetailPrice.Value
                                }
                            };
                        }
                    }

                    // LotSize is applied to both non-variation formats whenever it has a value.
                    // The value is truncated to int.
                    if (PriceFormatTab.LotSize.HasValue)
                    {
                        ebayItem.LotSize = (int)PriceFormatTab.LotSize.Value;
                    }
                }
                else if (PriceFormatTab.CmbListingType.SelectedIndex == 2)
                {
                    // The variation format needs variations both enabled and created, whatever
                    // reqCheck is. The tab that is sent to SetUserControl depends on which of the
                    // two is missing.
                    if (!VariationEnabled || !VariationCreated)
                    {
                        if ((VariationEnabled == false))
                        {
                            SetUserControl(5);
                        }
                        else
                        {
                            SetUserControl(6);
                        }

                        NotificationService.ShowWindowToast(
                           WindowToastCodeType.ManageItemToast,
                           ManageData.FindResource("youdidnothavecreatedvariations"),
                           Notification.Wpf.NotificationType.Error);

                        return null;
                    }

                    VariationsType variationsType = new();

                    // Pictures are sent for one variation dimension only, the one chosen in
                    // SelectedVariationImageType. Each value of that dimension becomes one
                    // VariationSpecificPictureSet.
                    if (VariationTab.SelectedVariationImageType != null)
                    {
                        variationsType.Pictures = new();
                        PicturesType picturesType = new()
                        {
                            VariationSpecificName = VariationTab.SelectedVariationImageType.VariationType,
                            VariationSpecificPictureSet = new()
                        };

                        foreach (VariationTypeImageType types in VariationTab.SelectedVariationImageType.VariationTypeImages)
                        {
                            VariationSpecificPictureSetType variationSpecific = new()
                            {
                                VariationSpecificValue = types.VariationSpecificName
                            };

                            if (types.Images.Any())
                            {
                                variationSpecific.PictureURL = new();

                                // For sync items, URL-type sources are sent as they are. Binary
                                // images put their Id into PictureURL and their bytes into
                                // rensatroItem.Images with Name set to that same Id, which ties
                                // the two together.
                                if (rensatroItem.IsSyncItem)
                                {
                                    foreach (var image in types.Images)
                                    {
                                        switch (image.SourceType)
                                        {
                                            case ImageSourceTypeCode.String:
                                                {
                                                    variationSpecific.PictureURL.Add(image.Source.ToString());
                                                    break;
                                                }
                                            case ImageSourceTypeCode.Binary:
                                                {
                                                    variationSpecific.PictureURL.Add(image.Id);
                                                    rensatroItem.Images.Add(new((byte[])image.Source)
                                                    {
                                                        Name = image.Id
                                                    });
                                                    break;
                                                }
                                        }
                                    }
                                }
                                else if (source == ItemSourceCodeType.Local)
                                {
                                    // For local items the loop index becomes Order, so stored
                                    // images keep their position. The variation value is written
                                    // to VariationInformation, so stored bytes can be matched back
                                    // to their variation.
                                    for (int i = 0; i < types.Images.Count; i++)
                                    {
                                        ImageType image = types.Images[i];
                                        switch (image.ImageStatus)
                                        {
                                            case ImageTypeStatusCode.Local:
                                                {
                                                    // With ManageLocalImages on, local files are
                                                    // compressed and stored on the item. Otherwise the
                                                    // file path itself goes into PictureURL.
                                                    if (SettingsHelper.Settings.ImportExportSettings.ManageLocalImages)
                                                    {
                                                        ImageStorageType imageStorageType = new(await ImageService.GetCompressedImage(image.Source.ToString()).ConfigureAwait(true))
                                                        {
                                                            Order = i,
                                                            Name = image.Name,
                                                            VariationInformation = types.VariationSpecificName
                                                        };

                                                        rensatroItem.Images.Add(imageStorageType);
                                                    }
                                                    else
                                                    {
                                                        variationSpecific.PictureURL.Add(image.Source.ToString());
                                                    }

                                                    break;
                                                }
                                            case ImageTypeStatusCode.BlobImage:
                                                {
                                                    ImageStorageType imageStorageType = new((byte[])image.Source)
                                                    {
                                                        Order = i,
                                                        Name = image.Name,
                                                        VariationInformation = types.VariationSpecificName
                                                    };

                                                    rensatroItem.Images.Add(imageStorageType);
                                                    break;
                                                }
                                            case ImageTypeStatusCode.UploadedOnEbay:
                                            case ImageTypeStatusCode.UploadedOnExternalHost:
                                                {
                                                    variationSpecific.PictureURL.Add(image.Source.ToString());
                                                    break;
                                                }
                                        }
                                    }

                                    // If every image of this value was stored as bytes, PictureURL
                                    // is null rather than an empty list.
                                    if (!variationSpecific.PictureURL.Any()) { variationSpecific.PictureURL = null; }
                                }
                                else
                                {
                                    // For anything else, the value's images are uploaded to eBay.
                                    // An upload error only aborts when reqCheck is on, and the
                                    // message names the image by its URL when the source is a
                                    // string, otherwise by its Name.
                                    FullScreenMessage(true, ManageData.FindResource("uploadingvariationpicture").Replace("%imageKey%", types.VariationSpecificName));
                                    List<ImageType> images = await ManageData.UploadImagesToEbayServer(types.Images).ConfigureAwait(true);
                                    ImageType error = images.FirstOrDefault(x => x.ErrorMessage != null);

                                    if (error != null && reqCheck)
                                    {
                                        SetUserControl(6);
                                        string imageName = error.Name;

                                        if (error.SourceType == ImageSourceTypeCode.String) { imageName = error.Source.ToString(); }

                                        await ShowDefaultMessage(
                                            ManageData.FindResource("erroruploadingvariationpicturestoebay"),
                                            $"{ManageData.FindResource("imagename")} {imageName} - {error.ErrorMessage}").ConfigureAwait(true);

                                        return null;
                                    }

                                    // The uploaded results replace the tab's image list, and their
                                    // Sources become the picture URLs.
                                    types.Images = images;
                                    variationSpecific.PictureURL = images.Select(x => x.Source.ToString()).ToList();
                                }
                            }

                            picturesType.VariationSpecificPictureSet.Add(variationSpecific);
                        }

                        variationsType.Pictures.Add(picturesType);
                    }

                    variationsType.VariationSpecificsSet = new();

                    // Every specific marked as a variation specific goes into
                    // VariationSpecificsSet with all of its selected values.
                    foreach (var specific in ItemSpecifics)
                    {
                        if (specific.IsVariationSpecific == true)
                        {
                            variationsType.VariationSpecificsSet.Add(new()
                            {
                                Name = specific.Name,
                                Value = specific.SelectedValues
                            });
                        }
                    }

                    // The item quantity is the sum of the variation quantities. For example,
                    // variations with quantities 3 and 5 give ebayItem.Quantity 8.
                    int quantity = 0;

                    variationsType.Variation = new();

                    if (VariationTab.Variations?.Count > 0)
                    {
                        foreach (var item in VariationTab.Variations)
                        {
                            VariationType variation = new()
                            {
                                SKU = item.SKU,
                                Quantity = item.Quantity,
                                StartPrice = new()
                                {
                                    CurrencyID = ebayItem.Currency,
                                    Value = item.Price
                                }
                            };

                            quantity += variation.Quantity;

                            variation.VariationSpecifics = new();

                            // Each entry in VariationValues becomes one specific with a single
                            // value. For example, Color=Red gives Name "Color" and Value ["Red"].
                            foreach (var specific in item.VariationValues)
                            {
                                variation.VariationSpecifics.Add(new()
                                {
                                    Name = specific.Key,
                                    Value = new() { specific.Value }
                                });
                            }

                            VariationProductListingDetailsType variationProductListingDetails = new();

                            if (!string.IsNullOrWhiteSpace(item.ProductIdentifierType) && !string.IsNullOrWhiteSpace(item.ProductIdentifierValue))
                            {
                                if (item.ProductIdentifierType == "EAN")
                                {
                                    variationProductListingDetails.EAN = item.ProductIdentifierValue;
                                }
                                else if (item.ProductIdentifierType == "ISBN")
                                {
                                    variationProductListingDetails.ISBN = item.ProductIdentifierValue;
                                }
                                else if (item.ProductIdentifierType == "UPC")
                                {
                                    variationProductListingDetails.UPC = item.ProductIdentifierValue;
                                }
                            }
                            else
                            {
                                if (EANEnabled != ProductIdentiferEnabledCodeType.Disabled)
                                {
                                    variationProductListingDetails.EAN = item.ProductIdentifierValue;
                                }
                                else if (UPCEnabled != ProductIdentiferEnabledCodeType.Disabled)
                                {
                                    variationProductListingDetails.UPC = item.ProductIdentifierValue;
                                }
                                else if (ISBNEnabled != ProductIdentiferEnabledCodeType.Disabled)
                                {
                                    variationProductListingDetails.ISBN = item.ProductIdentifierValue;
                                }
                            }

                            // VariationProductListingDetails is attached only if one of the three
                            // fields ended up non-null.
                            if (variationProductListingDetails.EAN != null || variationProductListingDetails.UPC != null || variationProductListingDetails.ISBN != null)
                            {
                                variation.VariationProductListingDetails = variationProductListingDetails;
                            }

                            if (item.OriginalRetailPrice > 0)
                            {
                                variation.DiscountPriceInfo = new()
                                {
                                    OriginalRetailPrice = new()
                                    {
                                        CurrencyID = ebayItem.Currency,
                                        Value = item.OriginalRetailPrice,
                                    }
                                };
                            }

                            variationsType.Variation.Add(variation);
                        }
                    }

                    // For non-draft builds of items that are not drafts, each variation on the
                    // existing eBay listing that has no match in the new set is added back with
                    // Delete = true, so that it is removed from the listing.
                    if (targetStatus != ItemStatusCodeType.Draft && IsDraftItem() == false)
                    {
                        // Remove missing variations from eBay listing
                        if (RensatroSourceItem?.EbayItemType?.Variations?.Variation != null)
                        {
                            foreach (var ebayVariation in RensatroSourceItem.EbayItemType.Variations.Variation)
                            {
                                // Matching compares only the sorted first values of the specifics
                                // and ignores their names. For example, an eBay variation with
                                // Size=M and Color=Red gives ["M","Red"], and a new variation with
                                // Color=Red and Size=M gives the same list, so the two match.
                                List<string> allValues = ebayVariation.VariationSpecifics.Select(x => x.Value.FirstOrDefault()).OrderBy(x => x).ToList();

                                if (variationsType.Variation.FirstOrDefault(x => x.VariationSpecifics.Select(y => y.Value.FirstOrDefault()).OrderBy(z => z).SequenceEqual(allValues)) == null)
                                {
                                    ebayVariation.Delete = true;
                                    // Deleted variations are added after the sum was computed, so
                                    // their quantities are not included in ebayItem.Quantity.
                                    variationsType.Variation.Add(ebayVariation);
                                }
                            }
                        }
                    }

                    ebayItem.Variations = variationsType;

                    ebayItem.Quantity = quantity;
                }

                // With business policies, the payment profile falls back to the default payment
                // policy ID. Shipping and return profiles have no fallback and block non-draft
                // builds when none is selected.
                if (UseBusinessPolicies)
                {
                    ebayItem.SellerProfiles = new();

                    if (PaymentPolicy != null)
                    {
                        ebayItem.SellerProfiles.SellerPaymentProfile = new()
                        {
                            PaymentProfileID = PaymentPolicy.LongID(),
                            PaymentProfileName = PaymentPolicy.Name
                        };
                    }
                    else
                    {
                        ebayItem.SellerProfiles.SellerPaymentProfile = new()
                        {
                            PaymentProfileID = PolicyService.DefaultPaymentPolicyId()
                        };
                    }

                    if (ShippingTab.SelectedPolicy != null)
                    {
                        ebayItem.SellerProfiles.SellerShippingProfile = new()
                        {
                            ShippingProfileID = ShippingTab.SelectedPolicy.LongID(),
                            ShippingProfileName = ShippingTab.SelectedPolicy.Name
                        };
                    }
                    else if (reqCheck)
                    {
                        SetUserControl(7);

                        NotificationService.ShowWindowToast(
                            WindowToastCodeType.ManageItemToast,
                            ManageData.FindResource("pleaseselectshippingprofile"),
                            Notification.Wpf.NotificationType.Error);

                        return null;
                    }

                    if (ReturnTab.SelectedPolicy != null)
                    {
                        ebayItem.SellerProfiles.SellerReturnProfile = new()
                        {
                            ReturnProfileID = ReturnTab.SelectedPolicy.LongID(),
                            ReturnProfileName = ReturnTab.SelectedPolicy.Name
                        };
                    }
                    else if (reqCheck)
                    {
                        SetUserControl(8);

                        NotificationService.ShowWindowToast(
                            WindowToastCodeType.ManageItemToast,
                            ManageData.FindResource("pleaseselectreturnprofile"),
                            Notification.Wpf.NotificationType.Error);

                        return null;
                    }
                }

                // The classic shipping, return and location fields are built unless business
                // policies are used for a Local item. So a non-local item carries both the
                // profiles and these details.
                if (!UseBusinessPolicies || source != ItemSourceCodeType.Local)
                {
                    if (App.Production == ProductionCode.DEV)
                    {
                        ebayItem.PaymentMethods = new() { BuyerPaymentMethodCodeType.PayPal };
                        ebayItem.PayPalEmailAddress = "tmp@example.com";
                    }

                    // GetShippingDetails receives reqCheck and does its own validation. A null
                    // result always aborts, even for drafts, but only non-drafts move the user to
                    // the shipping tab.
                    ebayItem.ShippingDetails = ShippingTab.GetShippingDetails(reqCheck);

                    if (ebayItem.ShippingDetails == null)
                    {
                        if (reqCheck)
                        {
                            SetUserControl(7);
                        }

                        return null;
                    }

                    if (ShippingTab.SelectedHandleTime != null)
                    {
                        // The handling time's value is turned into a string and parsed as an int.
                        // A value that is not an integer would throw and reach the general catch.
                        ebayItem.DispatchTimeMax = int.Parse(ShippingTab.SelectedHandleTime.Value.ToString());
                    }

                    rensatroItem.InitShipToLocations(ShippingTab.GetShipToLocations());

                    // For new listings, an empty exclusion list is sent as the single entry
                    // "NONE". When there are exclusions, ShipToRegistrationCountry is switched on
                    // in BuyerRequirementDetails. Revisions of hosted items leave both as they
                    // are.
                    if (!IsHostedItemRevise)
                    {
                        if (ebayItem.ShippingDetails.ExcludeShipToLocation?.Count > 0)
                        {
                            ebayItem.BuyerRequirementDetails = new()
                            {
                                ShipToRegistrationCountry = true
                            };
                        }
                        else
                        {
                            ebayItem.ShippingDetails.ExcludeShipToLocation = new() { "NONE" };
                        }
                    }

                    ebayItem.ReturnPolicy = ReturnTab.GetTradingReturnType();
                }

                // Package details are set for every source and policy setup, unlike the shipping
                // block above.
                ebayItem.ShippingPackageDetails = ShippingTab.GetShippingPackageDetails();

                if (ImageTab.Images.Any())
                {
                    ebayItem.PictureDetails = new()
                    {
                        PictureURL = new()
                    };

                    // The main pictures follow the same three paths as the variation pictures:
                    // sync items link binary images by Id, local items store bytes or paths, and
                    // all other items upload.
                    if (rensatroItem.IsSyncItem)
                    {
                        foreach (var image in ImageTab.Images)
                        {
                            switch (image.SourceType)
                            {
                                case ImageSourceTypeCode.String:
                                    {
                                        ebayItem.PictureDetails.PictureURL.Add(image.Source.ToString());
                                        break;
                                    }
                                case ImageSourceTypeCode.Binary:
                                    {
                                        ebayItem.PictureDetails.PictureURL.Add(image.Id);
                                        rensatroItem.Images.Add(new((byte[])image.Source)
                                        {
                                            Name = image.Id
                                        });
                                        break;
                                    }
                            }
                        }
                    }
                    else if (source == ItemSourceCodeType.Local)
                    {
                        bool saveImages = SettingsHelper.Settings.ImportExportSettings.ManageLocalImages;
                        ImageType firstImage = ImageTab.Images.FirstOrDefault();

                        // The gallery image is a base64 copy of the first picture. It is made when
                        // that picture is a blob, or when local images are being saved. A
                        // Local-status first image only gets here when saving is on.
                        if (firstImage.ImageStatus == ImageTypeStatusCode.BlobImage || saveImages)
                        {
                            switch (firstImage.ImageStatus)
                            {
                                case ImageTypeStatusCode.Local:
                                    rensatroItem.GalleryImage = await ImageService.GetBase64Image(firstImage.Source.ToString(), isFile: true).ConfigureAwait(true);
                                    break;

                                case ImageTypeStatusCode.BlobImage:
                                    rensatroItem.GalleryImage = await ImageService.GetBase64Image((byte[])firstImage.Source).ConfigureAwait(true);
                                    break;
                            }
                        }

                        for (int i = 0; i < ImageTab.Images.Count; i++)
                        {
                            ImageType image = ImageTab.Images[i];
                            switch (image.ImageStatus)
                            {
                                case ImageTypeStatusCode.Local:
                                    {
                                        if (saveImages)
                                        {
                                            ImageStorageType imageStorageType = new(await ImageService.GetCompressedImage(image.Source.ToString()).ConfigureAwait(true))
                                            {
                                                Order = i,
                                                Name = image.Name
                                            };

                                            rensatroItem.Images.Add(imageStorageType);
                                        }
                                        else
                                        {
                                            ebayItem.PictureDetails.PictureURL.Add(image.Source.ToString());
                                        }

                                        break;
                                    }
                                case ImageTypeStatusCode.BlobImage:
                                    {
                                        ImageStorageType imageStorageType = new((byte[])image.Source)
                                        {
                                            Order = i,
                                            Name = image.Name
                                        };

                                        rensatroItem.Images.Add(imageStorageType);
                                        break;
                                    }
                                case ImageTypeStatusCode.UploadedOnEbay:
                                case ImageTypeStatusCode.UploadedOnExternalHost:
                                    {
                                        ebayItem.PictureDetails.PictureURL.Add(image.Source.ToString());
                                        break;
                                    }
                            }
                        }

                        // Local items are marked with the EPS picture source. Their stored images
                        // are recorded on rensatroItem.Images, not as URLs.
                        ebayItem.PictureDetails.PictureSource = PictureSourceCodeType.EPS;
                    }
                    else
                    {
                        // The upload runs on all tab images. Any error aborts, even for drafts,
                        // and the message names the first failing image.
                        FullScreenMessage(true, ManageData.FindResource("uploadingpicturestoebay"));
                        List<ImageType> images = await ManageData.UploadImagesToEbayServer(ImageTab.Images.ToList()).ConfigureAwait(true);
                        ImageType error = images.FirstOrDefault(x => x.ErrorMessage != null);

                        if (error != null)
                        {
                            SetUserControl(3);
                            await ShowDefaultMessage(
                                ManageData.FindResource("erroruploadingpicturestoebay"),
                                $"{ManageData.FindResource("imagename")} {error.Name} - {error.ErrorMessage}").ConfigureAwait(true);

                            return null;
                        }

                        // PictureDetails is rebuilt here and the URLs are read from
                        // ImageTab.Images.
                        ebayItem.PictureDetails = new()
                        {
                            PictureURL = new()
                        };

                        foreach (var image in ImageTab.Images)
                        {
                            ebayItem.PictureDetails.PictureURL.Add(image.Source.ToString());
                        }

                        ebayItem.PictureDetails.PhotoDisplay = PhotoDisplayCodeType.SuperSize;
                    }

                    // GalleryType applies to every path that had pictures: Plus when GalleryPlus
                    // is ticked, otherwise the standard gallery.
                    ebayItem.PictureDetails.GalleryType = (ImageTab.GalleryPlus == true) ? GalleryTypeCodeType.Plus : GalleryTypeCodeType.Gallery;
                }
                else if (reqCheck)
                {
                    SetUserControl(3);

                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("youhavetoselectatleastonepicture"), Notification.Wpf.NotificationType.Error);
                    return null;
                }
                else
                {
                    // Drafts without pictures still get an empty PictureDetails with an empty URL
                    // list, rather than null.
                    ebayItem.PictureDetails = new()
                    {
                        PictureURL = new()
                    };
                }

                // The upload below only runs outside comp mode, for non-sync sources, when the
                // video is PENDING_UPLOAD and has a path. After the upload, SetVideoDetails
                // refreshes the tab, so the VideoID check further down sees the new ID.
                if (ImageTab.VideoDetails != null)
                {
                    // A video still waiting on the video server is uploaded for Local items and for a listing
                    // (not for Sync items), never in comp mode.
                    // The response updates the tab, so the VideoID check below can see the new ID.
                    if (!comp && source != ItemSourceCodeType.Sync && ImageTab.VideoDetails.Status == VideoStatusCodeType.PENDING_UPLOAD && !string.IsNullOrWhiteSpace(ImageTab.VideoDetails.UploadPath))
                    {
                        FullScreenMessage(true, ManageData.FindResource("uploadingvideo"));

                        rensatro.Services.Http.Ebay.Request.UploadVideoResponse response = await (new rensatro.Services.Http.Ebay.Request.UploadVideoRequest(
                            new rensatro.Services.Http.Ebay.Request.RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID))).Execute(ImageTab.VideoDetails.UploadPath).ConfigureAwait(true);

                        if (response != null)
                        {
                            ImageTab.SetVideoDetails(response.VideoDetails);
                        }
                    }

                    ebayItem.VideoDetails ??= new();

                    if (ImageTab.VideoDetails.VideoID != null)
                    {
                        ebayItem.VideoDetails.VideoID = new()
                        {
                            ImageTab.VideoDetails.VideoID
                        };
                    }
                    else if (ImageTab.VideoDetails.Status == VideoStatusCodeType.PENDING_UPLOAD && ImageTab.VideoDetails.UploadPath != null)
                    {
                        ebayItem.VideoDetails.LocalPath = ImageTab.VideoDetails.UploadPath;
                    }
                }

                if (PartsCompatibilityEnabled)
                {
                    if (PartsCompatibilityTab is not null)
                    {
                        ebayItem.ItemCompatibilityList = PartsCompatibilityTab.GetCompatibilities();
                        // The compatibility count follows the list. It is 0 when the tab returns
                        // no list or no entries.
                        ebayItem.ItemCompatibilityCount = ebayItem.ItemCompatibilityList?.Compatibility?.Count() ?? 0;
                    }
                }

                // The description is rendered last because GetHtml receives the finished ebayItem
                // and the target status. Fields set after this line would not be visible to the
                // template.
                ebayItem.Description = await DescriptionTab.TemplateEditor.GetHtml(ebayItem, targetStatus).ConfigureAwait(true);

                // A blank rendered description blocks non-draft builds and sends the user to the
                // description tab.
                if (string.IsNullOrWhiteSpace(ebayItem.Description) && reqCheck)
                {
                    SetUserControl(4);

                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("youhavetoprovideadescription"), Notification.Wpf.NotificationType.Error);
                    return null;
                }

                // An empty image list is turned into null, so callers can test Images for null
                // instead of counting.
                if (!rensatroItem.Images.Any())
                {
                    rensatroItem.Images = null;
                }

                return rensatroItem;
            }
            catch (FileNotFoundException)
            {
                // A missing file ends the build with null and no toast or exception report.
                return null;
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(
                    WindowToastCodeType.ManageItemToast,
                    ManageData.FindResource("somethingwentwrong"),
                    Notification.Wpf.NotificationType.Error);

                // Any other failure shows the generic toast. The source listing's ItemID is
                // attached to the exception data, and may be null for new items, before the
                // exception is reported.
                ex.Data.Add("ItemID", RensatroSourceItem?.EbayItemType?.ItemID);
                App.CaptureException(ex);

                return null;
            }
        }
    }
}
