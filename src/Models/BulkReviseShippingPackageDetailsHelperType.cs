namespace rensatro.Models
{
    /// <summary>
    /// The package details that bulk revise sets.
    /// </summary>
    public class BulkReviseShippingPackageDetailsHelperType
    {
    }
}
