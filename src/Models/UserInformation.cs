/*
 * Holds the signed-in user's profile: names, push and server tokens, sync timestamps, cached
 * connected-account ids, and subscription and app status. The constructor gives strings, the id
 * list and both status objects non-null values. RensatroTokenExpirationTime and
 * NotificationUpdateTime stay at DateTime.MinValue until assigned. Only SubscriptionStatus and
 * AppsStatus raise PropertyChanged. The static Save does not take an instance; the data layer
 * writes the part named by the selector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using rensatro.Services.Data;

namespace rensatro.Models
{
    [Serializable]
    public class UserInformation : INotifyPropertyChanged
    {
        #region Properties

        public UserInformation()
        {
            NotificationToken = String.Empty;
            RensatroToken = String.Empty;
            // Both timestamps start from the same fixed baseline until a sync or template load
            // replaces them.
            SyncItemsTimestamp = new DateTime(2016, 9, 15);
            ItemTemplatesTimestamp = new DateTime(2016, 9, 15);
            ConnectedAccountIDs = new List<string>();
            SubscriptionStatus = new SubscriptionType();
            AppsStatus = new ConnectedAppsType();
            FirstName = String.Empty;
            LastName = String.Empty;
            NickName = String.Empty;
        }

        public Int32 UserID { get; set; }
        public String FirstName { get; set; }

        public String LastName { get; set; }

        public String NickName { get; set; }

        /// <summary>
        /// Save token for push notifications
        /// </summary>
        public String NotificationToken { get; set; }


        /// <summary>
        /// For connection to rensatro server api
        /// </summary>
        public String RensatroToken { get; set; }
        public DateTime RensatroTokenExpirationTime { get; set; }

        public DateTime NotificationUpdateTime { get; set; }



        public DateTime SyncItemsTimestamp { get; set; }

        public DateTime ItemTemplatesTimestamp { get; set; }


        /// <summary>
        /// All rensatro connected active and inactive accounts cached here
        /// </summary>
        /// <value>cached IDs of accounts list</value>
        public List<String> ConnectedAccountIDs { get; set; }


        /// <summary>
        /// Subscription type - As [Subscription 0,1,2] and other dates cached here.
        /// </summary>
        private SubscriptionType _SubscriptionStatus;
        /// <summary>
        /// The setter calls InitExpiration on the new value before raising the event, so listeners
        /// see its expiration data already set up; a null value skips that call and still raises
        /// the event.
        /// </summary>
        public SubscriptionType SubscriptionStatus
        {
            get => _SubscriptionStatus;
            set
            {
                _SubscriptionStatus = value;
                value?.InitExpiration();
                RaisePropertyChanged("SubscriptionStatus");
            }
        }


        /// <summary>
        /// Apps used for automations
        /// </summary>
        private ConnectedAppsType _AppsStatus;
        public ConnectedAppsType AppsStatus
        {
            get => _AppsStatus;
            set
            {
                _AppsStatus = value;
                RaisePropertyChanged("AppsStatus");
            }
        }

        #endregion

        /// <summary>
        /// The default selector writes only the notification update time; pass another selector to
        /// persist other parts.
        /// </summary>
        public static void Save(UserInformationSelectorCodeType selector = UserInformationSelectorCodeType.NotificationUpdateTime)
        {
            ManageData.Core.SetUserInformation(selector);
        }

        /// <summary>
        /// Keeps the handler list out of serialized data, which matters because the class is marked
        /// Serializable.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
