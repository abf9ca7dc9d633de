namespace rensatro.Services
{
    /// <summary>
    /// ShowItem opens the read-only view, ReviseItem the editor.
    /// </summary>
    public enum GridDoubleClickActionCodeType
    {
        ShowItem,
        ReviseItem
    }
}
