/*
 * Hosts the editor for a single listing. The window can open empty, from a catalog product, from a
 * stored item, or from an item ID that is loaded from the server or from local storage. Every
 * constructor runs InitViewComponents, which builds the tab controls and subscribes to their
 * events. The load path, PrepareItem or InitCompItem, then waits for the tabs and for
 * SelectedSite, fills the tabs, and keeps a JSON-comparable snapshot in CompareItem. SaveItem and
 * SendItem both build the item with AssembleRensatroItemType. SaveItem stores it as a draft or
 * queue record, and SendItem passes it to ItemUploadHandler. Closing is gated by CloseWindow:
 * until it is set, every close attempt is turned into a confirmation that compares the form with
 * the snapshot.
 */
using HtmlAgilityPack;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.SimpleChildWindow;
using Newtonsoft.Json;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Account;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Events;
using rensatro.Models.Exceptions;
using rensatro.Models.Helper;
using rensatro.Models.Images;
using rensatro.Models.Interfaces;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Templates;
using rensatro.Views.Item.ManageItems.ChildWindows;
using rensatro.Views.Item.ManageItems.UserControls;
using ICSharpCode.AvalonEdit;

namespace rensatro.Views.Item.ManageItems
{
    /// <summary>
    /// Interaction logic for ManageItem.xaml
    /// </summary>
    public partial class ManageItem : MetroWindow, INotifyPropertyChanged, IImageControl, IItemControl, IPriceFormatControl
    {
        /// <summary>
        /// Backing field for SelectedSite. It stays null until the eBay details are loaded, and
        /// WaitForEbayDetails polls it to know when building an item is possible.
        /// </summary>
        private SiteDetails _SelectedSite;

        /// <summary>
        /// True when an item already listed on eBay, or a queue record, is opened to revise or
        /// relist. It locks fields through DisableInputFieldsForHostedItem, and it makes a load
        /// failure close the window.
        /// </summary>
        private bool _IsHostedItemRevise;

        /// <summary>
        /// Status of the opened record. SendItem and SaveItem read it to decide whether a local
        /// queue record is deleted or a server record is patched.
        /// </summary>
        private ItemStatusCodeType _ItemStatus;

        /// <summary>
        /// Action the window performs. It picks the window title, and it decides whether SendItem
        /// treats the item as a revise.
        /// </summary>
        private ItemActionCodeType _ItemAction;

        /// <summary>
        /// The record the window was opened with. It is null for an empty or catalog window, which
        /// is why the save paths read it with the null-conditional operator.
        /// </summary>
        private RensatroItemType _RensatroSourceItem;

        private string _ProductIdentifierUnavailableText;

        private bool _VariationAccepted;

        private bool _VariationCreated;

        private string _TitleMessage;

        private string _SubTitleMessage;

        /// <summary>
        /// Read once from the account settings in InitViewComponents, then handed to the price,
        /// shipping and return tabs.
        /// </summary>
        public bool _UseBusinessPolicies;

        private ObservableCollection<SiteDetails> _SiteDetails;

        private bool _VariationEnabled;

        private bool _PartsCompatibilityEnabled;

        public SiteDetails SelectedSite
        {
            get
            {
                return this._SelectedSite;
            }
            set
            {
                this._SelectedSite = value;
                this.OnPropertyChanged("SelectedSite");
            }
        }

        public string ProductIdentifierUnavailableText
        {
            get
            {
                return this._ProductIdentifierUnavailableText;
            }
            set
            {
                this._ProductIdentifierUnavailableText = value;
                this.OnPropertyChanged("ProductIdentifierUnavailableText");
            }
        }

        public bool VariationAccepted
        {
            get
            {
                return this._VariationAccepted;
            }
            set
            {
                this._VariationAccepted = value;
                this.OnPropertyChanged("VariationAccepted");
            }
        }

        public bool VariationCreated
        {
            get
            {
                return this._VariationCreated;
            }
            set
            {
                this._VariationCreated = value;
                this.OnPropertyChanged("VariationCreated");
            }
        }

        public string TitleMessage
        {
            get
            {
                return this._TitleMessage;
            }
            set
            {
                this._TitleMessage = value;
                this.OnPropertyChanged("TitleMessage");
            }
        }

        public string SubTitleMessage
        {
            get
            {
                return this._SubTitleMessage;
            }
            set
            {
                this._SubTitleMessage = value;
                this.OnPropertyChanged("SubTitleMessage");
            }
        }

        public bool IsHostedItemRevise
        {
            get
            {
                return this._IsHostedItemRevise;
            }
            set
            {
                this._IsHostedItemRevise = value;
            }
        }

        public ItemStatusCodeType ItemStatus
        {
            get
            {
                return this._ItemStatus;
            }
            set
            {
                this._ItemStatus = value;
            }
        }

        public ItemActionCodeType ItemAction
        {
            get
            {
                return this._ItemAction;
            }
            set
            {
                this._ItemAction = value;
            }
        }

        public RensatroItemType RensatroSourceItem
        {
            get
            {
                return this._RensatroSourceItem;
            }
            set
            {
                this._RensatroSourceItem = value;
                this.OnPropertyChanged("RensatroSourceItem");
            }
        }

        public bool UseBusinessPolicies
        {
            get
            {
                return this._UseBusinessPolicies;
            }
            set
            {
                this._UseBusinessPolicies = value;
            }
        }

        /// <summary>
        /// Gate for MetroWindow_Closing. While it is false, each close attempt is cancelled and
        /// routed to ConfirmCloseWindow. It also ends the polling loop in WaitForEbayDetails.
        /// </summary>
        private bool CloseWindow { get; set; }

        /// <summary>
        /// Set from a dispatcher callback at Loaded priority, so it becomes true only after the
        /// queued layout work has run.
        /// </summary>
        private bool ViewLoaded { get; set; }

        /// <summary>
        /// Set true after a save or send succeeded, just before the window closes itself.
        /// </summary>
        public bool ItemRevised { get; set; }

        /// <summary>
        /// True when the opened item was a draft and has since been listed or queued.
        /// </summary>
        public bool DraftItemIsProcessed { get; set; }

        /// <summary>
        /// The tab controls are created in InitViewComponents. VariationTab and
        /// PartsCompatibilityTab are not created there, so code that reaches them must allow for
        /// null.
        /// </summary>
        public GeneralControl GeneralTab { get; set; }

        public ItemControl ItemTab { get; set; }

        public ItemSpecificsControl SpecificTab { get; set; }

        public ImageControl ImageTab { get; set; }
        public DescriptionControl DescriptionTab { get; set; }

        public PriceFormatControl PriceFormatTab { get; set; }

        public VariationControl VariationTab { get; set; }

