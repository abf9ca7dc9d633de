namespace rensatro.Models
{
    /// <summary>
    /// Where an item in the editor comes from: the local store or the synchronised items. None is 0.
    /// </summary>
    public enum ItemSourceCodeType
    {
        None,
        Local,
        Sync
    }
}
