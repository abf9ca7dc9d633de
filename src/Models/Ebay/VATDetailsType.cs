/*
 * Serializable VAT settings; setting VATPercent also sets VATPercentSpecified to true, even for 0,
 * so an explicit zero differs from a percentage never set.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    
    public class VATDetailsType
    {
        public bool BusinessSeller { get; set; }

        private float _VATPercent { get; set; }

        public float VATPercent {
            get => _VATPercent;
            set {
                _VATPercent = value;
                VATPercentSpecified = true;
            }
        }

        public bool VATPercentSpecified { get; set; }

        public bool? RestrictedToBusiness { get; set; }
    }
}
