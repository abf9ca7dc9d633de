namespace rensatro.Models
{
    /// <summary>
    /// What the upload does with a local item. Add is 0.
    /// </summary>
    public enum ItemActionCodeType
    {
        Add,
        Revise,
        PartialRevise,
        Relist,
        MasterDraft,
        Error
    }
}
