using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// The amount is a double and its currency is a separate string.
    /// </summary>
    [Serializable]
    public class ResolutionCaseType
    {
        /// <summary>
        /// The buyer case ID 
        /// </summary>

        public string CaseID { get; set; }

        /// <summary>
        /// The reason the buyer opened the case.
        /// </summary>

        public ResolutionTypeCodeType Type { get; set; }

        /// <summary>
        /// An indication as to whether or not the case has been closed. The case status/state may need to be checked to determine how/why it was closed.
        /// </summary>

        public bool IsClosed { get; set; }

        /// <summary>
        /// An indication as to whether or not some action is required for the case (for example a response to a question or to find a resolution for the buyer)
        /// </summary>

        public bool RequiresReaction { get; set; }

        /// <summary>
        /// How much money the buyer was requesting (not including shipping costs). This is the amount requested at the moment the case was opened.
        /// </summary>

        public double Amount { get; set; }

        /// <summary>
        /// The currency that the Amount is a value of
        /// </summary>

        public string Currency { get; set; }

        /// <summary>
        /// When the case was opened by the buyer. This is also known as the Creation Date. 
        /// </summary>

        public DateTime OpenedDate { get; set; }

        /// <summary>
        /// The order this case is related to.
        /// </summary>

        public string OrderID { get; set; }

        /// <summary>
        /// The reason listed at the time the buyer created the case.
        /// </summary>

        public string Problem { get; set; }

        /// <summary>
        /// This is the actual status of the case and shows the different events it has been through. This field will show you the last case event.
        /// </summary>
        public string State { get; set; }
    }
}
