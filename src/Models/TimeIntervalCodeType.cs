/*
 * Interval choices; EveryMinute is 0, so an unset value means every minute.
 */
namespace rensatro.Models
{
    public enum TimeIntervalCodeType
    {
        EveryMinute,
        Hourly,
        Daily
    }
}
