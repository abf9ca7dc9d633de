// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the entries a grid view shows.
namespace Syncfusion.Data
{
    public class NodeEntry
    {
        /// <summary>True for an entry that holds a data record.</summary>
        public virtual bool IsRecords => false;
    }

    public class RecordEntry : NodeEntry
    {
        public RecordEntry(object data)
        {
            Data = data;
        }

        public object Data { get; }

        public override bool IsRecords => true;
    }

    /// <summary>A group of records; its DisplayElements list group headers and records in view order.</summary>
    public class Group : NodeEntry
    {
        public Group(object key, List<NodeEntry> displayElements)
        {
            Key = key;
            DisplayElements = displayElements;
        }

        public object Key { get; }
        public List<NodeEntry> DisplayElements { get; }
    }

    /// <summary>A summary row: one SummaryValue per summary column.</summary>
    public class SummaryRecordEntry : NodeEntry
    {
        public List<SummaryValue> SummaryValues { get; set; } = new List<SummaryValue>();
    }

    public class SummaryValue
    {
        public string Name { get; set; }
        /// <summary>Aggregate results by aggregate name, e.g. "Sum".</summary>
        public Dictionary<string, object> AggregateValues { get; set; } = new Dictionary<string, object>();
    }
}
