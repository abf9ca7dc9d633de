namespace rensatro.Models
{
    /// <summary>
    /// Comma reads and writes numbers in de-DE, Point in the invariant culture.
    /// </summary>
    public enum CSVDecimalCharCodeType
    {
        Comma,
        Point
    }
}
