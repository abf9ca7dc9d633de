/*
 * Serializable returns-within option string paired with its description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ReturnsWithinDetailsType
    {
        public string ReturnsWithinOption { get; set; }

        public string Description { get; set; }
    }
}
