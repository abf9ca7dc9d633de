/*
 * Describes a saved grid filter as a named set of per-column filters, each column found by its
 * name and holding a list of Syncfusion filter predicates. Every new filter gets a fresh GUID
 * string as its ID. The predefined flag and predefined ID are only stored here and not acted on.
 */
using Syncfusion.Data;
using System;
using System.Collections.Generic;

namespace rensatro.Models
{
    public class GridFilterType
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public List<GridColumnFilterType> Columns { get; set; }
        public bool IsPredefined { get; set; }
        public string PredefinedID { get; set; }

        public GridFilterType()
        {
            this.ID = Guid.NewGuid().ToString();
            this.Columns = new List<GridColumnFilterType>();
        }
    }

    public class GridColumnFilterType
    {
        public string Name { get; set; }
        public List<FilterPredicate> Filters { get; set; }

        public GridColumnFilterType()
        {
        }

        /// <summary>
        /// Keeps the caller's list itself as Filters, not a copy.
        /// </summary>
        public GridColumnFilterType(string name, List<FilterPredicate> filters)
        {
            this.Name = name;
            this.Filters = filters;
        }
    }
}
