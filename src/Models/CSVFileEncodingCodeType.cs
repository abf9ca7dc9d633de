namespace rensatro.Models
{
    /// <summary>
    /// The text encoding of a CSV file. UTF8 is 0, so an unset encoding reads as UTF-8 with a BOM.
    /// </summary>
    public enum CSVFileEncodingCodeType
    {
        UTF8,
        UTF8WithoutBOM,
        ANSI,
        Unicode
    }
}
