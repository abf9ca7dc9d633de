/*
 * Keeps a cached copy of the seller's eBay account data and refreshes it through
 * EbayDetails.GetServerEbayAccountData. UpdateAccountData runs the steps in order: it fetches the
 * user first, and only if that user owns a store does it fetch the store data. It then loads the
 * seller dashboard, but only for commercial sellers. The step methods are called with saveUpdate
 * false, so the data is saved and the change notification is raised once at the end. Each method
 * reports any exception through App.CaptureException and returns false.
 */
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using static rensatro.Services.Data.ManageData;
using static rensatro.Services.Data.UserData;
using static rensatro.Services.SettingsHelper;
using System;
using System.Threading.Tasks;

namespace rensatro.Models
{
	[Serializable]
	public class AccountData
	{
		public AccountData()
		{
			// User starts as an empty instance rather than null, before any update has run.
			this.User = new Ebay.UserType();
		}

		public Ebay.UserType User { get; set; }
		public FeedbackSummaryType FeedbackSummary { get; set; }
		public StoreType Store { get; set; }
		public StorePreferencesType StorePreferences { get; set; }
		public System.Collections.Generic.List<PromotionalSaleType> Promotions { get; set; }
		public System.Collections.Generic.List<PerformanceDashboardType> PerformanceList { get; set; }
		public SellerFeeDiscountDashboardType SellerFeeDiscount { get; set; }
		public System.Collections.Generic.List<MyMessagesFolderSummaryType> MessageFolders { get; set; }

		public async Task<bool> UpdateAccountData()
		{
			try
			{
				//Userdaten
				if(await this.UpdateUserData(false, false))
				{
					//Soll eBay-Storedata?
					if(User.SellerInfo.StoreOwner)
					{
						// The result is ignored, so a failed store fetch still lets the dashboard
						// step and the save go ahead.
						await this.UpdateStoreData(false, false);
						if(User.SellerInfo.SellerBusinessType == Ebay.Trading.SellerBusinessCodeType.Commercial)
						{
							//Performance und Selleraccountstatus holen
							var temp = (SellerDashboardType)await EbayDetails.GetServerEbayAccountData(AccountDataCodeType.GetSellerDashboard, false);

							// If the dashboard fetch returns null, the earlier PerformanceList and
							// SellerFeeDiscount values are kept.
							if(temp != null)
							{
								this.PerformanceList = temp.Performance;
								this.SellerFeeDiscount = temp.SellerFeeDiscount;
							}
						}

					}

					// This is the single save for the whole refresh, because the step methods
					// above were told not to save.
					AccountInformation.Save(AccountInformationSelectorCodeType.AccountData);
					AccountInformation.UpdatePropertyChanged();
					return true;
				}
				// Reached when no user was returned; nothing is saved in that case.
				return false;

			}

			catch(Exception ex)
			{
				App.CaptureException(ex);
				return false;
			}

		}

		public async Task<bool> UpdateStoreData(bool updateServerData = false, bool saveUpdate = true)
		{
			try
			{
				this.Store = (StoreType)await EbayDetails.GetServerEbayAccountData(AccountDataCodeType.GetStore, updateServerData);
				this.StorePreferences = (StorePreferencesType)await EbayDetails.GetServerEbayAccountData(AccountDataCodeType.GetStorePreferences, updateServerData);

				//Hack für Dummy Store Preferences - Basis Store
				if(this.StorePreferences != null && this.StorePreferences.VacationPreferences == null)
				{
					// Gives VacationPreferences a value whenever StorePreferences exists.
					this.StorePreferences.VacationPreferences = new StoreVacationPreferencesType();
				}

				if(saveUpdate)
				{
					AccountInformation.Save(AccountInformationSelectorCodeType.AccountData);
					AccountInformation.UpdatePropertyChanged();
				}

				return true;
			}

			catch(Exception ex)
			{
				App.CaptureException(ex);
				return false;
			}
		}

		public async Task<bool> UpdateUserData(bool updateServerData = false, bool saveUpdate = true)
		{
			try
			{
				//Userdaten
				Ebay.UserType user = (Ebay.UserType)await EbayDetails.GetServerEbayAccountData(AccountDataCodeType.GetUser, updateServerData);
				if(user != null)
				{
					this.User = user;
					// The store owner flag is written to the settings and saved before any data is
					// cleared.
					SettingsHelper.Settings.AccountSettings.StoreOwner = this.User.SellerInfo.StoreOwner;
					SettingsHelper.Settings.Save();
					//Wenn der User umgestellt wurde, werden auch die store Daten gelöscht
					if(!SettingsHelper.Settings.AccountSettings.StoreOwner)
					{
						// A user who no longer owns a store loses the store, preference and
						// dashboard data; FeedbackSummary, Promotions and MessageFolders are kept.
						this.Store = null;
						this.StorePreferences = null;
						this.PerformanceList = null;
						this.SellerFeeDiscount = null;
					}

					if(saveUpdate)
					{
						AccountInformation.Save(AccountInformationSelectorCodeType.AccountData);
						AccountInformation.UpdatePropertyChanged();
					}
					return true;
				}
				// A null user leaves all existing data unchanged.
				return false;
			}

			catch(Exception ex)
			{
				App.CaptureException(ex);
				return false;
			}

		}
	}
}
