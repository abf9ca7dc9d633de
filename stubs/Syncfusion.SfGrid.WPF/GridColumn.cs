// Stand-in for Syncfusion.UI.Xaml.Grid (Syncfusion.SfGrid.WPF): grid columns.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridColumnBase : DependencyObject
    {
        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(GridColumnBase),
                new PropertyMetadata(false, (d, e) => ((GridColumnBase)d).OnAllowEditingChanged()));

        /// <summary>Whether the column's cells may be edited.</summary>
        public bool AllowEditing
        {
            get => (bool)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        internal virtual void OnAllowEditingChanged()
        {
        }
    }

    public class GridColumn : GridColumnBase
    {
        public GridColumn()
        {
            // A change to the predicates filters the owning grid's view again.
            FilterPredicates.CollectionChanged += (s, e) => Owner?.View?.RefreshFilter();
        }

        /// <summary>The property path of the record that the column shows.</summary>
        public string MappingName { get; set; }

        public ObservableCollection<FilterPredicate> FilterPredicates { get; } = new ObservableCollection<FilterPredicate>();

        private bool isHidden;

        /// <summary>Whether the column is hidden; the shown column follows.</summary>
        public bool IsHidden
        {
            get => isHidden;
            set
            {
                isHidden = value;
                if (Shown != null)
                {
                    Shown.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        private double width = double.NaN;

        /// <summary>The column's width in pixels, as the user dragged it; NaN leaves the grid's default.</summary>
        public double Width
        {
            get => Shown != null && Shown.Width.IsAbsolute ? Shown.Width.Value : width;
            set
            {
                width = value;
                if (Shown != null && !double.IsNaN(value))
                {
                    Shown.Width = value;
                }
            }
        }

        /// <summary>The grid the column belongs to.</summary>
        internal SfDataGrid Owner { get; set; }

        /// <summary>The column of the grid's inner DataGrid that shows this column.</summary>
        internal DataGridColumn Shown { get; set; }

        internal override void OnAllowEditingChanged()
        {
            if (Shown != null)
            {
                Shown.IsReadOnly = !AllowEditing;
            }
        }
    }

    public class GridTextColumn : GridColumn
    {
    }

    /// <summary>The grid's columns; the string indexer finds one by MappingName (null if none).</summary>
    public class Columns : ObservableCollection<GridColumn>
    {
        public GridColumn this[string mappingName] => this.FirstOrDefault(c => c.MappingName == mappingName);
    }

    /// <summary>A column as placed in the grid: the column and its index.</summary>
    public class DataColumnBase
    {
        internal DataColumnBase(GridColumn column)
        {
            GridColumn = column;
        }

        internal GridColumn GridColumn { get; }
        internal int ColumnIndex => GridColumn.Owner?.Columns.IndexOf(GridColumn) ?? -1;

        /// <summary>The filter text last applied from this column's filter row editor.</summary>
        internal string AppliedFilterText { get; set; }
    }
}
