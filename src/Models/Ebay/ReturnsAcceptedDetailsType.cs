/*
 * Serializable returns-accepted option string paired with its description.
 */
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class ReturnsAcceptedDetailsType
    {
        public string ReturnsAcceptedOption { get; set; }

        public string Description { get; set; }
    }
}
