// Stand-in for Syncfusion.UI.Xaml.Grid.SfDataGrid (Syncfusion.SfGrid.WPF): a control that shows
// its ItemsSource through an inner WPF DataGrid (the VisualContainer), with Syncfusion's columns,
// filtering, selection controller and events on top.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid.RowFilter;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid
{
    /// <summary>
    /// Shows ItemsSource through an inner WPF DataGrid that it owns as its only visual child, and
    /// keeps Syncfusion-style Columns, SelectedItems, filter predicates and events in step with
    /// that grid. A change to Columns rebuilds the inner columns, a filter change filters the view
    /// built from ItemsSource again, and pointer and key input go through the
    /// GridSelectionController before the inner grid's own selection is mirrored or undone.
    /// </summary>
    public class SfDataGrid : Control
    {
        #region Fields
        private readonly VisualContainer container;
        private ObservableCollection<object> selectedItems;
        private Type itemType;
        private bool syncingSelection;
        private bool syncingColumns;
        private int dragFrom;
        #endregion

        #region Dependency properties
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid),
            new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).OnItemsSourceChanged()));
        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(bool), typeof(SfDataGrid),
            new PropertyMetadata(true));
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode), typeof(GridSelectionMode), typeof(SfDataGrid),
            new PropertyMetadata(GridSelectionMode.Single, (d, e) => ((SfDataGrid)d).container.SelectionMode = (GridSelectionMode)e.NewValue == GridSelectionMode.Extended ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(SfDataGrid),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((SfDataGrid)d).OnSelectedItemChanged(e.NewValue)));
        public static readonly DependencyProperty RecordContextMenuProperty = DependencyProperty.Register(nameof(RecordContextMenu), typeof(ContextMenu), typeof(SfDataGrid),
            new PropertyMetadata(null));
        public static readonly DependencyProperty FilterRowPositionProperty = DependencyProperty.Register(nameof(FilterRowPosition), typeof(FilterRowPosition), typeof(SfDataGrid),
            new PropertyMetadata(FilterRowPosition.None, (d, e) => ((SfDataGrid)d).RefreshColumns()));
        public static readonly DependencyProperty AllowFilteringProperty = DependencyProperty.Register(nameof(AllowFiltering), typeof(bool), typeof(SfDataGrid),
            new PropertyMetadata(false));
        public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register(nameof(CellStyle), typeof(Style), typeof(SfDataGrid),
            new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).RefreshColumns()));
        public static readonly DependencyProperty RowStyleProperty = DependencyProperty.Register(nameof(RowStyle), typeof(Style), typeof(SfDataGrid),
            new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).container.RowStyle = (Style)e.NewValue));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>When true, a text column is added for each public property of the items.</summary>
        public bool AutoGenerateColumns
        {
            get => (bool)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public GridSelectionMode SelectionMode
        {
            get => (GridSelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>The menu opened by a right click on a record.</summary>
        public ContextMenu RecordContextMenu
        {
            get => (ContextMenu)GetValue(RecordContextMenuProperty);
            set => SetValue(RecordContextMenuProperty, value);
        }

        /// <summary>FixedTop shows a filter editor under each column header (row index 1).</summary>
        public FilterRowPosition FilterRowPosition
        {
            get => (FilterRowPosition)GetValue(FilterRowPositionProperty);
            set => SetValue(FilterRowPositionProperty, value);
        }

        /// <summary>
        /// Stored but never read by this stub. In SfDataGrid, AllowFiltering turns on the filter
        /// popups in the column headers; here only FilterRowPosition brings up any filtering UI.
        /// </summary>
        public bool AllowFiltering
        {
            get => (bool)GetValue(AllowFilteringProperty);
            set => SetValue(AllowFilteringProperty, value);
        }

        /// <summary>Style for the GridCell of each data cell.</summary>
        public Style CellStyle
        {
            get => (Style)GetValue(CellStyleProperty);
            set => SetValue(CellStyleProperty, value);
        }

        /// <summary>Style for each row (a VirtualizingCellsControl).</summary>
        public Style RowStyle
        {
            get => (Style)GetValue(RowStyleProperty);
            set => SetValue(RowStyleProperty, value);
        }
        #endregion

        #region Properties
        public Columns Columns { get; } = new Columns();

        public ObservableCollection<object> SelectedItems
        {
            get => selectedItems;
            set
            {
                if (selectedItems != null)
                {
                    selectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
                }
                selectedItems = value;
                if (selectedItems != null)
                {
                    selectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                }
                SelectionController?.OnSelectedItemsChanged();
            }
        }

        /// <summary>Record index of SelectedItem in the view, -1 when none.</summary>
        public int SelectedIndex { get; set; } = -1;

        /// <summary>The records of ItemsSource after filtering, sorting and grouping.</summary>
        public CollectionViewAdv View { get; private set; }

        public GridSelectionController SelectionController { get; set; }

        /// <summary>
        /// ShowSortNumbers, ColumnSizer, EnableDataVirtualization, ShowBusyIndicator and
        /// AutoScroller are only stored here and never read, so setting them has no visible effect,
        /// while in SfDataGrid they change how the grid shows, sizes, loads or scrolls its data.
        /// </summary>
        public bool ShowSortNumbers { get; set; }
        public GridLengthUnitType ColumnSizer { get; set; }
        public EditorSelectionBehavior EditorSelectionBehavior { get; set; }
        public bool EnableDataVirtualization { get; set; }
        public bool ShowBusyIndicator { get; set; }
        public AutoScroller AutoScroller { get; } = new AutoScroller();

        public double RowHeight
        {
            get => container.RowHeight;
            set => container.RowHeight = value;
        }

        /// <summary>Filter row editors by kind: "TextBox" for text, "Numeric" for number columns.</summary>
        public Dictionary<string, GridFilterRowCellRenderer> FilterRowCellRenderers { get; } = new Dictionary<string, GridFilterRowCellRenderer>
        {
            { "TextBox", new GridFilterRowTextBoxRenderer() },
            { "Numeric", new GridFilterRowNumericRenderer() }
        };

        internal VisualContainer Container => container;

        /// <summary>Rows before the first record: the header row, and the filter row when shown.</summary>
        internal int HeaderRowCount => FilterRowPosition == FilterRowPosition.None ? 1 : 2;
        #endregion

        #region Events
        /// <summary>Raised before the user's pointer or keys change the selection; Cancel keeps it.</summary>
        public event EventHandler<GridSelectionChangingEventArgs> SelectionChanging;
        public event EventHandler<QueryColumnDraggingEventArgs> QueryColumnDragging;
        public event EventHandler<QueryRowHeightEventArgs> QueryRowHeight;
        public event EventHandler<GridFilterEventArgs> FilterChanging;
        public event CurrentCellBeginEditEventHandler CurrentCellBeginEdit;
        public event CurrentCellEndEditEventHandler CurrentCellEndEdit;
        public event GridContextMenuOpeningEventHandler GridContextMenuOpening;
        #endregion

        #region Constructor
        public SfDataGrid()
        {
            container = new VisualContainer(this);
            AddVisualChild(container);
            SelectedItems = new ObservableCollection<object>();
            SelectionController = new GridSelectionController(this);
            Columns.CollectionChanged += Columns_CollectionChanged;

            container.PreviewMouseDown += (s, e) => OnPointer(e, true);
            container.PreviewMouseUp += (s, e) => OnPointer(e, false);
            container.PreviewKeyDown += (s, e) =>
            {
                // Keys typed into a filter row editor stay with that editor.
                if (GridHelper.FindAncestor<DataGridColumnHeader>(e.OriginalSource as DependencyObject) == null)
                {
                    SelectionController.ProcessKeyDown(e);
                }
            };
            container.SelectionChanged += Container_SelectionChanged;
            container.BeginningEdit += (s, e) =>
            {
                var args = new CurrentCellBeginEditEventArgs(new RowColumnIndex(HeaderRowCount + e.Row.GetIndex(), e.Column.DisplayIndex), ColumnOf(e.Column));
                CurrentCellBeginEdit?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            container.PreparingCellForEdit += (s, e) =>
            {
                if (EditorSelectionBehavior == EditorSelectionBehavior.SelectAll && e.EditingElement is TextBox box)
                {
                    box.SelectAll();
                }
            };
            container.CellEditEnding += (s, e) =>
            {
                // Raised once the edited value has reached the record.
                bool commit = e.EditAction == DataGridEditAction.Commit;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (commit)
                    {
                        container.CommitEdit(DataGridEditingUnit.Row, true);
                    }
                    CurrentCellEndEdit?.Invoke(this, new CurrentCellEndEditEventArgs());
                }));
            };
            container.ColumnReordering += (s, e) =>
            {
                dragFrom = e.Column.DisplayIndex;
                e.Cancel = RaiseQueryColumnDragging(QueryColumnDraggingReason.DragStarting, dragFrom, dragFrom);
            };
            container.ColumnReordered += (s, e) =>
            {
                int to = e.Column.DisplayIndex;
                if (RaiseQueryColumnDragging(QueryColumnDraggingReason.Dropping, dragFrom, to))
                {
                    e.Column.DisplayIndex = dragFrom;
                    return;
                }
                syncingColumns = true;
                Columns.Move(dragFrom, to);
                syncingColumns = false;
                RaiseQueryColumnDragging(QueryColumnDraggingReason.Dropped, dragFrom, to);
            };
            container.LoadingRow += (s, e) =>
            {
                if (QueryRowHeight != null)
                {
                    var args = new QueryRowHeightEventArgs(HeaderRowCount + e.Row.GetIndex(), RowHeight);
                    QueryRowHeight(this, args);
                    e.Row.Height = args.Handled ? args.Height : double.NaN;
                }
            };
            container.ContextMenuOpening += Container_ContextMenuOpening;
        }
        #endregion

        #region Methods
        /// <summary>Selects the records from one row index to another.</summary>
        public void SelectRows(int startRowIndex, int endRowIndex)
        {
            SelectionController.SelectRows(startRowIndex, endRowIndex);
        }

        public void ClearSelections(bool exceptCurrentRow)
        {
            SelectionController.ClearSelections(exceptCurrentRow, false);
        }

        public void ClearFilter(string mappingName)
        {
            Columns[mappingName]?.FilterPredicates.Clear();
        }

        public void ClearFilter(GridColumn column)
        {
            column.FilterPredicates.Clear();
        }

        public void ClearFilters()
        {
            View?.BeginInit();
            foreach (GridColumn column in Columns)
            {
                column.FilterPredicates.Clear();
            }
            View?.EndInit();
        }

        /// <summary>Writes the layout as XML: the columns in their order, whether hidden, their width and, if asked, their filters.</summary>
        public void Serialize(Stream stream, SerializationOptions options)
        {
            // Only the columns are written, plus their filters when SerializeFiltering is set;
            // every other SerializationOptions flag is ignored. SfDataGrid also saves parts such
            // as sorting, grouping and summaries under those flags.
            var layout = new XElement("Grid", Columns.Select(c => new XElement("Column",
                new XAttribute("MappingName", c.MappingName ?? string.Empty),
                new XAttribute("IsHidden", c.IsHidden),
                double.IsNaN(c.Width) ? null : new XAttribute("Width", c.Width),
                options.SerializeFiltering
                    ? c.FilterPredicates.Select(p => new XElement("Filter",
                        new XAttribute("Type", p.FilterType), new XAttribute("Value", p.FilterValue ?? string.Empty),
                        new XAttribute("Predicate", p.PredicateType), new XAttribute("Behavior", p.FilterBehavior)))
                    : null)));
            layout.Save(stream);
        }

        /// <summary>Reads a layout written by Serialize: the columns come back in that order, hidden or not, with their width and filters.</summary>
        public void Deserialize(Stream stream, DeserializationOptions options)
        {
            XElement layout = XElement.Load(stream);
            if (options.DeserializeColumns)
            {
                // Each restored column becomes a GridTextColumn, whatever kind of column was
                // saved, and DeserializationOptions flags other than DeserializeColumns and
                // DeserializeFiltering are ignored. SfDataGrid restores each column's own type and
                // the other layout parts.
                Columns.Clear();
                foreach (XElement element in layout.Elements("Column"))
                {
                    Columns.Add(new GridTextColumn
                    {
                        MappingName = (string)element.Attribute("MappingName"),
                        IsHidden = (bool?)element.Attribute("IsHidden") ?? false,
                        Width = (double?)element.Attribute("Width") ?? double.NaN
                    });
                }
            }
            if (options.DeserializeFiltering)
            {
                foreach (XElement element in layout.Elements("Column"))
                {
                    GridColumn column = Columns[(string)element.Attribute("MappingName")];
                    if (column == null) continue;
                    column.FilterPredicates.Clear();
                    foreach (XElement filter in element.Elements("Filter"))
                    {
                        column.FilterPredicates.Add(new FilterPredicate
                        {
                            FilterType = Enum.Parse<FilterType>((string)filter.Attribute("Type")),
                            FilterValue = (string)filter.Attribute("Value"),
                            PredicateType = Enum.Parse<PredicateType>((string)filter.Attribute("Predicate")),
                            FilterBehavior = Enum.Parse<FilterBehavior>((string)filter.Attribute("Behavior"))
                        });
                    }
                }
            }
        }
        #endregion

        #region Visual child
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => container;

        protected override Size MeasureOverride(Size constraint)
        {
            container.Measure(constraint);
            return container.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            container.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
        #endregion

        #region Internal helpers for the stand-in's other classes
        internal object RecordAt(int recordIndex)
        {
            return View != null && recordIndex >= 0 && recordIndex < View.Records.Count ? View.Source.GetItemAt(recordIndex) : null;
        }

        internal int RowIndexOf(object record)
        {
            int index = View?.Source.IndexOf(record) ?? -1;
            return index < 0 ? -1 : HeaderRowCount + index;
        }

        /// <summary>Returns false when a SelectionChanging handler cancels.</summary>
        internal bool RaiseSelectionChanging()
        {
            var args = new GridSelectionChangingEventArgs();
            SelectionChanging?.Invoke(this, args);
            return !args.Cancel;
        }

        /// <summary>Brings SelectedItem, SelectedIndex and the shown selection in line with SelectedItems.</summary>
        internal void UpdateSelectionState()
        {
            syncingSelection = true;
            try
            {
                if (SelectedItem == null || !SelectedItems.Contains(SelectedItem))
                {
                    SelectedItem = SelectedItems.FirstOrDefault();
                }
                SelectedIndex = SelectedItem == null || View == null ? -1 : View.Source.IndexOf(SelectedItem);

                var shown = new HashSet<object>(container.Items.Cast<object>());
                if (container.SelectionMode == DataGridSelectionMode.Single)
                {
                    container.SelectedItem = SelectedItem != null && shown.Contains(SelectedItem) ? SelectedItem : null;
                }
                else
                {
                    container.SelectedItems.Clear();
                    foreach (object item in SelectedItems.Where(shown.Contains))
                    {
                        container.SelectedItems.Add(item);
                    }
                }
            }
            finally
            {
                syncingSelection = false;
            }
        }

        /// <summary>Shows a record as selected without touching SelectedItems.</summary>
        internal void ShowRowSelection(object record)
        {
            if (record == null || !container.Items.Contains(record))
            {
                return;
            }
            syncingSelection = true;
            if (container.SelectionMode == DataGridSelectionMode.Single)
            {
                container.SelectedItem = record;
            }
            else if (!container.SelectedItems.Contains(record))
            {
                container.SelectedItems.Add(record);
            }
            syncingSelection = false;
        }

        internal bool RaiseCurrentCellBeginEdit(RowColumnIndex rowColumnIndex, GridColumn column)
        {
            var args = new CurrentCellBeginEditEventArgs(rowColumnIndex, column);
            CurrentCellBeginEdit?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void RaiseCurrentCellEndEdit()
        {
            CurrentCellEndEdit?.Invoke(this, new CurrentCellEndEditEventArgs());
        }

        /// <summary>
        /// Replaces a column's predicates with the one typed into its filter row editor (none for
        /// empty text), after FilterChanging handlers have had their say.
        /// </summary>
        internal void ApplyFilterRow(GridColumn column, FilterPredicate predicate)
        {
            var args = new GridFilterEventArgs(column, predicate == null ? new List<FilterPredicate>() : new List<FilterPredicate> { predicate });
            FilterChanging?.Invoke(this, args);

            View?.BeginInit();
            column.FilterPredicates.Clear();
            foreach (FilterPredicate filterPredicate in args.FilterPredicates)
            {
                column.FilterPredicates.Add(filterPredicate);
            }
            View?.EndInit();
        }

        /// <summary>Builds the inner grid's columns (and filter row editors) from Columns again.</summary>
        internal void RefreshColumns()
        {
            container.Columns.Clear();
            foreach (GridColumn column in Columns)
            {
                var shown = new ShownColumn(this)
                {
                    Binding = new Binding(column.MappingName),
                    SortMemberPath = column.MappingName,
                    IsReadOnly = !column.AllowEditing,
                    Header = BuildHeader(column),
                    Visibility = column.IsHidden ? Visibility.Collapsed : Visibility.Visible
                };
                if (!double.IsNaN(column.Width))
                {
                    shown.Width = column.Width;
                }
                column.Shown = shown;
                container.Columns.Add(shown);
            }
        }
        #endregion

        #region Private helpers
        private void OnItemsSourceChanged()
        {
            View = ItemsSource == null ? null : new CollectionViewAdv(ItemsSource, FilterRecord);
            itemType = ItemsSource == null ? null : ElementType(ItemsSource);

            if (AutoGenerateColumns && itemType != null)
            {
                syncingColumns = true;
                foreach (PropertyInfo property in itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    if (Columns[property.Name] == null)
                    {
                        Columns.Add(new GridTextColumn { MappingName = property.Name });
                    }
                }
                syncingColumns = false;
                RefreshColumns();
            }

            container.ItemsSource = View?.Source;
            SelectedItems.Clear();
        }

        private void OnSelectedItemChanged(object item)
        {
            if (syncingSelection || SelectedItems == null)
            {
                return;
            }
            if (item == null)
            {
                SelectedItems.Clear();
            }
            else if (!SelectedItems.Contains(item))
            {
                SelectedItems.Clear();
                SelectedItems.Add(item);
            }
            else
            {
                UpdateSelectionState();
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectionController?.OnSelectedItemsChanged();
        }

        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (GridColumn column in e.OldItems)
                {
                    column.Owner = null;
                }
            }
            foreach (GridColumn column in Columns)
            {
                column.Owner = this;
            }
            if (!syncingColumns)
            {
                RefreshColumns();
            }
        }

        /// <summary>The pointer goes to the selection controller, which decides the selection.</summary>
        private void OnPointer(MouseButtonEventArgs e, bool pressed)
        {
            if (e.ChangedButton != MouseButton.Left && e.ChangedButton != MouseButton.Right)
            {
                return;
            }
            RowColumnIndex rowColumnIndex = container.PointToCellRowColumnIndex(e.GetPosition(container), false);
            if (rowColumnIndex.IsEmpty)
            {
                return;
            }
            if (pressed)
            {
                SelectionController.PressedRowColumnIndex = rowColumnIndex;
                SelectionController.ProcessPointerPressed(e, rowColumnIndex);
            }
            else
            {
                SelectionController.ProcessPointerReleased(e, rowColumnIndex);
            }
        }

        /// <summary>
        /// The inner grid changes its selection on its own for clicks and keys. Clicks belong to
        /// the selection controller, so those are undone; key moves are taken over unless a
        /// SelectionChanging handler cancels.
        /// </summary>
        private void Container_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (syncingSelection || e.OriginalSource != container)
            {
                return;
            }
            if (Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed || !RaiseSelectionChanging())
            {
                Dispatcher.BeginInvoke(new Action(UpdateSelectionState));
                return;
            }
            SelectionController.TakeSelection(container.SelectedItems.Cast<object>().ToList());
        }

        private void Container_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            bool header = GridHelper.FindAncestor<DataGridColumnHeader>(source) != null;
            if (!header && GridHelper.FindAncestor<DataGridRow>(source) == null)
            {
                return;
            }

            var args = new GridContextMenuEventArgs(header ? null : RecordContextMenu, header ? ContextMenuType.Header : ContextMenuType.RecordCell);
            GridContextMenuOpening?.Invoke(this, args);
            if (args.Handled)
            {
                e.Handled = true;
            }
            else if (args.ContextMenu != null)
            {
                args.ContextMenu.PlacementTarget = this;
                args.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        private bool RaiseQueryColumnDragging(QueryColumnDraggingReason reason, int from, int to)
        {
            var args = new QueryColumnDraggingEventArgs(reason, from, to);
            QueryColumnDragging?.Invoke(this, args);
            return args.Cancel;
        }

        private GridColumn ColumnOf(DataGridColumn shown)
        {
            return Columns.FirstOrDefault(c => c.Shown == shown);
        }

        private object BuildHeader(GridColumn column)
        {
            var name = new TextBlock { Text = column.MappingName };
            string kind = IsNumeric(column) ? "Numeric" : "TextBox";
            if (FilterRowPosition == FilterRowPosition.None || !FilterRowCellRenderers.TryGetValue(kind, out GridFilterRowCellRenderer renderer))
            {
                return name;
            }

            var editor = new TextBox { MinWidth = 40, Margin = new Thickness(0, 2, 0, 0) };
            if (QueryRowHeight != null)
            {
                var args = new QueryRowHeightEventArgs(1, double.NaN);
                QueryRowHeight(this, args);
                if (args.Handled)
                {
                    editor.Height = args.Height;
                }
            }
            renderer.Attach(this, editor, new DataColumnBase(column));
            return new StackPanel { Children = { name, editor } };
        }

        private bool FilterRecord(object record)
        {
            foreach (GridColumn column in Columns)
            {
                if (column.FilterPredicates.Count > 0 && !FilterPredicate.MatchesAll(column.FilterPredicates, GridHelper.GetValue(record, column.MappingName)))
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsNumeric(GridColumn column)
        {
            Type type = GridHelper.GetPropertyType(itemType, column.MappingName);
            type = Nullable.GetUnderlyingType(type ?? typeof(object)) ?? type;
            return type != null && type != typeof(bool) && type != typeof(char) && !type.IsEnum && type.IsPrimitive || type == typeof(decimal);
        }

        private static Type ElementType(IEnumerable source)
        {
            Type enumerable = source.GetType().GetInterfaces().Append(source.GetType())
                .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>) && t.GetGenericArguments()[0] != typeof(object));
            return enumerable?.GetGenericArguments()[0] ?? source.Cast<object>().FirstOrDefault()?.GetType();
        }
        #endregion
    }
}
