using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The account's eBay store: its categories (add, rename, delete) and its vacation settings.
    /// Each change is sent to eBay and the store data is then reloaded.
    /// </summary>
    public partial class StoreView : UserControl
    {
        public StoreView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the store data the account holds; the data objects raise no change events, so the
        /// context is set anew.
        /// </summary>
        public void ShowStore()
        {
            DataContext = null;
            DataContext = UserData.AccountInformation.AccountData;
        }

        private async Task ReloadStore()
        {
            await UserData.AccountInformation.AccountData.UpdateStoreData(true);
            ShowStore();
        }

        private RequestContext Context => new(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID);

        private async void Reload_Click(object sender, RoutedEventArgs e)
        {
            await NotificationService.RunShowingErrors(ReloadStore);
        }

        /// <summary>
        /// Add puts a category with the typed name under the selected one (top level when none is
        /// selected); Rename gives the selected category the typed name; Delete removes it.
        /// </summary>
        private async void Category_Click(object sender, RoutedEventArgs e)
        {
            var action = Enum.Parse<StoreCategoryUpdateActionCodeType>((string)((FrameworkElement)sender).Tag);
            var selected = TvCategories.SelectedItem as StoreCustomCategoryType;
            var name = TbCategoryName.Text.Trim();

            if ((action != StoreCategoryUpdateActionCodeType.Add && selected == null) ||
                (action != StoreCategoryUpdateActionCodeType.Delete && name.Length == 0))
                return;

            var request = new SetStoreCategoriesRequest(Context);
            var category = new StoreCustomCategoryType { Name = name };
            if (action == StoreCategoryUpdateActionCodeType.Add)
            {
                request.DestinationParentCategoryID = selected?.CategoryID;
            }
            else
            {
                category.CategoryID = selected.CategoryID;
                category.Name = action == StoreCategoryUpdateActionCodeType.Rename ? name : selected.Name;
            }

            await NotificationService.RunShowingErrors(async () =>
            {
                await request.Execute(action, category);
                TbCategoryName.Text = string.Empty;
                await ReloadStore();
            });
        }

        private async void SaveVacation_Click(object sender, RoutedEventArgs e)
        {
            if (UserData.AccountInformation.AccountData.StorePreferences?.VacationPreferences is not { } vacation)
                return;

            var request = new SetStorePreferencesRequest(Context)
            {
                OnVacation = vacation.OnVacation,
                ReturnDate = vacation.ReturnDateSpecified ? vacation.ReturnDate : null,
                DisplayMessageStoreCustomText = vacation.DisplayMessageStoreCustomText,
                MessageStoreCustomText = vacation.MessageStoreCustomText
            };

            await NotificationService.RunShowingErrors(async () =>
            {
                await request.Execute();
                await ReloadStore();
            });
        }
    }
}