        public ShippingControl ShippingTab { get; set; }

        public ReturnsControl ReturnTab { get; set; }

        public PartsCompatibilityControl PartsCompatibilityTab { get; set; }

        public RegulatoryControl RegulatoryTab { get; set; }

        public MessageInformationControl MessageInformationTab { get; set; }

        public bool PartsCompatibilityEnabled { get => this._PartsCompatibilityEnabled; set { this._PartsCompatibilityEnabled = value; this.OnPropertyChanged(); } }

        public bool VariationEnabled { get => this._VariationEnabled; set { this._VariationEnabled = value; this.OnPropertyChanged(); } }

        public ObservableCollection<SiteDetails> SiteDetails { get => this._SiteDetails; set { this._SiteDetails = value; this.OnPropertyChanged(); } }

        /// <summary>
        /// Starts as an empty list in InitViewComponents.
        /// </summary>
        public List<ItemSpecificHelperType> ItemSpecifics { get; set; }

        private ItemConditionPolicy ItemCondition { get; set; }

        /// <summary>
        /// Guard flag for ForceReloadEbayDetails. While one reload runs, further reload requests
        /// return at once.
        /// </summary>
        private bool LoadSiteDetails { get; set; }

        private bool IgnoreSiteSelection { get; set; }

        //-----------------------------------

        private PaymentPolicyType PaymentPolicy { get; set; }

        //-----------------------------------

        public ProductIdentiferEnabledCodeType EANEnabled { get; set; }

        public ProductIdentiferEnabledCodeType UPCEnabled { get; set; }

        public ProductIdentiferEnabledCodeType ISBNEnabled { get; set; }

        /// <summary>
        /// Holds the opened item when its status is Draft. PrepareItem sets it in the same branch
        /// that turns the action into Add.
        /// </summary>
        public RensatroItemType IntermediateDraftItem { get; set; }

        /// <summary>
        /// Product passed to the catalog constructor. CatalogSearchProductEvent clears it so that
        /// SetCatalogProductProperties works from the typed ePID instead.
        /// </summary>
        public CatalogProductType CatalogProduct { get; set; }

        /// <summary>
        /// The eBay part of the item as built right after loading. ConfirmCloseWindow serializes it
        /// to JSON and compares it with a fresh build.
        /// </summary>
        public ItemType CompareItem { get; set; }

        #region Construtors

        /// <summary>
        /// Construct an empty item to sell
        /// </summary>
        public ManageItem()
        {
            // Passing true makes the shipping and return tabs start with their default policies;
            // only the empty window does this. InitCompItem then schedules the snapshot once the
            // site is known.
            this.InitViewComponents(true);
            this.ItemStatus = ItemStatusCodeType.Active;
            this.ItemAction = ItemActionCodeType.Add;
            this.InitCompItem();
        }

        /// <summary>
        /// Construct an item to edit
        /// </summary>
        /// <param name="itemId">ItemId of ebay item</param>
        public ManageItem(string itemId, ItemActionCodeType action, ItemSourceCodeType source, bool setVariationView = false)
        {
            // GetAndPrepareItem is async void, so the constructor returns before the item arrives.
            // The full-screen overlay covers the window while the load runs.
            this.InitViewComponents();
            this.GetAndPrepareItem(itemId, action, source, setVariationView);
        }

        /// <summary>
        /// Construct an item to edit
        /// </summary>
        /// <param name="item">Item to edit</param>
        public ManageItem(RensatroItemType item)
        {
            this.InitViewComponents();
            // A stored item opened this way is always treated as a new listing (Add). The returned
            // Task is not awaited, because a constructor cannot await.
            this.PrepareItem(item, ItemActionCodeType.Add, false);
        }
        /// <summary>
        /// Construct an item to edit
        /// </summary>
        /// <param name="item">Item to edit</param>
        public ManageItem(RensatroItemType item, ItemActionCodeType action, bool setVariationView)
        {
            this.InitViewComponents();
            // Same as the constructor above, but with a caller-chosen action. With
            // setVariationView true, PrepareItem opens the variation tab when the item has
            // variations.
            this.PrepareItem(item, action, setVariationView);
        }

        public ManageItem(CatalogProductType catalogItem)
        {
            this.InitViewComponents();
            this.ItemStatus = ItemStatusCodeType.Active;
            this.ItemAction = ItemActionCodeType.Add;
            // Without a product this builds an empty Add window, like the parameterless
            // constructor but without default policies.
            this.CatalogProduct = catalogItem;
            if (this.CatalogProduct != null)
            {
                this.SetCatalogProductProperties();
            }
            this.InitCompItem();
        }

        /// <summary>
        /// Init code
        /// </summary>
        private void InitViewComponents(bool setDefaultPolicies = false)
        {
            // Must run first, because the steps below use XAML elements such as MainMenuContent,
            // LbxNavigation and GeneralTab's CmbTitle.
            this.InitializeComponent();
            
            // Restores the bounds saved by MetroWindow_Closing, which writes them back only when
            // the window closes in the Normal state.
            ManageData.RestoreWindowPosition(
                this,
                SettingsHelper.Settings.GlobalSettings.ManageItemWindowMaximized, 
                SettingsHelper.Settings.GlobalSettings.ManageItemWindowTop,
                SettingsHelper.Settings.GlobalSettings.ManageItemWindowLeft,
                SettingsHelper.Settings.GlobalSettings.ManageItemWindowHeight,
                SettingsHelper.Settings.GlobalSettings.ManageItemWindowWidth);

            // Check for design mode
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // In the designer no tabs, events or data context are set up, so the designer
                // shows only the bare XAML.
                return;
            }

            // Binding to itself lets the XAML bind directly to this window's properties, such as
            // TitleMessage and SiteDetails.
            this.DataContext = this;
            this.ItemSpecifics = new List<ItemSpecificHelperType>();
            // With business policies on, the shipping and return tabs are built with DisableView
            // set, and the price tab receives the same flag.
            this.UseBusinessPolicies = SettingsHelper.Settings.AccountSettings.BusinessPoliciesEnabled();
            this.GeneralTab = new GeneralControl(IsForRevise: false);
            // Each tab reports its requests through events, and this window handles them. Every
            // subscription made here lives as long as the window.
            this.GeneralTab.LoadCategoryFeatureEvent += this.LoadCategoryFeatureEvent;
            this.GeneralTab.DeleteCategoryEvent += DeleteCategoryProperties;
            this.GeneralTab.ShowToastNotificationEvent += ShowToastNotificationEvent;

