/*
 * Marketplace sites numbered by position, from US at 0 to Russia at 25; inserting or reordering
 * members changes the number of every later site, which matters to any code that stores or
 * compares the numbers.
 */
namespace rensatro.Models.Ebay.Trading
{
    public enum SiteCodeType
    {
        US,
        Canada,
        UK,
        Australia,
        Austria,
        Belgium_French,
        France,
        Germany,
        Italy,
        Belgium_Dutch,
        Netherlands,
        Spain,
        Switzerland,
        Taiwan,
        eBayMotors,
        HongKong,
        Singapore,
        India,
        China,
        Ireland,
        Malaysia,
        Philippines,
        Poland,
        Sweden,
        CanadaFrench,
        Russia

    }

}
