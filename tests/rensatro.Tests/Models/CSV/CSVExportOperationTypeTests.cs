/*
 * Checks CSVExportOperationType's Validate, which reports the first missing setting as an error
 * key, and CanExecute, which decides from the interval, last run, start time and enabled flag
 * whether an export is due.
 */
using rensatro.Models;
using rensatro.Models.CSV;
using Xunit;

namespace rensatro.Tests.Models.CSV
{
    public class CSVExportOperationTypeTests
    {
        [Fact]
        public void ItemExportNeedsAProfileAndItems()
        {
            // An item export checks the profile before the item expression, so the error key
            // changes as each is filled in.
            var operation = new CSVExportOperationType { ProfileSpecific = CSVSpecificTypeCodeType.Item };

            Assert.False(operation.Validate(out string error));
            Assert.Equal("nocsvprofileselected", error);

            operation.ProfileID = "P-1";
            Assert.False(operation.Validate(out error));
            Assert.Equal("noitemsselected", error);

            operation.Expression = "Quantity > 0";
            Assert.True(operation.Validate(out error));
            Assert.Null(error);
        }

        [Fact]
        public void DueAfterTheIntervalHasPassed()
        {
            var everyFiveMinutes = new CSVExportOperationType { TimeInterval = TimeIntervalCodeType.EveryMinute, TimeValue = 5 };
            var hourly = new CSVExportOperationType { TimeInterval = TimeIntervalCodeType.Hourly, TimeValue = 2 };

            Assert.True(everyFiveMinutes.CanExecute());

            // Two minutes since the last run is under the five-minute interval; a day and two
            // minutes is past it.
            everyFiveMinutes.LastExecutionTime = DateTime.UtcNow.AddMinutes(-2);
            Assert.False(everyFiveMinutes.CanExecute());

            everyFiveMinutes.LastExecutionTime = DateTime.UtcNow.AddDays(-1).AddMinutes(-2);
            Assert.True(everyFiveMinutes.CanExecute());

            hourly.LastExecutionTime = DateTime.UtcNow.AddHours(-1);
            Assert.False(hourly.CanExecute());
        }

        [Fact]
        public void DailyJobRunsOnlyAtItsStartTime()
        {
            var now = DateTime.UtcNow;
            // Near a minute's end, waits into the next minute so StartTime below and the clock
            // CanExecute reads fall in the same minute.
            if (now.Second > 57)
            {
                Thread.Sleep(3000);
                now = DateTime.UtcNow;
            }
            var daily = new CSVExportOperationType { LastExecutionTime = now.AddDays(-2), StartTime = now };

            Assert.True(daily.CanExecute());

            // A start time two hours ahead is not yet reached, even with the last run two days
            // ago.
            daily.StartTime = now.AddHours(2);
            Assert.False(daily.CanExecute());
        }

        [Fact]
        public void DisabledJobIsNeverDue()
        {
            var operation = new CSVExportOperationType { IsEnabled = false };

            Assert.False(operation.CanExecute());
        }
    }
}