            // The window passes itself to several tabs. It implements IItemControl, IImageControl
            // and IPriceFormatControl, so those tabs can call back into it.
            this.ItemTab = new ItemControl(this, IsForRevise: false);
            this.ItemTab.ForceReloadEbayDetailsEvent += this.ForceReloadEbayDetails;
            this.ItemTab.CatalogSearchProductEvent += this.CatalogSearchProductEvent;
            this.ItemTab.ConditionChangedEvent += this.ItemConditionChangedEvent;

            this.SpecificTab = new ItemSpecificsControl(true, IsForRevise: false);
            this.SpecificTab.SortItemSpecificsEvent += this.SortItemSpecifics;
            this.SpecificTab.SortItemSpecificValuesEvent += this.SortItemSpecificValues;
            this.SpecificTab.DeleteItemSpecificEvent += this.DeleteItemSpecifics;
            this.SpecificTab.DeleteAllItemSpecificEvent += this.DeleteAllSpecifics;
            this.SpecificTab.ManageItemSpecificEvent += this.ManageItemSpecific;
            this.SpecificTab.DownloadSuggestedItemSpecificsEvent += this.DownloadSuggestedItemSpecificsEvent;

            this.ImageTab = new ImageControl(this, false, false);
            this.ImageTab.OpenCopyImagesEvent += this.OpenCopyImagesChildView;
            this.ImageTab.ShowToastNotificationEvent += this.ShowToastNotificationEvent;
            this.ImageTab.ShowFullScreenMessage += this.FullScreenMessageEvent;

            this.DescriptionTab = new DescriptionControl();

            this.PriceFormatTab = new PriceFormatControl(this, IsForRevise: false)
            {
                AllowEbayPlus = SettingsHelper.Settings.AccountSettings.AllowEbayPlus,
                UseBusinessPolicies = this.UseBusinessPolicies
            };

            this.PriceFormatTab.ForceReloadEbayDetailsEvent += this.ForceReloadEbayDetails;
            this.PriceFormatTab.SetTabControlEvent += this.SetUserControlAndFocusElement;
            this.PriceFormatTab.ManageVariationStatusEvent += this.ManageVariationStatus;

            // setDefaultPolicies is true only when the parameterless constructor runs, so loaded
            // items keep their own policies.
            this.ShippingTab = new ShippingControl(this, this.UseBusinessPolicies, isForRevise: false, setDefaultPolicies)
            {
                DisableView = this.UseBusinessPolicies
            };

            this.ShippingTab.PolicyActionEvent += this.HandlePolicyAction;
            this.ShippingTab.ForceReloadEbayDetailsEvent += this.ForceReloadEbayDetails;
            this.ShippingTab.ShowToastNotificationEvent += this.ShowToastNotificationEvent;

            this.ReturnTab = new ReturnsControl(this.UseBusinessPolicies, IsForRevise: false, setDefaultPolicies)
            {
                DisableView = this.UseBusinessPolicies
            };
            this.ReturnTab.PolicyActionEvent += this.HandlePolicyAction;
            this.ReturnTab.ForceReloadEbayDetailsEvent += this.ForceReloadEbayDetails;
            this.ReturnTab.ShowToastNotificationEvent += this.ShowToastNotificationEvent;
            this.RegulatoryTab = new RegulatoryControl(this, IsForRevise: false);
            this.RegulatoryTab.LoadHazardMaterialLabelsEvent += this.LoadHazardMaterialLabelsEvent;
            this.RegulatoryTab.LoadProductSafetyLabelsEvent += this.LoadProductSafetyLabelsEvent;
            this.RegulatoryTab.ShowFullScreenMessageEvent += this.FullScreenMessageEvent;
            this.RegulatoryTab.ShowToastNotificationEvent += this.ShowToastNotificationEvent;

            this.MessageInformationTab = new MessageInformationControl();
            this.MessageInformationTab.SetTabControlEvent += this.SetUserControlAndFocusElement;
            this.MessageInformationTab.ManageVariationStatusEvent += this.ManageVariationStatus;
            // The general tab is index 0 in GetTabControl, and it is the first content shown.
            this.MainMenuContent.Content = this.GeneralTab;
            this.InitMainView();
            this.GeneralTab.CmbTitle.Focus();

