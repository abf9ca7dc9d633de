namespace rensatro.Models.Helper
{
    /// <summary>
    /// One search term of the description's search and replace.
    /// </summary>
    public class SearchReplaceType
    {
        public string SearchValue { get; set; }
    }

}
