/*
 * Holds the state of one connected marketplace account: its ids, default and active flags, the
 * user token's expiry and active flag, account data, a last-sync timestamp per data kind, and
 * lists of update details and shipping settings. The constructor gives every reference property a
 * non-null empty value, so callers can read lists and strings without null checks. Only
 * UserTokenExpirationTime, AccountData and UserTokenIsActive raise PropertyChanged; the other
 * properties change without notifying bindings. Save hands persistence to ManageData.Core, which
 * receives only a selector and not this instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using rensatro.Services.Data;
using Sentry;

namespace rensatro.Models {
	public class ConnectedAccountInformation : INotifyPropertyChanged {
		#region Properties

		public ConnectedAccountInformation() {
			// new DateTime() is DateTime.MinValue, so the expiry reads as long past until a real
			// value is assigned.
			UserTokenExpirationTime = new DateTime();
			EiasToken = String.Empty;

			// All five sync timestamps start from the same fixed baseline, so every data kind
			// begins from the same point until its own value is updated.
			ItemUpdateTime = new DateTime(2016, 9, 15);
			OrderUpdateTime = new DateTime(2016, 9, 15);
			MessageUpdateTime = new DateTime(2016, 9, 15);
			FeedbackUpdateTime = new DateTime(2016, 9, 15);
			ResolutionCaseUpdateTime = new DateTime(2016, 9, 15);
			AccountData = new AccountData();
			EbayUserName = String.Empty;
			ProfileUpdateDetails = new List<EbayUpdateDataHelperType>();
			PromotionUpdateDetails = new List<EbayUpdateDataHelperType>();
			ShippingPreferences = new List<SiteSpecificSettingsType>();
		}


		public Int32 AccountID { get; set; }

		public Int32 UserID { get; set; }

		public Boolean DefaultAccount { get; set; }

		public String EiasToken { get; set; }

		public Boolean IsActive { get; set; }

		public string EbayUserName { get; set; }

		/// <summary>
		/// Backing store for UserTokenExpirationTime; only the public setter writes it, and that
		/// setter also raises the change event.
		/// </summary>
		private DateTime _UserTokenExpirationTime { get; set; }

		public DateTime UserTokenExpirationTime {
			get => _UserTokenExpirationTime;
			set {
				_UserTokenExpirationTime = value;
				this.RaisePropertyChanged("UserTokenExpirationTime");
			}
		}

		private AccountData _AccountData;

		public AccountData AccountData {
			get => _AccountData;
			set {
				_AccountData = value;
				this.RaisePropertyChanged("AccountData");
			}
		}


		private bool _UserTokenIsActive;

		public Boolean UserTokenIsActive {
			get => _UserTokenIsActive;
			set {
				_UserTokenIsActive = value;
				this.RaisePropertyChanged("UserTokenIsActive");
			}
		}


		#region Sync Timestamps

		public DateTime ItemUpdateTime { get; set; }

		public DateTime OrderUpdateTime { get; set; }

		public DateTime MessageUpdateTime { get; set; }

		public DateTime FeedbackUpdateTime { get; set; }

		public DateTime ResolutionCaseUpdateTime { get; set; }

		#endregion Sync Timestamps


		#region Ebay API Subscription Timestamps

		public List<EbayUpdateDataHelperType> ProfileUpdateDetails { get; set; }

		public List<EbayUpdateDataHelperType> PromotionUpdateDetails { get; set; }

		public List<SiteSpecificSettingsType> ShippingPreferences { get; set; }

		#endregion

		#endregion


		/// <summary>
		/// The instance is not passed on; the data layer decides what to write from the selector
		/// alone, and the default All covers every part.
		/// </summary>
		public void Save(AccountInformationSelectorCodeType selector = AccountInformationSelectorCodeType.All) {
			ManageData.Core.SetAccountInformation(selector);
		}

		public void UpdatePropertyChanged() {
			// Assigning the property to itself runs its setter and raises PropertyChanged for
			// AccountData without changing the reference, so bindings re-read values nested inside
			// it.
			this.AccountData = this.AccountData;
		}

		/// <summary>
		/// Keeps the handler list out of binary serialization, so subscribers are not written along
		/// with the data.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