            // Deferred to Loaded priority, so ViewLoaded turns true only after the work already
            // queued for the initial layout.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                this.ViewLoaded = true;
            }));
        }


        /// <summary>
        /// Acts only while the description tab is shown. A request to show the web view is ignored
        /// while the full-screen message is visible, unless force is true.
        /// </summary>
        public void HideHTMLView(bool hide, bool force = false)
        {
            try
            {
                if (this.MainMenuContent.Content == this.DescriptionTab)
                {
                    // Prevent hide if FullscreenMessage is displayed
                    if (!force && hide == false && this.FullscreenMessage.Visibility == Visibility.Visible)
                    {
                        return;
                    }
                    this.DescriptionTab.HideWebView = hide;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only reported, so a failure here never interrupts the caller.
                App.CaptureException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Retrieve and prepare a rensatro ebay item   
        /// </summary>
        private async void GetAndPrepareItem(string itemId, ItemActionCodeType action, ItemSourceCodeType source, bool setVariationView)
        {
            try
            {
                // An empty ID loads nothing, and the window stays as the constructor left it.
                if (string.IsNullOrEmpty(itemId))
                {
                    return;
                }

                this.FullScreenMessage(true, ManageData.FindResource("loadingitem"));

                RensatroItemType item = null;

                // The item is fetched from the service when its source is Sync, or when the source
                // is None and PreferOnlineMode is set. Otherwise it is read locally. Example:
                // source None with PreferOnlineMode false goes to GetLocalItem.
                if (source == ItemSourceCodeType.Sync || (source == ItemSourceCodeType.None && SettingsHelper.Settings.GlobalSettings.PreferOnlineMode))
                {
                    item = await ItemService.GetItem(itemId, source);
                }
                else
                {
                    item = ItemService.GetLocalItem(itemId);
                }

                if (item == null)
                {
                    // The window stays open and empty after this message. The finally block still
                    // hides the overlay.
                    ManageData.ShowErrorMessage(this, ManageData.FindResource("itemnotfound"));
                    return;
                }

                // PrepareItem catches its own exceptions, so the catch blocks below mainly cover
                // the fetch.
                await this.PrepareItem(item, action, setVariationView);
            }
            catch (RensatroException exception)
            {
                // Errors from the program's own services carry a message that can be shown as it
                // is. Any other exception gets the generic text.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, exception.Error.ErrorMessage, NotificationType.Error);
            }
            catch (Exception)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
            }
            finally
            {
                this.FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Prepare item to either view the product details or revise or relist the product.
        /// </summary>
        /// <param name="item"></param>
        private async Task PrepareItem(RensatroItemType item, ItemActionCodeType action, bool reviseVariations)
        {
            try
            {
                this.FullScreenMessage(true, ManageData.FindResource("loadingitem"));
                // A master draft is opened as a new listing. Its status is reset on the passed
                // object itself, before being copied into ItemStatus.
                if (action == ItemActionCodeType.MasterDraft)
                {
                    item.ItemStatus = ItemStatusCodeType.Default;
                    action = ItemActionCodeType.Add;
                }
                this.RensatroSourceItem = item;
                this.ItemAction = action;
                this.ItemStatus = this.RensatroSourceItem.ItemStatus;
                // Only Add, Revise and Relist set a title; other actions keep the title from the
                // XAML. The item's own title is appended afterwards.
                switch (this.ItemAction)
                {
                    case ItemActionCodeType.Add:
                        this.Title = ManageData.FindResource("sellsimilaritem");
                        break;
                    case ItemActionCodeType.Revise:
                        this.Title = ManageData.FindResource("reviseitem");
                        break;
                    case ItemActionCodeType.Relist:
                        this.Title = ManageData.FindResource("relistitem");
                        break;
                }

                // The status can override the action. Drafts always become Add. Queue and
                // scheduled records take the action stored on the record. Example: a queued record
                // whose stored Action is Revise opens as Revise, and IsQueueItem then sets
                // IsHostedItemRevise.
                switch (this.ItemStatus)
                {
                    // To ensure that after processing a draft item a new draft is prepared.
                    case ItemStatusCodeType.Draft:
                        this.IntermediateDraftItem = item;
                        this.ItemAction = ItemActionCodeType.Add;
                        break;
                    // To ensure that after processing a draft item a new draft is prepared.
                    case ItemStatusCodeType.SyncDraft:
                        this.ItemAction = ItemActionCodeType.Add;
                        break;
                    case ItemStatusCodeType.Queue:
                    case ItemStatusCodeType.SyncQueue:
                    case ItemStatusCodeType.SyncScheduled:
                        this.ItemAction = this.RensatroSourceItem.Action;
                        break;
                }

                if (!string.IsNullOrEmpty(item.EbayItemType.Title))
                {
                    this.Title += " (" + item.EbayItemType.Title + ")";
                }

                if (item.IsHostedOnEbay)
                {
                    // Set before the refetch below, because the exception filter on the catch
                    // reads it.
                    this.IsHostedItemRevise = (this.ItemAction == ItemActionCodeType.Revise || this.ItemAction == ItemActionCodeType.Relist);

                    // Check if item is not complete (depending on retrieval item settings)
                    if ((item.EbayItemType.PrimaryCategory == null) ||
                        (item.EbayItemType.Variations != null && item.EbayItemType.Variations.VariationSpecificsSet == null) ||
                        (item.EbayItemType.ItemCompatibilityCount > 0 && item.EbayItemType.ItemCompatibilityList == null))
                    {
                        this.FullScreenMessage(true, ManageData.FindResource("updateitem"));
                        try
                        {
                            item.EbayItemType = await ItemService.GetEbayItemTypeCall(item.ItemID, true);
                        }
                        catch (Exception) when (!this.IsHostedItemRevise)
                        {
                            // ignored for a new item; a revise or relist fails the load below, as
                            // its partial data must not be edited
                        }

                        // The overlay text switches back from updating to loading for the steps
                        // that follow.
                        this.FullScreenMessage(true, ManageData.FindResource("loadingitem"));
                    }
                }
                else
                {
                    if (this.IsQueueItem())
                    {
                        this.IsHostedItemRevise = (this.ItemAction == ItemActionCodeType.Revise || this.ItemAction == ItemActionCodeType.Relist);
                        // A queue record that failed earlier first shows its stored error. The
                        // status is then cleared so the record can be processed again.
                        if (item.ProcessStatus == ProcessStatusCodeType.Error)
                        {
                            // Show the error message!
                            await this.HandleErrorMessage(new RensatroErrorType { ErrorMessage = this.RensatroSourceItem.Message, Messages = this.RensatroSourceItem.Messages });

                            if (this.ItemStatus == ItemStatusCodeType.SyncQueue || this.ItemStatus == ItemStatusCodeType.SyncScheduled)
                            {
                                try
                                {
                                    // Update the item status for further processing
                                    await ItemService.PatchSyncItem(
                                        this.RensatroSourceItem.ItemID, 
                                        new List<KeyValueType>
                                        {
                                            new KeyValueType("processStatus", ProcessStatusCodeType.None),
                                            new KeyValueType("message", "")
                                        }, 
                                        true);
                                }
                                catch (Exception)
                                {
                                    // ignored
                                }
                            }

                            // The local copy is cleared too, then stored with the second argument
                            // false.
                            this.RensatroSourceItem.Message = null;
                            this.RensatroSourceItem.ProcessStatus = ProcessStatusCodeType.None;
                            ItemService.SetItem(this.RensatroSourceItem, false);
                        }
                    }
                }
                // Wait until controls are loaded?
                for (int i = 0; i < 15; i++)
                {
                    await Task.Delay(100);
                    if (this.GeneralTab.ViewLoaded &&
                        this.ItemTab.ViewLoaded &&
                        this.PriceFormatTab.ViewLoaded &&
                        this.ShippingTab.ViewLoaded &&
                        this.ReturnTab.ViewLoaded)
                    {
                        break;
                    }
                }

                // Category features, site and policies come from the eBay details.
                if (!await this.WaitForEbayDetails())
                {
                    return;
                }

                // The loader looks the item's policies up in the tabs' policy lists, which the
                // tabs fill while they initialise; they are filled (and loaded if need be) first.
                // A failed load leaves them as the tabs have them: the loader then warns and
                // takes the default policy, as before.
                if (this.UseBusinessPolicies)
                {
                    try
                    {
                        await this.ShippingTab.LoadPolicies(false);
                        await this.ReturnTab.LoadPolicies(false);
                    }
                    catch (Exception exception)
                    {
                        App.CaptureException(exception);
                    }
                }

                // The controls are fresh from the constructor, so no reset is needed
                // (resetControls false).
                await this.SetRensatroItemValues(item, false);

                // Create a compare item type for further usage if finished
                var compItem = await this.AssembleRensatroItemType(ItemStatusCodeType.Draft, comp: true);

                if (compItem != null)
                {
                    this.CompareItem = compItem?.EbayItemType;
                }

                // Index 6 is the variation tab in GetTabControl. It is opened only when the item
                // really has variations.
                if (reviseVariations && item.EbayItemType.Variations != null)
                {
                    this.SetUserControl(6, null);
                }

                // Applies eBay's limits on what can be changed in a running listing.
                if (IsHostedItemRevise)
                {
                    this.DisableInputFieldsForHostedItem();
                }
            }
            catch (Exception exception)
            {
                App.CaptureException(exception);
                await this.ShowDefaultMessage(
                    ManageData.FindResource("error"), ManageData.FindResource("errorwhileloadingitem"));

                // A revise or relist with partly loaded data is closed outright, without the
                // unsaved-changes question.
                if (IsHostedItemRevise)
                {
                    this.CloseConfirmWindow();
                }
            }
            finally
            {
                this.FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Runs only for Active items. Both time spans are computed in UTC hours against the
        /// listing's stored start and end times.
        /// </summary>
        private void DisableInputFieldsForHostedItem()
        {
            if (this.RensatroSourceItem.ItemStatus != ItemStatusCodeType.Active)
            {
                return;
            }

            double timeSpanSinceStart = (DateTime.UtcNow - this.RensatroSourceItem.EbayItemType.ListingDetails.StartTime).TotalHours;
            // The listing type of a running listing is always locked. The duration is also locked
            // after more than 2 hours, or for GTC. Example: a listing started 3 h ago gives 3 > 2,
            // so the duration is locked.
            this.PriceFormatTab.CmbListingType.IsEnabled = false;
            if (timeSpanSinceStart > 2 || this.RensatroSourceItem.EbayItemType.ListingDuration == "GTC")
            {
                this.PriceFormatTab.CmbDuration.IsEnabled = false;
            }

            double timeSpanUntilEnd = (this.RensatroSourceItem.EbayItemType.ListingDetails.EndTime - DateTime.UtcNow).TotalHours;

            // Chinese is eBay's code for an auction. An auction with bids locks most content; with
            // under 12 hours left it also locks the secondary category, reserve and Buy It Now.
            // Without bids, under 12 hours locks only the price. Example: EndTime 10 h away gives
            // 10 < 12.
            if (this.RensatroSourceItem.EbayItemType.ListingType == ListingTypeCodeType.Chinese)
            {
                if (this.RensatroSourceItem.EbayItemType.SellingStatus != null && this.RensatroSourceItem.EbayItemType.SellingStatus.BidCount > 0)
                {
                    this.GeneralTab.EnableTitleBox = false;
                    this.GeneralTab.BtnPrimaryCategory.IsEnabled = false;
                    this.ItemTab.EnableItemConditionBox = false;
                    this.ItemTab.EnableItemLocationBox = false;
                    this.ItemTab.EnableProductDetailsBox = false;
                    this.SpecificTab.EnableItemSpecificBox = false;
                    this.DescriptionTab.EnableDescription = false;
                    this.PriceFormatTab.EnableItemPrice = false;
                    this.PriceFormatTab.BestOfferEnabled = false;

                    if (timeSpanUntilEnd < 12)
                    {
                        this.GeneralTab.BtnSecondaryCategory.IsEnabled = false;
                        this.PriceFormatTab.EnableReservePrice = false;
                        this.PriceFormatTab.EnableBuyItNowPrice = false;
                    }
                }
                else if (timeSpanUntilEnd < 12)
                {
                    this.PriceFormatTab.EnableItemPrice = false;
                }
            }

        }

        /// <param name="item"></param>
        /// <param name="resetControls"></param>
        /// <returns></returns>
        public async Task SetRensatroItemValues(RensatroItemType item, bool resetControls = true)
        {
            // Fills the tabs from a stored item. A null item leaves the window unchanged. The
            // overlay shown here is not hidden by this method.
            if (item == null)
            {
                return;
            }

            this.FullScreenMessage(true, ManageData.FindResource("loadingitem"));
            if (resetControls)
            {
                this.ResetControls();
            }

            // Schedule current
            if (item.ItemStatus == ItemStatusCodeType.SyncScheduled)
            {
                // Items held for the program's own scheduler show that scheduler in the general
                // tab. The stored time is converted to local time.
                this.GeneralTab.SetScheduler("rensatro");
                this.GeneralTab.ScheduleTime = item.ScheduleTime.ToLocalTime();
            }

            this.ItemTab.PrivateNotes = item.PrivateNotes;
            // Awaited before pictures are placed, so the image and variation tabs already reflect
            // the item when the pictures below are added.
            await this.ImportItem(item.EbayItemType);

            // Download and check images
            var variationImages = item.Images?.Where(x => x.VariationInformation == null).ToList();
            if (variationImages?.Count > 0)
            {
                variationImages.ToList().ForEach(x =>
                {
                    var image = new ImageType(x.Image, 30);
                    if (x.Name != null)
                    {
                        image.Name = x.Name;
                    }

                    // Pictures with an Order are inserted at that position, clamped to the current
                    // count. Example: Order 5 into a list of 2 inserts at index 2, which is the
                    // end. Order -1 appends.
                    if (x.Order > -1)
                    {
                        this.ImageTab.Images.Insert(Math.Min(x.Order, this.ImageTab.Images.Count), image);
                    }
                    else
                    {
                        this.ImageTab.Images.Add(image);
                    }
                });
                this.ImageTab.CheckImageSelection();
            }

            // Do variation checks
            if (!this.VariationEnabled)
            {
                return;
            }

            // Check if item has images 
            var variationSpecificImages = item.Images?.Where(x => x.VariationInformation != null).ToList();
            // Stops when there are no per-value pictures, or when the eBay item's variation
            // picture set is empty, since that set names the specific the pictures belong to.
            if (variationSpecificImages == null || !variationSpecificImages.Any() ||
                (item.EbayItemType.Variations.Pictures?.Count ?? 0) == 0)
            {
                return;
            }

            // Only the first entry of the picture set decides the specific. Its name, for example
            // Color, selects the matching group in the variation tab.
            var variationSpecificHelperType = this.VariationTab.VariationImages
                .FirstOrDefault(x => x.VariationType == item.EbayItemType.Variations.Pictures.First().VariationSpecificName);

            if (variationSpecificHelperType == null)
            {
                return;
            }

            foreach (var image in variationSpecificImages)
            {
                // Each picture goes to the value whose name equals its VariationInformation.
                // Pictures with no matching value are dropped, and the same Order clamping
                // applies.
                var typeImage = variationSpecificHelperType.VariationTypeImages.FirstOrDefault(x => x.VariationSpecificName ==
                                                                                            image.VariationInformation);
                if (typeImage != null)
                {
                    var typeImageLocal = new ImageType(image.Image, 30);
                    if (image.Name != null)
                    {
                        typeImageLocal.Name = image.Name;
                    }
                    if (image.Order > -1)
                    {
                        typeImage.Images.Insert(Math.Min(image.Order, typeImage.Images.Count), typeImageLocal);
                    }
                    else
                    {
                        typeImage.Images.Add(typeImageLocal);
                    }
                }
            }

            // Refreshes the variation tab's picture checks and its counter text after all pictures
            // are placed.
            this.VariationTab.CheckAndUpdateVariationImages();
            this.VariationTab.UpdateImageTextBlock();
        }

        private void InitCompItem()
        {
            try
            {
                // Deferred to Loaded priority and then waits for the site, because the builder
                // cannot run before the eBay details exist. The surrounding try covers only the
                // BeginInvoke call itself.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(async () =>
                {
                    // The builder needs the site, set once MetroWindow_Loaded has loaded the eBay details.
                    if (!await this.WaitForEbayDetails())
                    {
                        return;
                    }

                    // Create a compare item type for further usage if finished
                    var compItem = await this.AssembleRensatroItemType(ItemStatusCodeType.Draft, comp: true);

                    if (compItem != null)
                    {
                        this.CompareItem = compItem?.EbayItemType;
                    }

                    return;
                }));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #region Window

        /// <summary>
        /// CallerMemberName supplies the property name for the expression-bodied setters, which
        /// call this without an argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The tab shown for an index. The order is the order of the navigation entries in
        /// ManageItem.xaml; variations (6) and parts compatibility (9) are null until created.
        /// </summary>
        private UserControl GetTabControl(int tabIndex)
        {
            switch (tabIndex)
            {
                case 0: return this.GeneralTab;
                case 1: return this.ItemTab;
                case 2: return this.SpecificTab;
                case 3: return this.ImageTab;
                case 4: return this.DescriptionTab;
                case 5: return this.PriceFormatTab;
                case 6: return this.VariationTab;
                case 7: return this.ShippingTab;
                case 8: return this.ReturnTab;
                case 9: return this.PartsCompatibilityTab;
                case 10: return this.RegulatoryTab;
                case 11: return this.MessageInformationTab;
                default: return null;
            }
        }

        /// <summary>
        /// Shows the tab of the given index and, once it is loaded, focuses the given element.
        /// </summary>
        public void SetUserControl(int tabIndex, UIElement focus = null)
        {
            // Setting SelectedIndex also raises Navigation_SelectionChanged. The content is still
            // set here directly, so the tab is shown even when the index does not change.
            this.LbxNavigation.SelectedIndex = tabIndex;
            this.MainMenuContent.Content = this.GetTabControl(tabIndex);

            if (focus != null)
            {
                // Focus is deferred to Loaded priority so that the newly shown tab is in the
                // visual tree when it runs.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => focus.Focus()));
            }
        }

        /// <summary>
        /// Waits until MetroWindow_Loaded has loaded the eBay details (the site is then set); false
        /// when the window closes first.
        /// </summary>
        private async Task<bool> WaitForEbayDetails()
        {
            // Polls every 100 ms with no time limit. Only the site being set, or CloseWindow
            // turning true, ends the loop.
            while (this.SelectedSite == null)
            {
                if (this.CloseWindow)
                {
                    return false;
                }

                await Task.Delay(100);
            }

            return true;
        }

        private void SetUserControlAndFocusElement(object sender, SetTabControlEventArgs e)
        {
            // Tabs ask for another tab by index, for example the price tab pointing to a failing
            // field's tab. No element is focused in this case.
            this.SetUserControl(e.SelectionIndex);
        }

        private void Navigation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Raised once while the XAML loads, before the content control exists.
            if (this.MainMenuContent == null || this.LbxNavigation.SelectedIndex < 0)
            {
                return;
            }

            this.MainMenuContent.Content = this.GetTabControl(this.LbxNavigation.SelectedIndex);
        }

        /// <summary>
        /// Loads the eBay details again when a tab finds them incomplete. The first load of the
        /// window runs in MetroWindow_Loaded, and no second load starts while one is running.
        /// </summary>
        private async void ForceReloadEbayDetails(object sender, EventArgs e)
        {
            // Ignored before the window is loaded, and while a reload is already running.
            if (!this.IsLoaded || this.LoadSiteDetails)
            {
                return;
            }

            this.LoadSiteDetails = true;
            try
            {
                this.FullScreenMessage(true, ManageData.FindResource("loadingebaydetails"));
                // The details load runs on a worker thread, and its result tells whether it
                // succeeded.
                bool loaded = await Task.Run(() => ManageData.EbayDetails.InitEbayDetails());
                this.FullScreenMessage(false);

                // On failure a toast asks the user to try again, and the tabs keep their current
                // state.
                if (!loaded)
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("errorloadingebaydetailstryagain"), NotificationType.Error);
                    return;
                }

                // After a successful load, the main view and the four tabs that depend on these
                // details are initialised again.
                this.InitMainView();
                this.ItemTab.InitControl();
                this.PriceFormatTab.InitControl();
                this.ShippingTab.InitControl();
                this.ReturnTab.InitControl();
            }
            catch (Exception ex)
            {
                this.FullScreenMessage(false);
                App.CaptureException(ex);
            }
            finally
            {
                // The guard is released on every path, so a later request can reload again.
                this.LoadSiteDetails = false;
            }
        }

        /// <summary>
        /// Fills the editor from the catalog product of the ePID typed into the item tab.
        /// </summary>
        private void CatalogSearchProductEvent(object sender, EventArgs e)
        {
            // A blank or whitespace-only ePID gives a warning and loads nothing.
            if (string.IsNullOrWhiteSpace(this.ItemTab.EPID))
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("youhavetotypeinkeywords"), NotificationType.Warning);
                return;
            }

            // A product loaded before would win over the typed ePID.
            this.CatalogProduct = null;
            this.SetCatalogProductProperties();
        }

        /// <summary>
        /// Copies pictures between the item and the values of the variation picture set.
        /// </summary>
        private async void OpenCopyImagesChildView(object sender, EventArgs e)
        {
            try
            {
                // The item's own pictures travel under a key taken from the localized resource
                // text, placed first in the list ahead of the selected specific's value groups.
                string itemImageKey = ManageData.FindResource("itemimages");
                List<VariationTypeImageType> variationTypeImages = new List<VariationTypeImageType>
                {
                    new VariationTypeImageType
                    {
                        VariationSpecificName = itemImageKey,
                        Images = this.ImageTab.Images.ToList()
                    }
                };

                // Null when there is no variation tab or no selected picture specific. In that
                // case only the item pictures are offered.
                List<VariationTypeImageType> valueImages = this.VariationTab?.SelectedVariationImageType?.VariationTypeImages;
                if (valueImages != null)
                {
                    variationTypeImages.AddRange(valueImages);
                }

                var updatedKeys = await ManageData.ShowChildWindowAsync<List<VariationTypeImageType>>(this, new CopyImagesChildWindow(variationTypeImages));
                // Null means the child window was cancelled, and nothing changes.
                if (updatedKeys == null)
                {
                    return;
                }

                var itemImages = updatedKeys.FirstOrDefault(x => x.VariationSpecificName == itemImageKey);
                if (itemImages != null)
                {
                    this.ImageTab.SetImageCollection(itemImages.Images);
                    // The item entry is removed so that only value groups remain to be matched by
                    // name below.
                    updatedKeys.Remove(itemImages);
                }

                if (valueImages != null)
                {
                    foreach (var images in valueImages)
                    {
                        var keyImages = updatedKeys.FirstOrDefault(x => x.VariationSpecificName == images.VariationSpecificName);
                        if (keyImages != null)
                        {
                            // Each value receives the list returned for its name. Values missing
                            // from the result keep their pictures.
                            images.Images = keyImages.Images;
                        }
                    }

                    this.VariationTab.CheckAndUpdateVariationImages();
                    this.VariationTab.UpdateImageTextBlock();
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private async void OpenPartsCompatibilitySetNotesChildView(object sender, EventArgs e)
        {
            try
            {
                var notes = await ManageData.ShowChildWindowAsync<string>(this, new CompatibilityNotesChildWindow());
                // Null means the notes window was cancelled.
                if (notes == null)
                {
                    return;
                }

                this.PartsCompatibilityTab.SetNotes(notes);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private async void OpenPartsCompatibilityKTypeImportsChildView(object sender, EventArgs e)
        {
            try
            {
                var kTypes = await ManageData.ShowChildWindowAsync<List<string>>(this, new KTypeImportChildWindow());
                // A cancelled window or an empty import adds nothing.
                if (kTypes == null || !kTypes.Any())
                {
                    return;
                }

                // Each KType becomes a row of its own, as when one is typed into the tab.
                this.PartsCompatibilityTab.AddCompatibilities(kTypes.Select(x =>
                {
                    var row = new PartsCompatibilityType { KType = x };
                    row.Values["KType"] = x;
                    return row;
                }).ToList());
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private async void OpenPartsCompatibilityDeleteMessageChildView(object sender, EventArgs e)
        {
            try
            {
                var result = await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("deleteentries"),
                    ManageData.FindResource("areyousure"), ManageData.FindResource("delete"), ManageData.FindResource("cancel"));

                // Entries are removed only after the user confirms the deletion.
                if (result == MessageDialogResult.Affirmative)
                {
                    this.PartsCompatibilityTab.RemoveSelectedCompatibilities();
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        #endregion

        #region Save and close

        private async void SaveDraft_Click(object sender, RoutedEventArgs e)
        {
            // Sync items stay on the server as sync drafts; all other items are saved as local
            // drafts.
            await this.SaveItem(this.RensatroSourceItem?.IsSyncItem == true ? ItemStatusCodeType.SyncDraft : ItemStatusCodeType.Draft);
        }

        private async void AddToQueue_Click(object sender, RoutedEventArgs e)
        {
            // Items timed with the program's own scheduler are queued on the server for that time.
            if (this.GeneralTab.SchedulerEnabled("rensatro"))
            {
                await this.SaveItem(ItemStatusCodeType.SyncScheduled);
                return;
            }

            // Sync items go to the server's queue; everything else goes to the local queue.
            await this.SaveItem(this.RensatroSourceItem?.IsSyncItem == true ? ItemStatusCodeType.SyncQueue : ItemStatusCodeType.Queue);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Close goes through MetroWindow_Closing, which asks before unsaved changes are
            // dropped.
            this.Close();
        }

        private async void CheckItem_Click(object sender, RoutedEventArgs e)
        {
            await this.SendItem(true);
        }

        private async void ListItem_Click(object sender, RoutedEventArgs e)
        {
            await this.SendItem(false);
        }

        /// <summary>
        /// Builds the item for listing (its pictures and variation pictures go to eBay first and
        /// every required field is checked) and sends it by its action through the queue's send
        /// step; with checkOnly eBay only verifies it. eBay's errors are shown with all their
        /// messages. A new listing whose engine description shows the item ID is revised with the
        /// ID; the listed item is stored under its new status, and a local queue record it came
        /// from leaves the queue.
        /// </summary>
        private async Task SendItem(bool checkOnly)
        {
            try
            {
                // PartialRevise counts as a revise here, so the listed item keeps its stored
                // status and its sales data.
                bool revise = this.ItemAction == ItemActionCodeType.Revise || this.ItemAction == ItemActionCodeType.PartialRevise;
                // A revised listing keeps its list; a new one runs at once or is scheduled on eBay.
                RensatroItemType item = await this.AssembleRensatroItemType(revise && this.RensatroSourceItem?.IsHostedOnEbay == true ? this.RensatroSourceItem.ItemStatus : ItemStatusCodeType.Active);
                // Null means the builder stopped on a missing or invalid field; there is nothing
                // to send.
                if (item == null)
                {
                    return;
                }

                item.Action = this.ItemAction;
                this.FullScreenMessage(true, ManageData.FindResource(checkOnly ? "checkitem" : "listitem"));
                await ItemUploadHandler.SendItem(item, checkOnly);

                if (checkOnly)
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("itemsuccessfullyvalidated"), NotificationType.Success);
                    return;
                }

                // A new listing with a future schedule time is stored as Scheduled instead of
                // Active.
                if (!revise && item.EbayItemType.ScheduleTime > DateTime.UtcNow)
                {
                    item.ItemStatus = ItemStatusCodeType.Scheduled;
                }
                else if (revise)
                {
                    // The revise changes what the editor holds; the listing's sales stay eBay's, and its
                    // stored times fill in only where eBay's reply gave none.
                    ItemType listed = this.RensatroSourceItem.EbayItemType;
                    item.EbayItemType.SellingStatus = listed.SellingStatus;
                    ListingDetailsType times = item.EbayItemType.ListingDetails ??= new ListingDetailsType();
                    // A field still at its default takes the stored listing's value. Example: if
                    // the reply has no StartTime, the stored start is used; if that too is
                    // missing, the default stays.
                    times.StartTime = times.StartTime == default ? listed.ListingDetails?.StartTime ?? default : times.StartTime;
                    times.EndTime = times.EndTime == default ? listed.ListingDetails?.EndTime ?? default : times.EndTime;
                }

                item.SetItemId();
                ItemService.SetItem(item);

                // The item ID is known only now; the listing itself stands even if this revise fails.
                if (!revise && this.DescriptionTab.TemplateEditor.NeedRevise())
                {
                    try
                    {
                        item = TemplateEngineHelper.UpdateTemplateEngineDescription(item);
                        item.Action = ItemActionCodeType.Revise;
                        await ItemUploadHandler.SendItem(item, false);
                        ItemService.SetItem(item);
                    }
                    catch (RensatroException ex)
                    {
                        await this.HandleErrorMessage(ex.Error);
                    }
                }

                // A local queue record that has now been listed is deleted by its ID under its old
                // status.
                if (this.ItemStatus == ItemStatusCodeType.Queue)
                {
                    ItemService.DeleteItems(new List<string> { this.RensatroSourceItem.ItemID }, this.ItemStatus);
                }
                else if (this.ItemStatus is ItemStatusCodeType.SyncQueue or ItemStatusCodeType.SyncScheduled)
                {
                    // Marked uploaded, as the queue marks its rows, so that the server does not list it again.
                    await ItemService.PatchSyncItem(this.RensatroSourceItem.ItemID, new List<KeyValueType> { new KeyValueType("processStatus", ProcessStatusCodeType.Success) }, true);
                }

                this.ItemRevised = true;
                // True only when the opened item was a draft.
                this.DraftItemIsProcessed = this.IsDraftItem();
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("uploadsuccesstext"), NotificationType.Success);
                // CloseConfirmWindow skips the unsaved-changes question, because the work has been
                // stored.
                this.CloseConfirmWindow();
            }
            catch (RensatroException ex)
            {
                await this.HandleErrorMessage(ex.Error);
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
                App.CaptureException(ex);
            }
            finally
            {
                this.FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Builds the item from the tabs and stores it as a draft or in the upload queue. A draft or
        /// queue record opened in this window is replaced; anything else becomes a new record. The
        /// builder shows the failing tab when a required field is missing.
        /// </summary>
        private async Task SaveItem(ItemStatusCodeType status)
        {
            try
            {
                RensatroItemType item = await this.AssembleRensatroItemType(status);
                if (item == null)
                {
                    return;
                }

                item.Action = this.ItemAction;

                bool toDraft = status == ItemStatusCodeType.Draft || status == ItemStatusCodeType.SyncDraft;
                // The opened record is replaced only when a draft is saved as a draft, or a queue
                // record as a queue record, and both are on the same side (sync or local).
                // Example: a local Queue item saved as SyncScheduled gets a new ID.
                bool sameRecord = (toDraft ? this.IsDraftItem() : this.IsQueueItem()) && this.RensatroSourceItem?.IsSyncItem == item.IsSyncItem;
                item.ItemID = sameRecord ? this.RensatroSourceItem.ItemID : ManageData.GenerateUniqueID();

                // Sync items (also those timed with the program's scheduler) are kept on the server,
                // where GetAndPrepareItem reads them; the sync lists are then brought up to date.
                if (item.IsSyncItem)
                {
                    // The second argument tells the server whether an existing record is replaced.
                    await ItemService.SetSyncItem(item, sameRecord);
                    await ItemService.SynchronizeSyncItems();
                }
                else if (!ItemService.SetItem(item))
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
                    return;
                }

                // A local queue item moved to the server's scheduler leaves the local queue.
                if (!toDraft && !sameRecord && this.IsQueueItem())
                {
                    ItemService.DeleteItems(new List<string> { this.RensatroSourceItem.ItemID }, this.ItemStatus);
                }

                // Runs only after a successful store.
                this.UpdateSuggestedTitles();
                this.ItemRevised = true;
                // A draft that has been queued counts as processed. A draft saved again as a draft
                // does not.
                if (!toDraft && this.IsDraftItem())
                {
                    this.DraftItemIsProcessed = true;
                }

                this.CloseConfirmWindow();
            }
            catch (RensatroException ex)
            {
                // The server refused a sync item.
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ex.Error.ErrorMessage, NotificationType.Error);
            }
            catch (Exception ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.ManageItemToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
                App.CaptureException(ex);
            }
            finally
            {
                // The builder shows the overlay while it uploads pictures, video and documents.
                this.FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Closes the window without asking about unsaved changes.
        /// </summary>
        private void CloseConfirmWindow()
        {
            // Must be set before Close, so that MetroWindow_Closing lets this close through
            // instead of asking again.
            this.CloseWindow = true;
            this.Close();
        }

        /// <summary>
        /// Asks before changes are dropped: the form is built again and compared with the snapshot
        /// taken when the item was loaded (CompareItem).
        /// </summary>
        private async void ConfirmCloseWindow()
        {
            // Starts as true, so the user is asked whenever no comparison is possible: no snapshot
            // exists, the build fails, or the builder returns null.
            bool changed = true;
            try
            {
                // Without a snapshot (the eBay details are not loaded yet) there is nothing to compare.
                var current = this.CompareItem == null ? null : await this.AssembleRensatroItemType(ItemStatusCodeType.Draft, comp: true);
                if (current != null)
                {
                    // Both sides are serialized with the same settings. Any field that differs,
                    // even in order or format, counts as a change.
                    changed = JsonConvert.SerializeObject(current.EbayItemType) != JsonConvert.SerializeObject(this.CompareItem);
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }

            if (changed)
            {
                var result = await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("warning"), ManageData.FindResource("areyousure"),
                    ManageData.FindResource("closewindow"), ManageData.FindResource("cancel"));
                // Any answer other than Affirmative keeps the window open with its data.
                if (result != MessageDialogResult.Affirmative)
                {
                    return;
                }
            }

            this.CloseConfirmWindow();
        }

        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            // The first close attempt is always cancelled. ConfirmCloseWindow runs asynchronously
            // and closes again through CloseConfirmWindow if needed.
            if (!this.CloseWindow)
            {
                e.Cancel = true;
                this.ConfirmCloseWindow();
                return;
            }

            try
            {
                SettingsHelper.Settings.GlobalSettings.ManageItemWindowMaximized = this.WindowState == WindowState.Maximized;
                // Bounds are stored only in the Normal state, so the maximized or minimized size
                // never replaces the restored bounds. The maximized flag itself is stored every
                // time.
                if (this.WindowState == WindowState.Normal)
                {
                    SettingsHelper.Settings.GlobalSettings.ManageItemWindowTop = this.Top;
                    SettingsHelper.Settings.GlobalSettings.ManageItemWindowLeft = this.Left;
                    SettingsHelper.Settings.GlobalSettings.ManageItemWindowHeight = this.Height;
                    SettingsHelper.Settings.GlobalSettings.ManageItemWindowWidth = this.Width;
                }
                // Saving the settings is part of the real close. A failure is only reported and
                // does not stop the window from closing.
                SettingsHelper.Settings.Save();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        #endregion
    }
}
