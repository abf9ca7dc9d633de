/*
 * Counts feedback within a period of days; unlike the response types, setting a value does not set
 * its Specified flag.
 */
using System;

namespace rensatro.Models.Ebay
{
    [System.SerializableAttribute()]
    public class FeedbackPeriodType
    {
        public int PeriodInDays { get; set; }
        public bool PeriodInDaysSpecified { get; set; }
        public int Count { get; set; }
        public bool CountSpecified { get; set; }
    }
}
