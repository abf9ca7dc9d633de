/*
 * Pairs a site code with its numeric site ID and an address string.
 */
using rensatro.Models.Ebay.Trading;
using rensatro.Services;

namespace rensatro.Models.Ebay
{
    public class SiteDetails
    {
        public SiteCodeType SiteName { get; set; }
        public int SiteID { get; set; }
        public string Address { get; set; }
    }
}
