/*
 * Base for the vehicle entry types, holding the shared KType and KBA values and requiring each
 * subclass to convert itself into name/value lists.
 */
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public abstract class VehiclePartType
    {
        public string KType { get; set; }
        public string KBA { get; set; }

        protected VehiclePartType() { }

        public abstract List<NameValueListType> ConvertToNameValueList();
    }
}
