namespace rensatro.Models
{
    /// <summary>
    /// Whether a CSV log belongs to an import or an export.
    /// </summary>
    public enum CSVEngineOperatorCodeType
    {
        Import,
        Export
    }
}
