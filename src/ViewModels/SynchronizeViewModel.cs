namespace rensatro.ViewModels
{
    /// <summary>
    /// The state behind the synchronise window that App.SyncWindow holds.
    /// </summary>
    public class SynchronizeViewModel
    {
    }
}
