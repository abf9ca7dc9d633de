/*
 * Holds store preferences with vacation settings, where assigning ReturnDate also marks the date
 * as specified.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class StorePreferencesType
    {
        public StoreVacationPreferencesType VacationPreferences { get; set; }
    }

    [Serializable]
    public class StoreVacationPreferencesType
    {

        public bool OnVacation { get; set; }

        private DateTime _ReturnDate { get; set; }
        /// <summary>
        /// The setter sets ReturnDateSpecified to true on every assignment, even for
        /// default(DateTime), so the flag tells an assigned date from the unassigned
        /// DateTime.MinValue. Setting the flag back to false afterwards keeps the stored date.
        /// </summary>
        public DateTime ReturnDate
        {
            get { return _ReturnDate; }
            set
            {
                _ReturnDate = value;
                this.ReturnDateSpecified = true;
            }
        }
        public bool ReturnDateSpecified { get; set; }

        public bool DisplayMessageStoreCustomText { get; set; }

        public string MessageStoreCustomText { get; set; }
    }
}
