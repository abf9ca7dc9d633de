/*
 * Event data naming a policy by its ID, along with its policy type and the action to take on it.
 */
using rensatro.Models.Ebay.Account;
using System;

namespace rensatro.Models.Events
{
    public class PolicyActionEventArgs : EventArgs
    {
        public string PolicyId { get; set; }
        public PolicyTypeCodeType Type { get; set; }
        public ActionCodeType Action { get; set; }
    }
}
