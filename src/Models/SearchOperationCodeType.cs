namespace rensatro.Models
{
    /// <summary>
    /// The operator that joins a search term to the one before it.
    /// </summary>
    public enum SearchOperationCodeType
    {
        AND,
        ANDNOT,
        OR,
        ORNOT
    }
}
