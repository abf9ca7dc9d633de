/*
 * Holds one scheduled CSV export job: which profile and items to export, where to write the file
 * and how often to run. A caller checks Validate before accepting the settings, polls CanExecute
 * to decide whether the job is due, and calls UpdateExecTime after a run so the next CanExecute
 * measures from that moment. Execution times are kept in UTC. GetRelativeTimeInterval turns the
 * schedule into localized display text.
 */
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models.CSV
{
    [Serializable]
    public class CSVExportOperationType
    {
        public string ID { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        public string ProfileID { get; set; }

        public string ProfileName { get; set; }
    
        public CSVSpecificTypeCodeType ProfileSpecific { get; set; }

        public string FilePath { get; set; }

        public List<string> ItemIDs { get; set; }

        public bool AllItems { get; set; }

        public string Expression { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime LastExecutionTime { get; set; }

        public TimeIntervalCodeType TimeInterval { get; set; }

        public int TimeValue { get; set; }

        /// <summary>
        /// A new job gets a fresh GUID, runs daily with an interval value of 1, is enabled and
        /// writes to rensatro.csv in the user's Documents folder. LastExecutionTime keeps its
        /// default DateTime.MinValue, so the first CanExecute sees a huge elapsed time and only a
        /// StartTime can hold the job back.
        /// </summary>
        public CSVExportOperationType()
        {
            ID = Guid.NewGuid().ToString();
            TimeInterval = TimeIntervalCodeType.Daily;
            TimeValue = 1;
            FilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\rensatro.csv";
            IsEnabled = true;
        }

        /// <summary>
        /// The error is a resource key, not display text. Item-specific profiles need AllItems, at
        /// least one item ID or a non-blank Expression; any other profile kind only needs a
        /// ProfileID.
        /// </summary>
        public bool Validate(out string error)
        {
            error = null;
            if (ProfileID == null)
            {
                error = "nocsvprofileselected";
                return false;
            }

            if (ProfileSpecific == CSVSpecificTypeCodeType.Item && !AllItems)
            {
                if ((ItemIDs == null || ItemIDs.Any() == false) && string.IsNullOrWhiteSpace(Expression))
                {
                    error = "noitemsselected";
                    return false;
                }
            }

            return true;
        }

        public bool CanExecute()
        {
            if (IsEnabled == false)
            {
                return false;
            }

            DateTime now = DateTime.UtcNow;
            // UpdateExecTime stores UtcNow, so both sides of this subtraction are UTC.
            TimeSpan difference = now - LastExecutionTime;
            switch (TimeInterval)
            {
                case TimeIntervalCodeType.EveryMinute:
                    if (difference.TotalMinutes < TimeValue)
                    {
                        return false;
                    }
                    break;
                case TimeIntervalCodeType.Hourly:
                    if (difference.TotalHours < TimeValue)
                    {
                        return false;
                    }

                    // With a StartTime set, an hourly job fires only during the matching minute of
                    // the hour. For example, with a StartTime of 10:15 UTC, a TimeValue of 2 and a
                    // last run at 08:15, the check passes at 10:15.
                    if (StartTime.HasValue)
                    {
                        if (StartTime.Value.ToUniversalTime().Minute != now.Minute)
                        {
                            return false;
                        }
                    }
                    break;
                case TimeIntervalCodeType.Daily:
                    // Days counts whole days only, so an elapsed time of 23h59m gives 0 and blocks
                    // a daily job whose TimeValue is 1.
                    if (difference.Days < TimeValue)
                    {
                        return false;
                    }

                    if (StartTime.HasValue)
                    {
                        // Both the hour and the minute of the StartTime must match the current UTC
                        // time.
                        if (StartTime.Value.ToUniversalTime().Minute != now.Minute || StartTime.Value.ToUniversalTime().Hour != now.Hour)
                        {
                            return false;
                        }
                    }
                    break;
                // Any other interval value never runs.
                default:
                    return false;
            }
            
            return true;
        }

        public void UpdateExecTime()
        {
            LastExecutionTime = DateTime.UtcNow;
        }

        public string GetRelativeTimeInterval()
        {
            // Appends the StartTime, shown as a local short time, in brackets after the interval
            // text.
            string checkStartTime(string time)
            {
                return StartTime.HasValue == false ? time : $"{time} ({StartTime.Value.ToLocalTime().ToShortTimeString()})";
            }

            // Any exception raised while building the text, including one from the resource
            // lookup, yields empty text.
            try
            {
                switch (TimeInterval)
                {
                    case TimeIntervalCodeType.EveryMinute:
                        if (TimeValue == 1)
                        {
                            return checkStartTime(ManageData.FindResource("everyminute"));
                        }
                        // For example, a TimeValue of 5 replaces %MINUTES% with "5".
                        return checkStartTime(ManageData.FindResource("everyxminutes").Replace("%MINUTES%", TimeValue.ToString()));
                    case TimeIntervalCodeType.Hourly:
                        if (TimeValue == 1)
                        {
                            return checkStartTime(ManageData.FindResource("everyhour"));
                        }
                        return checkStartTime(ManageData.FindResource("everyxhours").Replace("%HOURS%", TimeValue.ToString()));
                    case TimeIntervalCodeType.Daily:
                        if (TimeValue == 1)
                        {
                            return checkStartTime(ManageData.FindResource("everyday"));
                        }
                        return checkStartTime(ManageData.FindResource("everyxdays").Replace("%DAYS%", TimeValue.ToString()));
                    default:
                        return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
