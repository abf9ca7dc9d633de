/*
 * Holds the reply to ending a listing: correlation ID, end time and any errors; setting EndTime
 * also sets EndTimeSpecified.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class EndItemResponseContainerType
    {
        public string CorrelationID { get; set; }

        private DateTime _EndTime { get; set; }
        public DateTime EndTime { get { return _EndTime; } set { _EndTime = value; EndTimeSpecified = true; } }
        public bool EndTimeSpecified { get; set; }

        public List<ErrorType> Errors { get; set; }
    }
}
