/*
 * Event data carrying a single string value.
 */
using rensatro.Models.Helper;
using System;

namespace rensatro.Models.Events
{
    public class ValueOptionsEventArgs : EventArgs
    {
        public string Value { get; set; }
    }
}
