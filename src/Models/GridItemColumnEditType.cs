namespace rensatro.Models
{
    /// <summary>
    /// The item grid column being edited in place.
    /// </summary>
    public enum GridItemColumnEditType
    {
        Quantity,
        Price,
        PrivateNotes,
        Title,
        SKU,
        ProductIdentificationValue
    }
}
