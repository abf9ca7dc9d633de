// Stand-in for Syncfusion.UI.Xaml.Grid and Syncfusion.UI.Xaml.Grid.Helpers (Syncfusion.SfGrid.WPF):
// index resolving, selection and tree helpers.
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Grid
{
    /// <summary>Converts between grid row/column indexes and record/column indexes.</summary>
    public static class GridIndexResolver
    {
        /// <summary>The record index of a row index, or -1 for header, filter and empty rows.</summary>
        public static int ResolveToRecordIndex(SfDataGrid dataGrid, int rowIndex)
        {
            int recordIndex = rowIndex - dataGrid.HeaderRowCount;
            return recordIndex >= 0 && dataGrid.View != null && recordIndex < dataGrid.View.Records.Count ? recordIndex : -1;
        }

        /// <summary>The index into Columns of a grid column index; the stand-in shows every column and no indent columns, so they are the same.</summary>
        public static int ResolveToGridVisibleColumnIndex(SfDataGrid dataGrid, int columnIndex)
        {
            return columnIndex;
        }

        public static bool IsFilterRowIndex(SfDataGrid dataGrid, int rowIndex)
        {
            return dataGrid.FilterRowPosition != FilterRowPosition.None && rowIndex == 1;
        }
    }
}

namespace Syncfusion.UI.Xaml.Grid.Helpers
{
    public static class GridHelper
    {
        private static readonly Dictionary<(Type, string), PropertyInfo> properties = new Dictionary<(Type, string), PropertyInfo>();

        public static VisualContainer GetVisualContainer(SfDataGrid dataGrid)
        {
            return dataGrid.Container;
        }

        public static RowGenerator GetRowGenerator(SfDataGrid dataGrid)
        {
            return new RowGenerator(dataGrid);
        }

        /// <summary>Rebuilds the shown columns from dataGrid.Columns.</summary>
        public static void RefreshColumns(this SfDataGrid dataGrid)
        {
            dataGrid.RefreshColumns();
        }

        internal static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && element is not T)
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }

        internal static IEnumerable<T> FindDescendants<T>(DependencyObject element) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T found)
                {
                    yield return found;
                }
                foreach (T descendant in FindDescendants<T>(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>Reads a (dotted) property path of a record; null where a step is missing.</summary>
        internal static object GetValue(object record, string path)
        {
            foreach (string name in (path ?? string.Empty).Split('.', StringSplitOptions.RemoveEmptyEntries))
            {
                PropertyInfo property = record == null ? null : Property(record.GetType(), name);
                record = property?.GetValue(record);
            }
            return record;
        }

        internal static Type GetPropertyType(Type type, string path)
        {
            foreach (string name in (path ?? string.Empty).Split('.', StringSplitOptions.RemoveEmptyEntries))
            {
                type = type == null ? null : Property(type, name)?.PropertyType;
            }
            return type;
        }

        private static PropertyInfo Property(Type type, string name)
        {
            if (!properties.TryGetValue((type, name), out PropertyInfo property))
            {
                property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                properties[(type, name)] = property;
            }
            return property;
        }
    }

    public static class SelectionHelper
    {
        public static bool CheckShiftKeyPressed()
        {
            return (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
        }

        public static bool CheckControlKeyPressed()
        {
            return (Keyboard.Modifiers & ModifierKeys.Control) != 0;
        }

        /// <summary>The row index of the last record, -1 when there is none.</summary>
        public static int GetLastDataRowIndex(SfDataGrid dataGrid)
        {
            int count = dataGrid.View?.Records.Count ?? 0;
            return count == 0 ? -1 : dataGrid.HeaderRowCount + count - 1;
        }

        /// <summary>The record at a row index, null for rows that hold none.</summary>
        public static object GetRecordAtRowIndex(SfDataGrid dataGrid, int rowIndex)
        {
            return dataGrid.RecordAt(rowIndex - dataGrid.HeaderRowCount);
        }

        /// <summary>Shows the row as selected.</summary>
        public static void ShowRowSelection(SfDataGrid dataGrid, int rowIndex)
        {
            dataGrid.ShowRowSelection(GetRecordAtRowIndex(dataGrid, rowIndex));
        }
    }
}
