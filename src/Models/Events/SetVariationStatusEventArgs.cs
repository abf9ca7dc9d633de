/*
 * Event data carrying whether variations are enabled.
 */
using rensatro.Models.Ebay;
using System;

namespace rensatro.Models.Events
{
    public class SetVariationStatusEventArgs : EventArgs
    {
        public bool VariationEnabled { get; set; }
    }
}
