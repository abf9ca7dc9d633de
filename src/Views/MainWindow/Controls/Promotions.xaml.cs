/*
 * Lists the account's promotions, changes the selected one, and builds new markdown sales and
 * volume pricing from the form. Every change and create request goes through Send, which reloads
 * the list once the request has succeeded. Each call takes a fresh request context from the
 * current site and account. Both create paths check their own inputs first; FillDetails then adds
 * the shared name, dates and status. A failed check shows an error and sends nothing. The markdown
 * form is bound to a helper that is replaced whenever the fixed-amount mode changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Views.Promotion;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The account's promotions; the selected one can be paused, resumed or deleted, and markdown
    /// sales and volume pricing can be created.
    /// </summary>
    public partial class Promotions : UserControl
    {
        /// <summary>
        /// The tier rows the user edits in the tier grid; their order in this list becomes the
        /// order of the discount rules.
        /// </summary>
        private readonly ObservableCollection<VolumeDiscountRuleHelper> tiers = new();

        /// <summary>
        /// The helper bound to the markdown form; NewMarkdown replaces it, so the form always edits
        /// the current instance.
        /// </summary>
        private MarkdownDiscountHelper markdown;

        public Promotions()
        {
            InitializeComponent();
            DgTiers.ItemsSource = tiers;
            // Creating the first helper here means markdown is never null when a create button is
            // clicked.
            NewMarkdown();
        }

        public async void LoadPromotions()
        {
            await NotificationService.RunShowingErrors(Load);
        }

        private async Task Load()
        {
            var response = await new GetPromotionsRequest(Context).Execute();
            dgPromotions.ItemsSource = response.Promotions;
        }

        private void Reload_Click(object sender, RoutedEventArgs e)
        {
            LoadPromotions();
        }

        /// <summary>
        /// Built anew on every use, so each request takes the site and account that are current at
        /// that moment.
        /// </summary>
        private RequestContext Context => new(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

        private async void Pause_Click(object sender, RoutedEventArgs e)
        {
            await Change(promotion => new PausePromotionRequest(Context).Execute(promotion.PromotionID));
        }

        private async void Resume_Click(object sender, RoutedEventArgs e)
        {
            await Change(promotion => new ResumePromotionRequest(Context).Execute(promotion.PromotionID));
        }

        /// <summary>
        /// Markdown sales have their own delete call; every other type is an item promotion.
        /// </summary>
        private async void Delete_Click(object sender, RoutedEventArgs e)
        {
            // The cast gives both branches of the conditional the common type Task; the result is
            // only awaited.
            await Change(promotion => promotion.PromotionType == PromotionTypeCode.MARKDOWN_SALE
                ? new DeleteItemPriceMarkdownPromotionRequest(Context).Execute(promotion.PromotionID)
                : (Task)new DeleteItemPromotionRequest(Context).Execute(promotion.PromotionID));
        }

        private async Task Change(Func<PromotionDetailsType, Task> request)
        {
            // With no promotion selected, the pause, resume and delete buttons do nothing and show
            // no message.
            if (dgPromotions.SelectedItem is not PromotionDetailsType promotion)
                return;

            await Send(() => request(promotion));
        }

        /// <summary>
        /// Sends the request, then reloads the list to show its result.
        /// </summary>
        private async Task Send(Func<Task> request)
        {
            await NotificationService.RunShowingErrors(async () =>
            {
                await request();
                // Load runs only when the request finished without throwing, because an exception
                // skips the rest of the lambda.
                await Load();
            });
        }

        private void FixedAmount_Click(object sender, RoutedEventArgs e)
        {
            NewMarkdown();
        }

        /// <summary>
        /// The mode sets the helper's limit, so switching it starts a new helper.
        /// </summary>
        private void NewMarkdown()
        {
            // An unset or indeterminate check box counts as percentage mode; the form then shows
            // the new helper's values, not the ones typed before.
            markdown = new MarkdownDiscountHelper(CbFixedAmount.IsChecked == true);
            MarkdownForm.DataContext = markdown;
        }

        private async void CreateMarkdown_Click(object sender, RoutedEventArgs e)
        {
            // Read from the text box on each click, so the check below sees the current text.
            markdown.Items = new ObservableCollection<string>(ListingIds());
            // A binding error on the amount box rejects the input; zero, negatives and values
            // above the helper's MaxValue are rejected as well.
            if (Validation.GetHasError(TbAmount) || markdown.AmountValue <= 0 || markdown.AmountValue > markdown.MaxValue)
            {
                // The %MAX% placeholder gets the current limit, formatted in the current culture.
                ShowError(ManageData.FindResource("promotionamountinvalid").Replace("%MAX%", markdown.MaxValue.ToString()));
                return;
            }
            // Listing IDs are needed only when the sale is not for all inventory; with all
            // inventory they are ignored below.
            if (!markdown.UseTotalInventory && markdown.Items.Count == 0)
            {
                ShowError(ManageData.FindResource("promotionnolistingids"));
                return;
            }

            // The amounts use the invariant culture, so a decimal point is always a dot: a fixed
            // amount of 5 is sent as "5.00" in the site's default currency, and a percentage of
            // 12.5 as "12.5".
            var benefit = markdown.IsFixedAmount
                ? new DiscountBenefit
                {
                    AmountOffItem = new Amount
                    {
                        Value = markdown.AmountValue.ToString("0.00", CultureInfo.InvariantCulture),
                        Currency = CurrencyUtility.GetDefaultCurrencyCodeType(SettingsHelper.Settings.AccountSettings.Site).ToString()
                    }
                }
                : new DiscountBenefit { PercentageOffItem = markdown.AmountValue.ToString(CultureInfo.InvariantCulture) };
            var promo = new ItemPriceMarkdownType
            {
                PromotionType = PromotionTypeCode.MARKDOWN_SALE,
                SelectedInventoryDiscounts = new List<SelectedInventoryDiscount>
                {
                    new()
                    {
                        // The markdown has one discount, so its rule order is 1.
                        DiscountBenefit = benefit,
                        InventoryCriterion = markdown.UseTotalInventory
                            ? new InventoryCriterion { InventoryCriterionType = InventoryCriterionTypeCode.INVENTORY_ANY }
                            : ByListingIds(markdown.Items),
                        RuleOrder = 1
                    }
                }
            };
            // Name and dates are checked only after the amount and listing checks pass, so at most
            // one error shows per click.
            if (!FillDetails(promo))
                return;

            await Send(() => new CreateItemPriceMarkdownPromotionRequest(Context).Execute(promo));
        }

        /// <summary>
        /// One discount rule per tier, in the order of the list.
        /// </summary>
        private async void CreateVolumePricing_Click(object sender, RoutedEventArgs e)
        {
            // Commits the row still being edited, so a value typed into a cell is in tiers before
            // the check.
            DgTiers.CommitEdit(DataGridEditingUnit.Row, true);
            // The whole promotion is rejected if there are no tiers or any tier has a minimum
            // quantity or discount below 1.
            if (tiers.Count == 0 || tiers.Any(tier => tier.MinQuantity < 1 || tier.DiscountInPercent < 1))
            {
                ShowError(ManageData.FindResource("promotionnotiers"));
                return;
            }
            var ids = ListingIds();
            if (ids.Count == 0)
            {
                ShowError(ManageData.FindResource("promotionnolistingids"));
                return;
            }

            // For example, tiers (2, 10) and (5, 20) become rules 1 and 2, with minimum quantities
            // 2 and 5 and "10" and "20" percent off.
            var promo = new ItemPromotionType
            {
                PromotionType = PromotionTypeCode.VOLUME_DISCOUNT,
                DiscountRules = tiers.Select((tier, index) => new DiscountRule
                {
                    DiscountSpecification = new DiscountSpecification { MinQuantity = tier.MinQuantity },
                    DiscountBenefit = new DiscountBenefit { PercentageOffItem = tier.DiscountInPercent.ToString(CultureInfo.InvariantCulture) },
                    RuleOrder = index + 1
                }).ToList(),
                InventoryCriterion = ByListingIds(ids)
            };
            if (!FillDetails(promo))
                return;

            await Send(() => new CreateItemPromotionRequest(Context).Execute(promo));
        }

        /// <summary>
        /// Sets name and dates from the shared fields, and the status SCHEDULED so that eBay starts
        /// the new promotion (a DRAFT never starts); false, with the error shown, when one is
        /// missing or the end is not after the start.
        /// </summary>
        private bool FillDetails(PromotionDetailsType promo)
        {
            if (string.IsNullOrWhiteSpace(TbName.Text) || DpStart.SelectedDate is not DateTime start
                || DpEnd.SelectedDate is not DateTime end || end <= start)
            {
                ShowError(ManageData.FindResource("promotiondatesinvalid"));
                return false;
            }

            promo.Name = TbName.Text.Trim();
            promo.StartDate = start;
            promo.EndDate = end;
            promo.PromotionStatus = PromotionStatusCode.SCHEDULED;
            return true;
        }

        /// <summary>
        /// Takes one ID per line, trims each line, and drops blank lines and duplicates: "A", " B
        /// ", "", "A" gives A and B.
        /// </summary>
        private List<string> ListingIds()
        {
            return TbListingIds.Text
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Limits the promotion to the given listings; the list is copied into the criterion.
        /// </summary>
        private static InventoryCriterion ByListingIds(IEnumerable<string> ids)
        {
            return new InventoryCriterion
            {
                InventoryCriterionType = InventoryCriterionTypeCode.INVENTORY_BY_VALUE,
                ListingIds = ids.ToList()
            };
        }

        private static void ShowError(string message)
        {
            ManageData.ShowErrorMessage(App.MainWindow, message);
        }
    }
}
