using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static System.Net.WebRequestMethods;

namespace rensatro.Models
{
    /// <summary>
	/// A custom definition of a category used to organise listings.
	/// </summary>
	[Serializable]
    public class CustomItemFolder : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the only three properties here that raise PropertyChanged; every
        /// other member of this class is a plain auto-property whose changes notify no one.
        /// </summary>
        private bool _IsSelected;
        private bool _IsExpanded;
        private string _FolderName;

        public string Result { get; set; }

        /// <summary>
        /// Holds nested subfolders, so a folder tree is built by adding folders to a parent's
        /// Children; the collection reports its own adds and removes, separately from this class's
        /// PropertyChanged event.
        /// </summary>
        public ObservableCollection<CustomItemFolder> Children { get; set; }
        public long FolderID { get; set; }
        public CustomItemFolderType FolderType { get; set; }

        public CustomItemFolder()
        {
            Children = new ObservableCollection<CustomItemFolder>();
            // The ID is the local clock's tick count at construction, in 100-nanosecond units; any
            // later assignment, such as from loaded data, replaces it.
            FolderID = DateTime.Now.Ticks;
            _FolderName = "Missing Name";
            // Going through the setters here raises nothing: the fields already hold false, so
            // SetField sees equal values and returns early.
            IsExpanded = false;
            IsSelected = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Writes the field and raises PropertyChanged only when the new value differs under the
        /// type's default equality, and returns whether it changed. For example, setting FolderName
        /// to "Missing Name" on a new folder returns false and notifies no one, while setting
        /// "Archive" returns true and raises FolderName. The property name comes from
        /// CallerMemberName, so each setter passes nothing.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        public bool IsSelected
        {
            get => _IsSelected;
            set => SetField(ref _IsSelected, value);
        }
        public bool IsExpanded
        {
            get => _IsExpanded;
            set => SetField(ref _IsExpanded, value);
        }
        public string FolderName
        {
            get => _FolderName;
            set => SetField(ref _FolderName, value);
        }
    }

    /// <summary>
    /// Updated datagrid model ItemRowType.cs
    /// </summary>
    ///
    [Serializable]
    public class ItemRowType : INotifyPropertyChanged
    {
        /// <summary>
        /// The empty constructor leaves every DateTime at DateTime.MinValue, every number at zero
        /// and every string null until a loader assigns them.
        /// </summary>
        public ItemRowType()
        {
        }

        //Listing
        public string ItemID { get; set; }

        public string EbayItemID { get; set; }
        public int AID { get; set; }

        public ItemStatusCodeType ItemStatus { get; set; }
        public ItemActionCodeType Action { get; set; }

        public ProcessStatusCodeType ProcessStatus { get; set; }

        /// <summary>
        /// Held as text, whereas CustomItemFolder.FolderID and MessageRowType.FolderID are longs,
        /// so matching an item to a folder needs a conversion.
        /// </summary>
        public string FolderID { get; set; }

