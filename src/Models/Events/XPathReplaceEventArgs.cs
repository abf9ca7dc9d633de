/*
 * Event data carrying a list of XPath replace operations.
 */
using rensatro.Models.Helper;
using rensatro.Models.Template;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Events
{
    public class XPathReplaceEventArgs : EventArgs
    {
        public List<XPathReplaceType> Operations { get; set; }
    }
}
