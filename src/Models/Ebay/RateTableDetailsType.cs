using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Rate tables of a listing, each given either by ID or by name ("Default").
    /// </summary>
    [Serializable]
    public class RateTableDetailsType
    {
        public string DomesticRateTable { get; set; }
        public string DomesticRateTableId { get; set; }
        public string InternationalRateTable { get; set; }
        public string InternationalRateTableId { get; set; }
    }
}
