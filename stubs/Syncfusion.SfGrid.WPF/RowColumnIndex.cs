// Stand-in for Syncfusion.UI.Xaml.ScrollAxis (Syncfusion.SfGrid.WPF): a cell position in the grid.
namespace Syncfusion.UI.Xaml.ScrollAxis
{
    /// <summary>Row 0 is the header row; the filter row (when shown) is row 1; records follow.</summary>
    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public static RowColumnIndex Empty => new RowColumnIndex(-1, -1);

        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public bool IsEmpty => RowIndex < 0 || ColumnIndex < 0;
    }
}
