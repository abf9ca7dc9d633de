/*
 * Holds the outcome of adding one listing: item ID, correlation ID, message, start and end times,
 * errors and fees.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class AddItemResponseContainerType
    {
        public string ItemID { get; set; }
        public string CorrelationID { get; set; }
        public string Message { get; set; }

        private DateTime _EndTime { get; set; }
        /// <summary>
        /// Assigning EndTime also sets EndTimeSpecified, so an unset default DateTime can be told
        /// from a real one; StartTime works the same way.
        /// </summary>
        public DateTime EndTime { get { return _EndTime; } set { _EndTime = value; EndTimeSpecified = true; } }
        public bool EndTimeSpecified { get; set; }

        private DateTime _StartTime { get; set; }
        public DateTime StartTime { get { return _StartTime; } set { _StartTime = value; StartTimeSpecified = true; } }
        public bool StartTimeSpecified { get; set; }

        public List<ErrorType> Errors { get; set; }
        public List<FeeType> Fees { get; set; }
    }
}
