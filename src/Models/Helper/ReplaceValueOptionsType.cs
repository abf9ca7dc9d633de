namespace rensatro.Models.Helper
{
    /// <summary>
    /// A replace option of bulk revise; the review list shows its display text.
    /// </summary>
    public class ReplaceValueOptionsType
    {
        public string ReplaceValueDisplayText { get; set; }
    }

}
