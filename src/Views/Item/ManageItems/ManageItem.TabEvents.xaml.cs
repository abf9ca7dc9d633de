/*
 * Code-behind for the item editor that handles events raised by its tabs: item condition changes,
 * regulatory label loading, eBay site switching, reloading and importing items, and adding,
 * editing, sorting and deleting item specifics and variation specifics. The ItemSpecifics list is
 * the shared state. Handlers change it and then either call UpdateSpecificsView to rebuild the
 * specifics and variation tabs from it, or move single entries between SpecificTab and
 * VariationTab by hand. Handlers that call a remote request show a full-screen busy message first
 * and hide it in a finally block. Most of them turn failures into a toast and report them through
 * App.CaptureException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.SimpleChildWindow;
using Syncfusion.Data.Extensions;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Media;
using rensatro.Models.Events;
using rensatro.Models.Exceptions;
using rensatro.Models.Helper;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Views.Item.ManageItems.ChildWindows;
using rensatro.Views.Item.ManageItems.UserControls;
using ItemCondition = rensatro.Models.Ebay.ItemCondition;
using SiteDetails = rensatro.Models.Ebay.SiteDetails;
using rensatro.Models.Ebay.Taxonomy;
using rensatro.Models.Ebay.Account;
using VideoDetailsType = rensatro.Models.Ebay.Media.VideoDetailsType;

namespace rensatro.Views.Item.ManageItems
{
    /// <summary>
    /// Interaction logic for ManageItem.xaml
    /// </summary>
    public partial class ManageItem
    {
        #region Events
        /// <summary>
        /// Runs when the item condition changes. Every specific flagged as a rating is unflagged.
        /// Then, only for condition IDs 2750 and 4000, the matching condition's descriptors are
        /// copied onto the specifics that share their names. For example, ID 4000 is turned into
        /// the string "4000" and compared with ConditionId. A descriptor whose name matches no
        /// specific is skipped.
        /// </summary>
        private void ItemConditionChangedEvent(object sender, EventArgs e)
        {
            // Every early return below still reaches the finally block, so the specifics tab is
            // rebuilt even when no descriptor was applied.
            try
            {
                //Remove all other item conditions
                ItemSpecifics?.Where(x => x.IsRating).ForEach(x=>
                {
                    // The flags are cleared before the new condition is checked, so specifics set
                    // by the previous condition don't stay required when the new one has no
                    // descriptors.
                    x.IsRequired = false;
                    x.IsRating = false;
                });

                //If is not null
                if (ItemCondition == null) return;
                // Both the condition catalogue and the tab's chosen condition must exist; with
                // either missing, only the reset above applies.
                if (ItemTab.ItemCondition == null) return;

                var conditionId = ItemTab.ItemCondition.ID;

                // Any other condition ID stops here, after the rating flags have already been
                // cleared.
                if (conditionId != 2750 &&
                    conditionId != 4000) return;

                // The catalogue stores IDs as strings, so the numeric ID is converted before the
                // comparison.
                var cond = ItemCondition.ItemConditions?.FirstOrDefault(x => x.ConditionId == conditionId.ToString());
                if (cond == null) return;

                //Check for grade condition, if don't exists, we're done
                if (!cond.ConditionDescriptors?.Any()??true) return;

                //Get descriptors of ItemCondition
                foreach (var descriptors in cond.ConditionDescriptors)
                {
                    //Check against specific
                    var itemSpecific = ItemSpecifics.FirstOrDefault(x => x.Name == descriptors.ConditionDescriptorName);
                    
                    //If match not found, we're moving on.
                    if (itemSpecific == null) continue;

                    //If match, let's pass the parameters.
                    itemSpecific.SetFromItemCondition(descriptors);
                    // Raises change notification so bound views pick up the values just copied
                    // from the descriptor.
                    itemSpecific.UpdatePropertyChanged();
                }
            }
            catch (Exception ex)
            {
                // Errors are only reported here, with no toast; the finally block still refreshes
                // the view.
                App.CaptureException(ex);
            }
            finally
            {
                // Only the specifics tab is rebuilt; the variations view is left as it is.
                UpdateSpecificsView(true, false);
            }
        }

        /// <summary>
        /// Event wrapper that awaits the Task-returning method, so other code can await the same
        /// load directly.
        /// </summary>
        private async void LoadHazardMaterialLabelsEvent(object sender, EventArgs e)
        {
            await LoadHazardMaterialLabels();
        }

        /// <summary>
        /// Fetches the hazardous material labels once per editor. While RegulatoryTab.HazardLabels
        /// is non-null, later calls return at once without a request.
        /// </summary>
        public async Task LoadHazardMaterialLabels()
        {
            try
            {
                // This early return is inside the try, so the finally block still calls
                // FullScreenMessage(false) even though no message was shown.
                if (RegulatoryTab.HazardLabels != null) return;
                FullScreenMessage(true, ManageData.FindResource("requireddetailsloaded"));

                // The request context is built from the configured site ID and the current account
                // ID.
                HazardousMaterialsLabelsRequest request = new(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID,
                                                                                 UserData.AccountInformation.AccountID));

                // If the request throws, HazardLabels stays null, so the next call tries again.
                RegulatoryTab.HazardLabels = await request.Execute();
            }
            catch (Exception ex)
            {
                // A failure is only reported here; the user sees no toast and the busy message is
                // cleared in finally.
                App.CaptureException(ex);
            }
            finally
            {
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Event wrapper that awaits LoadProductSafetyLabels, like the hazard-label wrapper above.
        /// </summary>
        private async void LoadProductSafetyLabelsEvent(object sender, EventArgs e)
        {
            await LoadProductSafetyLabels();
        }

        /// <summary>
        /// Loads product safety labels once. It is cached in RegulatoryTab.ProductSafetyLabels and
        /// follows the same try, cache and finally steps as LoadHazardMaterialLabels.
        /// </summary>
        public async Task LoadProductSafetyLabels()
        {
            try
            {
                // A non-null value means the labels are already loaded, so no request is sent.
                if (RegulatoryTab.ProductSafetyLabels != null) return;
                FullScreenMessage(true, ManageData.FindResource("requireddetailsloaded"));

                ProductSafetyLabelsRequest request = new(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID,
                                                                                   UserData.AccountInformation.AccountID));

                // When the request throws, the property stays null and a later call requests
                // again.
                RegulatoryTab.ProductSafetyLabels = await request.Execute();
            }
            catch (Exception ex)
            {
                // Reported without a toast, as in the hazard label loader.
                App.CaptureException(ex);
            }
            finally
            {
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Handles a new selection in the eBay site combo box. The user confirms the switch, and
        /// after that the site data is reloaded and the controls are reset. If the user declines,
        /// the previous site is selected again.
        /// </summary>
        private async void SiteDetails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // IgnoreSiteSelection is set just before this handler changes the selection itself.
            // The resulting event lands here and is swallowed once. A negative index means nothing
            // is selected.
            if (IgnoreSiteSelection || cmbSiteDetails.SelectedIndex < 0)
            {
                //Resets our ignore due to previous behaviors
                IgnoreSiteSelection = false;
                // The flag is one-shot: it is cleared on the event it suppresses, so the next
                // selection made by the user is handled normally.
                return;
            }

            // Read before the await, because the dialog yields and the selection could change
            // during it.
            var siteDetail = SelectedSite;
            
            // The %SITENAME% placeholder in the localized text is replaced with the chosen site's
            // name.
            var dialogResult = await
                ManageData.ShowMessageDialogAsync(
                    this, ManageData.FindResource("changeebaysite"),
                    ManageData.FindResource("doyouwanttoswitchtoebaysite")
                             .Replace("%SITENAME%", siteDetail.SiteName.ToString()),
                    ManageData.FindResource("switch"), ManageData.FindResource("cancel"));

            if (dialogResult == MessageDialogResult.Affirmative)
            {
                try
                {
                    // The busy message is started with the site-specific key "ebay-" plus the site
                    // name.
                    FullScreenMessage(true, $"ebay-{siteDetail.SiteName}", ManageData.FindResource("loadingebaydetails"));
                    
                    // The default market is set before the details are loaded, so InitEbayDetails
                    // works with the newly chosen site.
                    ManageData.EbayDetails.SetDefaultEbayMarket(siteDetail.SiteID, siteDetail.SiteName);
                    
                    // InitEbayDetails runs on a thread-pool thread, so the UI thread stays
                    // responsive while the busy message is shown.
                    await Task.Run(() => ManageData.EbayDetails.InitEbayDetails());
                    // ResetControls runs only after the details have loaded, so the controls are
                    // rebuilt from the new site's data.
                    ResetControls(true);
                }
                catch (Exception ex)
                {
                    // On failure the new default market has already been set; only the controls
                    // reset is skipped.
                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                        ManageData.FindResource("somethingwentwrong"),
                                                        Notification.Wpf.NotificationType.Error);
                    App.CaptureException(ex);
                }
                finally
                {
                    // The busy message is hidden whether the switch succeeded or failed.
                    FullScreenMessage(false);
                }
            }
            else
            {
                // The site that was deselected is looked up by reference in SiteDetails, so its
                // index can be selected again.
                for (var i = 0; i < SiteDetails.Count; i++)
                {
                    // Uses the first removed item from the event args, which is the site that was
                    // selected before this change.
                    if (SiteDetails[i] != e.RemovedItems[0]) continue;
                    // Set before SelectedIndex is changed, because that change raises this handler
                    // again and must return at once.
                    IgnoreSiteSelection = true;
                    cmbSiteDetails.SelectedIndex = i;
                    // Stops at the first match; setting the index once is enough.
                    break;
                }
            }
        }

        /// <summary>
        /// Fetches the details of one eBay video by its ID. It returns null when the request fails,
        /// so callers have to handle a null result.
        /// </summary>
        private async Task<VideoDetailsType> GetVideoDetails(string videoId)
        {
            // The busy message is shown before the try, and the finally block always hides it.
            FullScreenMessage(true, ManageData.FindResource("loadvideodetails"));

            try
            {
                var request =
                    new GetVideoRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID,
                                                           UserData.AccountInformation.AccountID));

                // Only the VideoDetails part of the response is returned to the caller.
                return (await request.Execute(videoId)).VideoDetails;
            }
            catch (Exception)
            {
                // The error is shown to the user as a toast and is not passed to
                // App.CaptureException.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                    ManageData.FindResource("videocouldnotbeloaded"),
                                                    Notification.Wpf.NotificationType.Error);
                return null;
            }
            finally
            {
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Downloads the current eBay data of the source item by its ItemID and fills the whole
        /// editor from it again.
        /// </summary>
        private async void ReloadItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The busy message stays up through the download and the value reset; the finally
                // block clears it.
                FullScreenMessage(true, ManageData.FindResource("loadingitem"));

                //Download Item by ItemId
                RensatroSourceItem.EbayItemType = await ItemService.GetEbayItemTypeCall(RensatroSourceItem.ItemID, true);

                // The true flag is passed with the downloaded item; the code right after treats
                // this call as a reset that re-enables every field.
                await SetRensatroItemValues(RensatroSourceItem, true);

                // The reset re-enabled every field, so the locks of a listed item are set again.
                if (IsHostedItemRevise)
                {
                    DisableInputFieldsForHostedItem();
                }
            }
            catch (RensatroException wex)
            {
                // A RensatroException carries a message meant for the user. Any other exception
                // gets the generic text instead.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, wex.Error.ErrorMessage,
                                                    Notification.Wpf.NotificationType.Error);
            }
            catch(Exception ex)
            {
                // The generic error text is shown here.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                    ManageData.FindResource("somethingwentwrong"),
                                                    Notification.Wpf.NotificationType.Error);
            }
            finally
            {
                // Runs on success and on both error paths.
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Opens the import child window and, if the user confirms, imports the chosen item data
        /// into the editor.
        /// </summary>
        private async void ImportItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window is created with true and returns an ItemDataImportType, or null when
                // the user cancels.
                var result = await ManageData.ShowChildWindowAsync<ItemDataImportType>(this, new ImportItemDataChildWindow(true));

                // On cancel the method returns before any busy message is shown.
                if (result == null) return;
                FullScreenMessage(true, ManageData.FindResource("loadingitem"));
                // The import data and the full import result are both passed on.
                await ImportItem(result.ItemData, result);
                // The busy message is hidden here on success and in the catch on failure, since
                // there is no finally block.
                FullScreenMessage(false);
            }
            catch(Exception ex)
            {
                // The busy message is cleared first, so the toast is not covered by it.
                FullScreenMessage(false);
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                    ManageData.FindResource("somethingwentwrong"),
                                                    Notification.Wpf.NotificationType.Error);
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Rebuilds one or both specifics views from the shared ItemSpecifics list. The
        /// null-conditional calls make it a no-op for any tab that doesn't exist yet.
        /// </summary>
        public void UpdateSpecificsView(bool updateItemSpecifics, bool updateVariations)
        {
            // SpecificTab and VariationTab get the same full list from ResetSpecifics; the code
            // here does not filter it by variation flag.
            if(updateItemSpecifics)
                SpecificTab?.ResetSpecifics(ItemSpecifics);

            if (updateVariations)
                VariationTab?.ResetSpecifics(ItemSpecifics);
        }

        /// <summary>
        /// Requests the suggested specifics for the category that is currently chosen on the
        /// general tab.
        /// </summary>
        private async void DownloadSuggestedItemSpecificsEvent(object sender, EventArgs e)
        {
            await DownloadSuggestedItemSpecifics(GeneralTab.PrimaryCategoryID);
        }

        /// <summary>
        /// Downloads the aspects eBay suggests for a category and merges them into ItemSpecifics by
        /// localized name. Existing entries are updated in place and new ones are appended.
        /// </summary>
        private async Task DownloadSuggestedItemSpecifics(string categoryID)
        {
            try
            {
                // A blank or whitespace category ID gives a warning toast and no request; the busy
                // message was never shown.
                if (string.IsNullOrWhiteSpace(categoryID))
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                        ManageData.FindResource("youhavetoselectacategory"),
                                                        Notification.Wpf.NotificationType.Warning);
                    return;
                }

                // The finally block clears this message on every path, including the early returns
                // below.
                FullScreenMessage(true, ManageData.FindResource("loadsuggestedspecifics"));

                var request =
                    new GetItemAspectsForCategoryRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID,
                                                                            UserData.AccountInformation.AccountID));

                var getSpecificResults = await request.Execute(categoryID);
                    
                // These two switches are set once the request has succeeded, even when it returned
                // no aspects, so the user can't download again.
                SpecificTab.EnableDownloadSuggestedSpecifics = false;
                SpecificTab.HideSuggestedSpecificOption = true;

                // A null or empty aspect list ends the method here without rebuilding the views.
                if (!(getSpecificResults.Aspects?.Any()??false)) return;

                foreach (var aspect in getSpecificResults.Aspects)
                {
                    // The match is by exact name, so an aspect whose name differs in any character
                    // from every existing specific is added as a new entry.
                    var specific = ItemSpecifics.FirstOrDefault(item => item.Name == aspect.LocalizedAspectName);

                    if (specific == null)
                    {
                        // A new specific is filled from the aspect before it is added, so it never
                        // sits in the list half-filled.
                        specific = new();
                        specific.SetFromAspects(aspect);
                        ItemSpecifics.Add(specific);
                    }
                    else
                    {
                        specific.SetFromAspects(aspect);
                        // Existing specifics are changed in place, so change notification is
                        // raised for their bindings.
                        specific.UpdatePropertyChanged();
                    }
                }

                // Both views are rebuilt, because new specifics may have been appended to the
                // shared list.
                UpdateSpecificsView(true, true);
            }
            catch (RensatroException dwex)
            {
                // A RensatroException shows its own message and is not passed to
                // App.CaptureException.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, dwex.Error.ErrorMessage,
                                                    Notification.Wpf.NotificationType.Error);
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                    ManageData.FindResource("somethingwentwrong"),
                                                    Notification.Wpf.NotificationType.Error);
                App.CaptureException(ex);
            }
            finally
            {
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Creates a specific when the event carries none, or edits the given one in a child window
        /// that matches its kind.
        /// </summary>
        private async void ManageItemSpecific(object sender, ItemSpecificEventArgs e)
        {
            ItemSpecificHelperType result;

            try
            {
                // A null Specific means "add new": the multiple-values window opens with only the
                // current list.
                if (e.Specific == null)
                {
                    result = await ManageData.ShowChildWindowAsync<ItemSpecificHelperType>(this, new ItemSpecificMultipleValuesChildWindow(ItemSpecifics));

                    //User canceled, not creating
                    if (result == null) return;

                    // The new specific goes into the shared list and onto the specifics tab
                    // directly, without rebuilding the views.
                    ItemSpecifics.Add(result);

                    SpecificTab.AddSpecific(result);
                }
                else
                {
                    var specific = e.Specific;

                    // A single-value specific that is not used for variations gets the
                    // single-value editor. Every other specific, including single-value variation
                    // specifics, gets the multiple-values editor.
                    if (specific.IsSingleValue && !specific.IsVariationSpecific)
                    {
                        result = await ManageData.ShowChildWindowAsync<ItemSpecificHelperType>(this, new ItemSpecificSingleValueChildWindow(ItemSpecifics, specific));

                    }
                    else
                    {
                        // DisableNameRevise is taken from the event, so the caller decides whether
                        // the name can be edited.
                        result = await ManageData.ShowChildWindowAsync<ItemSpecificHelperType>(this, new ItemSpecificMultipleValuesChildWindow(ItemSpecifics, specific){DisableNameRevise = e.DisableNameRevise});
                    }

                    ////User canceled, not creating
                    if (result == null) return;

                    // The returned object is not stored; only change notification is raised on the
                    // specific that was passed in.
                    specific.UpdatePropertyChanged();

                }
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                    ManageData.FindResource("somethingwentwrong"),
                                                    Notification.Wpf.NotificationType.Error);
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Opens the sort window on the shared list and replaces ItemSpecifics with the order it
        /// returns.
        /// </summary>
        private async void SortItemSpecifics(object sender, ItemSpecificEventArgs e)
        {
            var result =
                await ManageData.ShowChildWindowAsync<List<ItemSpecificHelperType>>(
                    this, new SortSpecificsChildWindow(ItemSpecifics){ShowVariationSpecifics = e.IsVariationSpecific});

            // A null result means the user cancelled, and the current order is kept.
            if (result == null) return;
            // The whole list is replaced, so anything holding the old list object no longer sees
            // the current one.
            ItemSpecifics = result;

            // Both views are rebuilt because the order of the shared list changed.
            UpdateSpecificsView(true, true);
        }

        /// <summary>
        /// Lets the user reorder the selected values of one specific.
        /// </summary>
        private async void SortItemSpecificValues(object sender, ItemSpecificEventArgs e)
        {
            var result =
                await ManageData.ShowChildWindowAsync<List<string>>(this, new SortValuesChildWindow(e.Specific.SelectedValues));

            if (result == null) return;
            // The returned list replaces SelectedValues as a whole.
            e.Specific.SelectedValues = result;
            UpdateSpecificsView(true, true);
        }

        /// <summary>
        /// Deletes the specifics carried by the event, after a confirmation dialog unless
        /// information messages are hidden in settings.
        /// </summary>
        private async void DeleteItemSpecifics(object sender, ItemSpecificEventArgs e)
        {
            // With HideInformationMessages set, the deletion goes ahead without asking.
            if (!SettingsHelper.Settings.MngItemSettings.HideInformationMessages)
            {
                // The dialog is started through the application dispatcher, and the Task it
                // returns is awaited for the button the user pressed.
                var dialogResult = await Application.Current.Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ManageData.FindResource("deletespecific"),
                                                                                                                    ManageData.FindResource("deletespecificswarning"),
                                                                                                                    MessageDialogStyle.AffirmativeAndNegative, new()
                                                                                                                    {
                                                                                                                        AffirmativeButtonText = ManageData.FindResource("delete"),
                                                                                                                        NegativeButtonText = ManageData.FindResource("cancel"),
                                                                                                                        ColorScheme = MetroDialogColorScheme.Accented,
                                                                                                                        AnimateHide = false,
                                                                                                                        AnimateShow = false
                                                                                                                    }));

                //If user cancels -> leave
                if (dialogResult != MessageDialogResult.Affirmative) return;
            }

            // Walks from the last index down to zero, so an entry removed from e.Specifics by the
            // calls in the body does not shift an index still to be visited.
            for (var i = e.Specifics.Count - 1; i >= 0; i--)
            {
                var specific = e.Specifics[i];

                // A variation specific is not deleted. It is reset and moved from the variation
                // tab back to the specifics tab, and it stays in ItemSpecifics.
                if (e.IsVariationSpecific)
                {
                    specific.ResetVariationMode();
                    VariationTab.DeleteSpecific(specific);
                    SpecificTab.AddSpecific(specific);
                }
                else
                {
                    // A plain specific is removed from the shared list and from the specifics tab.
                    ItemSpecifics.Remove(specific);
                    SpecificTab.DeleteSpecific(specific);
                }
            }
        }

        /// <summary>
        /// Deletes every specific of one kind after the same optional confirmation. For variation
        /// specifics that means moving them back to the specifics tab.
        /// </summary>
        private async void DeleteAllSpecifics(object sender, ItemSpecificEventArgs e)
        {
            if (!SettingsHelper.Settings.MngItemSettings.HideInformationMessages)
            {
                var dialogResult = await Application.Current.Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ManageData.FindResource("deletespecifics"),
                                                                                                                    ManageData.FindResource("deleteallspecificswarning"),
                                                                                                                    MessageDialogStyle.AffirmativeAndNegative, new()
                                                                                                                    {
                                                                                                                        AffirmativeButtonText = ManageData.FindResource("delete"),
                                                                                                                        NegativeButtonText = ManageData.FindResource("cancel"),
                                                                                                                        ColorScheme = MetroDialogColorScheme.Accented,
                                                                                                                        AnimateHide = false,
                                                                                                                        AnimateShow = false
                                                                                                                    }));

                if (dialogResult != MessageDialogResult.Affirmative) return;
            }

            // For variation specifics nothing is removed from ItemSpecifics;
            // ClearVariationSpecifics moves them back.
            if (e.IsVariationSpecific)
            {
                ClearVariationSpecifics();
                return;
            }

            // ToList takes a snapshot, so removing from ItemSpecifics in the loop does not change
            // the sequence being walked.
            var specifics = ItemSpecifics.Where(x => !x.IsVariationSpecific).ToList();
            
            if (specifics.Any())
            {
                foreach (var specific in specifics)
                {
                    ItemSpecifics.Remove(specific);
                }

                // Only the specifics view is rebuilt, because the removed entries were not
                // variation specifics.
                UpdateSpecificsView(true, false);
            }
        }

        /// <summary>
        /// Lets the user choose specifics to use for variations. Ones already in ItemSpecifics,
        /// matched by name, are flagged and moved to the variation tab; unknown ones are added.
        /// </summary>
        private async void AddVariationSpecifics(object sender, EventArgs e)
        {
            try
            {
                // This window opens through ChildWindowManager with a full-window overlay, not
                // through ManageData like the other child windows.
                var result =
                    await ChildWindowManager.ShowChildWindowAsync<List<ItemSpecificHelperType>>(
                        this, new AddVariationSpecificsChildWindow(ItemSpecifics), ChildWindowManager.OverlayFillBehavior.FullWindow);

                //User canceled, not creating
                if (result == null) return;

                foreach (var spec in result)
                {
                    var item = ItemSpecifics.FirstOrDefault(x => x.Name == spec.Name);

                    if (item == null)
                    {
                        // A specific new to the list is appended and shown only on the variation
                        // tab.
                        ItemSpecifics.Add(spec);
                        VariationTab.AddSpecific(spec);
                    }
                    else
                    {
                        // An existing specific is flagged and moved from the specifics tab to the
                        // variation tab, and stays in the shared list.
                        item.IsVariationSpecific = true;
                        SpecificTab.DeleteSpecific(item);
                        VariationTab.AddSpecific(item);
                    }
                }
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast,
                                                    ManageData.FindResource("somethingwentwrong"),
                                                    Notification.Wpf.NotificationType.Error);
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Turns every variation specific back into a plain specific, resetting its variation mode
        /// and moving it from the variation tab to the specifics tab. It does nothing when there
        /// are none.
        /// </summary>
        public void ClearVariationSpecifics()
        {
            // The snapshot keeps the loop steady while ResetVariationMode changes the flag that
            // the filter tests.
            var specifics = ItemSpecifics.Where(x => x.IsVariationSpecific).ToList();

            if (specifics.Any())
            {
                foreach (var itemSpecificHelperType in specifics)
                {
                    itemSpecificHelperType.ResetVariationMode();
                    VariationTab.DeleteSpecific(itemSpecificHelperType);
                    SpecificTab.AddSpecific(itemSpecificHelperType);
                }
            }
        }

        /// <summary>
        /// Returns a lazy filter over the current list, so the result reflects ItemSpecifics at the
        /// time it is enumerated.
        /// </summary>
        public IEnumerable<ItemSpecificHelperType> VariationSpecifics()
        {
            return ItemSpecifics.Where(x => x.IsVariationSpecific);
        }

        /// <summary>
        /// Turns variations on or off. Enabling applies at once. Disabling asks for confirmation
        /// unless information messages are hidden, then clears the variations.
        /// </summary>
        public async void ManageVariationStatus(object sender, SetVariationStatusEventArgs e)
        {
            if (e.VariationEnabled)
            {
                // The flag is mirrored onto the price format tab so both parts agree.
                VariationEnabled = e.VariationEnabled;
                PriceFormatTab.VariationEnabled = VariationEnabled;
                
                if (VariationEnabled)
                {
                    // Enabling variations sets the listing type combo box to index 2.
                    PriceFormatTab.CmbListingType.SelectedIndex = 2;
                }
                
                // Switches the editor to the user control with index 6 and returns without asking
                // the user anything.
                SetUserControl(6, null);
                return;
            }

            if (!SettingsHelper.Settings.MngItemSettings.HideInformationMessages)
            {
                var dialogResult = await Application.Current.Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ManageData.FindResource("deletevariations"),
                                                                                                                    ManageData.FindResource("deletevariationswarning"),
                                                                                                                    MessageDialogStyle.AffirmativeAndNegative, new()
                                                                                                                    {
                                                                                                                        AffirmativeButtonText = ManageData.FindResource("delete"),
                                                                                                                        NegativeButtonText = ManageData.FindResource("cancel"),
                                                                                                                        ColorScheme = MetroDialogColorScheme.Accented,
                                                                                                                        AnimateHide = false,
                                                                                                                        AnimateShow = false
                                                                                                                    }));

                //If user cancelss -> leave
                if (dialogResult != MessageDialogResult.Affirmative) return;
            }

            // Variations are cleared before the flag is reset; if the user cancelled above, both
            // remain unchanged.
            VariationTab?.ClearVariations(true);
            VariationEnabled = e.VariationEnabled;
            PriceFormatTab.VariationEnabled = VariationEnabled;
        }
        
        /// <summary>
        /// Opens the policy manager with no preselected action.
        /// </summary>
        private void ProfileManager_Click(object sender, RoutedEventArgs e)
        {
            HandlePolicyAction(null);
        }

        /// <summary>
        /// Routes a policy action. The Details action for a fulfillment or return policy opens a
        /// read-only details child window. Any other action, or no event, opens the modal policy
        /// manager window and then syncs both policy tabs.
        /// </summary>
        private void HandlePolicyAction(object sender, PolicyActionEventArgs e = null)
        {
            // With a null event, e?.Action is null, so the else branch runs.
            if (e?.Action == ActionCodeType.Details)
            {
                if (e.Type == PolicyTypeCodeType.FULFILLMENT)
                {
                    // The child window is started without being awaited, and its task is
                    // discarded. It gets the shipping tab's current policy details and the
                    // business-policy setting.
                    _ = ChildWindowManager.ShowChildWindowAsync(this,
                                                                new ManagePolicyDetailsChildWindow(
                                                                    ShippingTab.GetPolicyDetailsType(), UseBusinessPolicies, true), ChildWindowManager.OverlayFillBehavior.FullWindow);
                }
                else if (e.Type == PolicyTypeCodeType.RETURN)
                {
                    // Same as the fulfillment branch, but with the return tab's policy details. A
                    // Details action for any other policy type does nothing.
                    _ = ChildWindowManager.ShowChildWindowAsync(this,
                                                                new ManagePolicyDetailsChildWindow(
                                                                    ReturnTab.GetPolicyDetailsType(), UseBusinessPolicies, true), ChildWindowManager.OverlayFillBehavior.FullWindow);
                }
            }
            else
            {
                // The event is passed to the window when there is one, and the editor window
                // becomes the owner either way.
                ManagePoliciesWindow policiesWindow = e == null ? new() { Owner = this } : new ManagePoliciesWindow(e) { Owner = this };

                // ShowDialog blocks until the window closes, so the sync below sees any changes
                // made to policies in it.
                policiesWindow.ShowDialog();

                // The shipping tab gets the negated hosted-revise flag, while the return tab on
                // the next line gets the flag itself.
                ShippingTab.SyncPolicies(!IsHostedItemRevise);
                ReturnTab.SyncPolicies(IsHostedItemRevise);
            }
        }

        #endregion
    }
}
