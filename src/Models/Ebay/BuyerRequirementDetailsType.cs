/*
 * Serializable holder for a single buyer requirement flag, ShipToRegistrationCountry.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class BuyerRequirementDetailsType
    {
        public bool ShipToRegistrationCountry { get; set; }
    }
}
