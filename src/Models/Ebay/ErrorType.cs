using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// One error or warning of a call. SeverityCode is the text "Error" or "Warning".
    /// </summary>
    [Serializable]
    public class ErrorType
    {
        public string ShortMessage { get; set; }
        public string LongMessage { get; set; }
        public string SeverityCode { get; set; }
    }
}
