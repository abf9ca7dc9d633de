/*
 * Wraps the URL of one catalog product image as a string.
 */
using System.Windows;

namespace rensatro.Models.Ebay
{
    public class CatalogImageType
    {
        public string ImageUrl { get; set; }
    }
}
