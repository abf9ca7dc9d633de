namespace rensatro.Models
{
    /// <summary>
    /// A listing as shown in a search list: its ID and title.
    /// </summary>
    public class ItemSearchResultType
    {
        public string ItemID { get; set; }
        public string Title { get; set; }
    }
}
