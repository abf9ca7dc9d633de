/*
 * Serializable wrapper holding one eco participation fee as an amount.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ExtendedProducerResponsibilityType
    {
        public AmountType EcoParticipationFee { get; set; }
    }
}
