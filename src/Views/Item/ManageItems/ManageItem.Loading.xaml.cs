/*
 * Handles the item window's startup loading and the loading of features for a chosen category. On
 * window load, site details are fetched on a background task behind a full-screen message, and a
 * dialog lets the user retry or close the window if that fails. After a successful load, the main
 * view is built, and the item, price-format, shipping and return tabs are initialized if the view
 * is already loaded. LoadCategoryFeatures reads one category's features from those loaded details
 * and pushes them into the tabs: conditions, product identifier kinds, variations, parts
 * compatibility and best offer. Its finally block may download suggested specifics and then hides
 * the message.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using rensatro.Models.Interfaces;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Ebay.Media;

namespace rensatro.Views.Item.ManageItems
{
    public partial class ManageItem : MahApps.Metro.Controls.MetroWindow, INotifyPropertyChanged, IImageControl, IItemControl, IPriceFormatControl
    {
        async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // LoadSiteDetails stops a second Loaded event from starting another load while one
                // is running; it is reset to false only after a successful load, so it stays true
                // if the user closes the window instead of retrying.
                if (!LoadSiteDetails)
                {
                    LoadSiteDetails = true;

                    bool retry;
                    // The loop repeats only when the user chooses the affirmative button; each
                    // pass shows the message again and calls InitEbayDetails again.
                    do
                    {
                        retry = false;

                        FullScreenMessage(true, ManageData.FindResource("loadingebaydetails"));

                        // Task.Run keeps the initialization off the UI thread; a false result
                        // means loading failed.
                        if (!await Task.Run(() => ManageData.EbayDetails.InitEbayDetails()))
                        {
                            // The full-screen message is hidden before the dialog is shown.
                            FullScreenMessage(false);

                            var result = await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("error"), ManageData.FindResource("errorloadingebaydetailstryagain"), ManageData.FindResource("tryagain"), ManageData.FindResource("closewindow"));
                            if (result == MessageDialogResult.Affirmative)
                            {
                                // ReInit site details
                                retry = true;
                            }
                            else
                            {
                                CloseConfirmWindow();
                            }
                        }
                        else
                        {
                            FullScreenMessage(false);

                            LoadSiteDetails = false;

                            InitMainView();
                            // The tabs are initialized here only when ViewLoaded is already true.
                            if (ViewLoaded)
                            {
                                ItemTab.InitControl();
                                PriceFormatTab.InitControl();
                                ShippingTab.InitControl();
                                ReturnTab.InitControl();
                            }
                        }
                    }
                    while (retry);
                }
            }
            catch (Exception) { }
        }

        async Task LoadCategoryFeatures(string categoryID)
        {
            FullScreenMessage(true, ManageData.FindResource("loadingcategoryfeatures"));

            try
            {
                // The features come from the details loaded at window startup. A null result
                // returns early, but the finally block still runs, so suggested specifics may
                // still download and the message is still hidden.
                var result = ManageData.EbayDetails.GetCategoryFeature(categoryID);
                if (result == null)
                    return;

                ItemTab.CategoryFeaturesLoaded = true;

                SpecificTab.EnableDownloadSuggestedSpecifics = true;
                SpecificTab.HideSuggestedSpecificOption = false;

                //Load Item Condition Policies
                if (result.ConditionValues != null && 
                    result.ConditionEnabledSpecified &&
                    (result.ConditionEnabled == ConditionEnabledCodeType.Enabled ||
                    result.ConditionEnabled == ConditionEnabledCodeType.Required))
                {
                    ItemTab.SetConditionCollection(result.ConditionValues.Condition);
                    ItemTab.ConditionEnabled = result.ConditionEnabled;

                    //We get here when the category have the New and Used condition options as well as the the new condition subtypes that are not inform in the feature list
                    //Then we need to get the condition information using another API call.
                    if (categoryID == "183050" || categoryID == "183454" || categoryID == "261328")
                    {
                        // The comparison with true treats a null condition list as no match. The
                        // policies request is sent only for the three listed category IDs and only
                        // when condition ID 2750 or 4000 is present.
                        if (result.ConditionValues?.Condition?.Any(x => x.ID == 2750 || x.ID == 4000) == true)
                        {
                            try
                            {
                                var req = new ItemConditionPoliciesRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));

                                var response = await req.Execute(categoryID);
                                SetItemConditionPolicies(response.ItemConditionPolicies);
                            }
                            catch (Exception e)
                            {
                                // A failed policies request is only written to the console, and
                                // the remaining features still load.
                                Console.WriteLine(e.ToString());
                            }
                        }
                    }
                }

                EANEnabled = result.EANEnabled;
                UPCEnabled = result.UPCEnabled;
                ISBNEnabled = result.ISBNEnabled;

                // EAN is checked first, then UPC, then ISBN, and the first kind that is not
                // Disabled wins. Example: EAN Disabled, UPC Optional and ISBN Required gives
                // "UPC".
                if (EANEnabled != ProductIdentiferEnabledCodeType.Disabled)
                    ItemTab.ProductIdentifierType = "EAN";
                else if (UPCEnabled != ProductIdentiferEnabledCodeType.Disabled)
                    ItemTab.ProductIdentifierType = "UPC";
                else if (ISBNEnabled != ProductIdentiferEnabledCodeType.Disabled)
                    ItemTab.ProductIdentifierType = "ISBN";

                if (EANEnabled == ProductIdentiferEnabledCodeType.Required ||
                    UPCEnabled == ProductIdentiferEnabledCodeType.Required ||
                    ISBNEnabled == ProductIdentiferEnabledCodeType.Required)
                {
                    // The unavailable text is filled in only when some kind is Required and no
                    // value has been entered; an existing value is kept.
                    if (string.IsNullOrEmpty(ItemTab.ProductIdentifierValue))
                        ItemTab.ProductIdentifierValue = ProductIdentifierUnavailableText;
                }

                // We don't disbled varations from here because in somecase they are enabled from the advance tab only
                VariationAccepted = result.VariationsEnabled;
                // VariationAccepted always takes the category's value, but the variation view is
                // only initialized when it is true.
                if (VariationAccepted)
                    InitVariationView();

                // We don't disbled parts compatibility from here because in somecase they are enabled from the advance tab only
                if (result.ItemCompatibilityEnabled != ItemCompatibilityEnabledCodeType.Disabled)
                    InitPartsCompatibilityView(categoryID);

                //Check every time we can show Best offer and the Ability for its accept/decline threshold values
                PriceFormatTab.BestOfferAutoAcceptEnabled = result.BestOfferAutoAcceptEnabled;
                PriceFormatTab.BestOfferAutoDeclineEnabled = result.BestOfferAutoDeclineEnabled;

                PriceFormatTab.BestOfferAccepted = result.BestOfferEnabled;
                // BestOfferEnabled is only ever switched on here, so a true value left from an
                // earlier category stays true.
                if (PriceFormatTab.BestOfferAccepted)
                    PriceFormatTab.BestOfferEnabled = true;

                result = null;
            }
            catch (Exception) { }
            finally
            {
                // This block also runs after the early null return and after any exception in the
                // try block.
                if (SettingsHelper.Settings.MngItemSettings.EnableAutoLoadingOfSuggestedSpecifics)
                    await DownloadSuggestedItemSpecifics(categoryID);

                FullScreenMessage(false);
            }
        }
    }
}
