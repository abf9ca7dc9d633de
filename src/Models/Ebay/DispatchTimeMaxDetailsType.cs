/*
 * Serializable option pairing a maximum dispatch time number with its description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class DispatchTimeMaxDetailsType
    {
        public int DispatchTimeMax { get; set; }

        public string Description { get; set; }
    }
}