        public string StoreCategoryID { get; set; }
        public string GalleryURL { get; set; }
        public string ListingType { get; set; }
        public string Title { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime ScheduleTime { get; set; }
        public int BidCount { get; set; }
        public int WatchCount { get; set; }
        public int Quantity { get; set; }
        public int QuantitySold { get; set; }
        public int QuantityAvailable { get; set; }
        public int VariationStatus { get; set; }

        public float VAT { get; set; }
        public string CurrencyId { get; set; }
        /// <summary>
        /// The price values are bare amounts; CurrencyId names their currency, so each amount is
        /// read together with it.
        /// </summary>
        public double CurrentPriceValue { get; set; }
        public double StartPriceValue { get; set; }
        public double BuyItNowPriceValue { get; set; }
        public double PromotionalOriginalPriceValue { get; set; }

        public double InventoryPrice { get; set; }

        public bool Relisted { get; set; }
        public string SiteID { get; set; }
        public string SKU { get; set; }

        public bool EbayPlus { get; set; }

        public bool BestOffer { get; set; }
        public double MinimumBestOfferPriceValue { get; set; }
        public double BestOfferAutoAcceptPriceValue { get; set; }

        public DateTime LastUpdate { get; set; }
        public DateTime Created { get; set; }

        public DateTime LastSold { get; set; }
        public string PrivateNotes { get; set; }
        public string ProductIdentificationType { get; set; }

        public string ProductIdentificationValue { get; set; }

        //Seller Policy Rows
        public int DispatchTimeMax { get; set; }

        // Public property indicating whether the seller is willing to accept item returns.
        public string ReturnsOption { get; set; }

        // Public property indicating whether the seller is willing to accept item returns from international buyers.
        public string IntlReturnsOption { get; set; }

        // Public property indicating whether the seller is willing to accept item returns.
        public bool ReturnsAccepted { get; set; }

        // Public property indicating whether the seller is willing to accept item returns from international buyers.
        public bool IntlReturnsAccepted { get; set; }

        public bool ProductCatalogIncluded { get; set; }
        public string ListingDuration { get; set; }
        public int ImageCount { get; set; }
        public int DomesticShippingType { get; set; }
        public int IntlShippingType { get; set; }

        public string FirstShippingService { get; set; }
        public double FirstShippingCost { get; set; }

        public string FirstIntlShippingService { get; set; }
        public double FirstIntlShippingCost { get; set; }

        public bool GSPEnabled { get; set; }

        public string PrimaryCategoryName { get; set; }
        public string PrimaryCategoryID { get; set; }

        public string SecondaryCategoryID { get; set; }

        public string ShippingProfile { get; set; }
        public string ReturnProfile { get; set; }

        public bool HasCompatibilityList { get; set; }
        public string ConditionDisplayName { get; set; }

        //DataGrid Selection Property
        public bool IsSelected { get; set; }

        /////////////////////////////// Helper Methods ////////////////////////////

        public void UpdatePropertyChanged()
        {
            // An empty property name tells binding clients that every property changed. The
            // auto-properties never raise events on their own, so call this after setting a batch
            // of values to refresh the display.
            RaisePropertyChanged("");
        }

        /////////////////////////////////// Events ////////////////////////////////

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Because the event field is marked NonSerialized, subscribers are not written out with
        /// the row. A deserialized row has no handlers until bindings attach again, and until then
        /// this method does nothing. The local copy makes the null check and the call use the same
        /// delegate, even if another thread removes the last handler between them.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // take a copy to prevent thread issues
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

	/// <summary>
	/// Uses the same pattern as ItemRowType: plain auto-properties that raise nothing when set,
	/// plus UpdatePropertyChanged to announce all values at once.
	/// </summary>
	[Serializable]
	public class OrderRowType : INotifyPropertyChanged
	{
		public OrderRowType( )
		{
		}

		public string OrderID { get; set; }
		public DateTime CreatedTime { get; set; }
		public string ItemTitle { get; set; }
		public string InquiryStatus { get; set; }
		public string BuyerCheckoutMessage { get; set; }
		public string CancelStatus { get; set; }
		public string BuyerUserID { get; set; }
		/// <summary>
		/// TotalValue is a bare amount; TotalCurrencyID carries its currency, so the two are read
		/// as a pair.
		/// </summary>
		public double TotalValue { get; set; }
		public string TotalCurrencyID { get; set; }
		public string OrderStatus { get; set; }
		/// <summary>
		/// The Specified flags are separate from PaidTime and ShippedTime, and nothing here keeps
		/// them in step. When a flag is false, the matching time holds whatever was assigned, or
		/// DateTime.MinValue by default.
		/// </summary>
		public bool PaidTimeSpecified { get; set; }
		public bool ShippedTimeSpecified { get; set; }
		public string BuyerName { get; set; }
		public string BuyerAddress { get; set; }
		public string SKU { get; set; }
		public string ItemID { get; set; }
		public DateTime PaidTime { get; set; }
		public DateTime ShippedTime { get; set; }
		public string ShipmentTrackingNumber { get; set; }
		public string ShippingCountry { get; set; }
		public string ReturnStatus { get; set; }
		public int ItemCount { get; set; }
		public int QuantitySoldCount { get; set; }
		public bool HasProblem { get; set; }
        public string PrivateNotes { get; set; }
		public int ShipmentStatus { get; set; }
        /// <summary>
        /// A plain string; nothing in this class derives it from the status fields, so whoever
        /// fills the row must set it.
        /// </summary>
        public string RowColor { get; set; }
		public bool EbayPlus { get; set; }

        /////////////////////////////// Helper Methods ////////////////////////////

		public void UpdatePropertyChanged()
		{
            // Raises with an empty name so bound grids re-read every column after an order row is
            // refilled.
            RaisePropertyChanged("");
		}

        /////////////////////////////////// Events ////////////////////////////////

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Same copy-then-invoke sequence as ItemRowType; with no subscribers, as after
		/// deserialization, the call does nothing.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			// take a copy to prevent thread issues
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
    
    /// <summary>
    /// Follows the same notification pattern as the other row types: auto-properties plus a
    /// whole-row refresh.
    /// </summary>
    [Serializable]
	public class MessageRowType : INotifyPropertyChanged
	{
        public MessageRowType()
        {
            
        }

		public string MessageID { get; set;}
		public bool Flagged { get; set; }
		public int MessageMediaCount { get; set; }
		public DateTime ReceiveDate { get; set; }
		public string Subject { get; set; }
		/// <summary>
		/// Setting IsRead or Flagged does not update bound views by itself; follow it with
		/// UpdatePropertyChanged.
		/// </summary>
		public bool IsRead { get; set; }
		public string Sender { get; set; }
		public string Recipient { get; set; }
		public bool Replied { get; set; }
		/// <summary>
		/// Typed long like CustomItemFolder.FolderID, so a message row can be compared with a
		/// folder's ID directly.
		/// </summary>
		public long FolderID { get; set; }
    
		/////////////////////////////// Helper Methods ////////////////////////////
        
        public void UpdatePropertyChanged()
        {
            // Raises with an empty name, meaning all properties changed.
            RaisePropertyChanged("");
        }

		/////////////////////////////////// Events ////////////////////////////////

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			// take a copy to prevent thread issues
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
    
    /// <summary>
    /// Follows the same notification pattern as the other row types: auto-properties plus a
    /// whole-row refresh.
    /// </summary>
    [Serializable]
	public class FeedbackRowType : INotifyPropertyChanged
	{
		public FeedbackRowType()
		{
		}

        public string FeedbackID { get; set; }
		public string CommentType { get; set; }
		public string CommentText { get; set; }
		public string ItemTitle { get; set; }
		public string CommentingUser { get; set; }
		public int CommentingUserScore { get; set; }
		/// <summary>
		/// A bare amount whose currency is given by ItemPriceCurrencyID.
		/// </summary>
		public double ItemPriceValue { get; set; }
		public string ItemPriceCurrencyID { get; set; }
		public DateTime CommentTime { get; set; }

        public void UpdatePropertyChanged()
        {
            // Raises with an empty name so every bound column of the feedback row is re-read.
            RaisePropertyChanged("");
        }

		/////////////////////////////////// Events ////////////////////////////////

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// As in the other row types, the handler is copied before the null check, and nothing is
		/// raised when no subscriber is attached.
		/// </summary>
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			// take a copy to prevent thread issues
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
