// Stand-in for Syncfusion.UI.Xaml.Grid (Syncfusion.SfGrid.WPF): the grid's enums, event
// arguments and option bags.
using System.Windows.Controls;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.ScrollAxis;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: System.Windows.Markup.XmlnsPrefix("http://schemas.syncfusion.com/wpf", "syncfusion")]

namespace Syncfusion.UI.Xaml.Grid
{
    #region Enums
    public enum GridSelectionMode
    {
        None,
        Single,
        Extended
    }

    /// <summary>How the grid sizes columns; None leaves each column its own width.</summary>
    public enum GridLengthUnitType
    {
        None
    }

    public enum EditorSelectionBehavior
    {
        Default,
        SelectAll
    }

    public enum FilterRowPosition
    {
        None,
        FixedTop
    }

    public enum ContextMenuType
    {
        Header,
        RecordCell
    }

    /// <summary>
    /// The stand-in raises DragStarting, Dropping and Dropped; its inner DataGrid reports no
    /// pointer moves during a column drag, so Dragging is not raised.
    /// </summary>
    public enum QueryColumnDraggingReason
    {
        DragStarting,
        Dragging,
        Dropping,
        Dropped
    }
    #endregion

    #region Event arguments
    public class GridSelectionChangingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class QueryColumnDraggingEventArgs : EventArgs
    {
        public QueryColumnDraggingEventArgs(QueryColumnDraggingReason reason, int from, int to)
        {
            Reason = reason;
            From = from;
            To = to;
        }

        public QueryColumnDraggingReason Reason { get; }
        /// <summary>Column index the drag started at.</summary>
        public int From { get; }
        /// <summary>Column index the column goes to.</summary>
        public int To { get; }
        public bool Cancel { get; set; }
    }

    public class QueryRowHeightEventArgs : EventArgs
    {
        public QueryRowHeightEventArgs(int rowIndex, double height)
        {
            RowIndex = rowIndex;
            Height = height;
        }

        public int RowIndex { get; }
        public double Height { get; set; }
        /// <summary>Set to make the grid use Height for this row.</summary>
        public bool Handled { get; set; }
    }

    public class GridFilterEventArgs : EventArgs
    {
        public GridFilterEventArgs(GridColumn column, List<FilterPredicate> filterPredicates)
        {
            Column = column;
            FilterPredicates = filterPredicates;
        }

        public GridColumn Column { get; }
        /// <summary>The predicates about to be applied; handlers may change this list.</summary>
        public List<FilterPredicate> FilterPredicates { get; }
    }

    public class CurrentCellBeginEditEventArgs : EventArgs
    {
        public CurrentCellBeginEditEventArgs(RowColumnIndex rowColumnIndex, GridColumn column)
        {
            RowColumnIndex = rowColumnIndex;
            Column = column;
        }

        public RowColumnIndex RowColumnIndex { get; }
        public GridColumn Column { get; }
        public bool Cancel { get; set; }
    }

    public class CurrentCellEndEditEventArgs : EventArgs
    {
    }

    public class GridContextMenuEventArgs : EventArgs
    {
        public GridContextMenuEventArgs(ContextMenu contextMenu, ContextMenuType contextMenuType)
        {
            ContextMenu = contextMenu;
            ContextMenuType = contextMenuType;
        }

        /// <summary>The menu the grid opens unless Handled is set.</summary>
        public ContextMenu ContextMenu { get; set; }
        public ContextMenuType ContextMenuType { get; }
        public bool Handled { get; set; }
    }

    public delegate void CurrentCellBeginEditEventHandler(object sender, CurrentCellBeginEditEventArgs e);
    public delegate void CurrentCellEndEditEventHandler(object sender, CurrentCellEndEditEventArgs e);
    public delegate void GridContextMenuOpeningEventHandler(object sender, GridContextMenuEventArgs e);
    #endregion

    #region Options
    /// <summary>Which parts of a saved layout are read back.</summary>
    public class DeserializationOptions
    {
        public bool DeserializeCaptionSummary { get; set; } = true;
        public bool DeserializeDetailsViewDefinition { get; set; } = true;
        public bool DeserializeFiltering { get; set; } = true;
        public bool DeserializeGroupSummaries { get; set; } = true;
        public bool DeserializeGrouping { get; set; } = true;
        public bool DeserializeStackedHeaders { get; set; } = true;
        public bool DeserializeTableSummaries { get; set; } = true;
        public bool DeserializeUnBoundRows { get; set; } = true;
        public bool DeserializeSorting { get; set; } = true;
        public bool DeserializeColumns { get; set; } = true;
    }

    /// <summary>Which parts of the layout are saved.</summary>
    public class SerializationOptions
    {
        public bool SerializeFiltering { get; set; } = true;
        public bool SerializeCaptionSummary { get; set; } = true;
        public bool SerializeDetailsViewDefinition { get; set; } = true;
        public bool SerializeGrouping { get; set; } = true;
        public bool SerializeGroupSummaries { get; set; } = true;
        public bool SerializeStackedHeaders { get; set; } = true;
        public bool SerializeTableSummaries { get; set; } = true;
        public bool SerializeUnBoundRows { get; set; } = true;
        public bool SerializeSorting { get; set; } = true;
        public bool SerializeColumns { get; set; } = true;
    }

    /// <summary>Scrolling of the grid while the pointer drags past its edge.</summary>
    public class AutoScroller
    {
        public bool IsEnabled { get; set; } = true;
    }
    #endregion
}
