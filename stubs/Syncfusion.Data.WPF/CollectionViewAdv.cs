// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the record view a grid keeps over its
// ItemsSource. A WPF ListCollectionView does the filtering, sorting and grouping.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

namespace Syncfusion.Data
{
    public class CollectionViewAdv
    {
        private readonly ListCollectionView view;
        private int initDepth;

        internal CollectionViewAdv(IEnumerable source, Predicate<object> filter)
        {
            view = new ListCollectionView(source as IList ?? source.Cast<object>().ToList()) { Filter = filter };
            Records = new RecordsList(view);
            ((INotifyCollectionChanged)view).CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);

            foreach (object item in source)
            {
                Watch(item, true);
            }
            if (source is INotifyCollectionChanged changing)
            {
                changing.CollectionChanged += Source_CollectionChanged;
            }
        }

        /// <summary>The collection view the grid shows.</summary>
        internal ListCollectionView Source => view;

        /// <summary>The records that pass the filter, in view order.</summary>
        public RecordsList Records { get; }

        public System.Collections.ObjectModel.ObservableCollection<GroupDescription> GroupDescriptions => view.GroupDescriptions;

        /// <summary>The group headers and records in view order; without grouping, the records.</summary>
        public Group TopLevelGroup
        {
            get
            {
                var elements = new List<NodeEntry>();
                if (view.Groups == null)
                {
                    elements.AddRange(Records);
                }
                else
                {
                    Flatten(view.Groups, elements);
                }
                return new Group(null, elements);
            }
        }

        /// <summary>Raised when the records in view change (items added or removed, filter or sort refreshed).</summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>Raised when a property of a record changes.</summary>
        public event PropertyChangedEventHandler RecordPropertyChanged;

        /// <summary>Holds back refreshes until the matching EndInit.</summary>
        public void BeginInit()
        {
            initDepth++;
        }

        /// <summary>Same as BeginInit(); the stand-in keeps no other state to hold back.</summary>
        public void BeginInit(bool value)
        {
            BeginInit();
        }

        /// <summary>Ends a BeginInit; the outermost one refreshes the view.</summary>
        public void EndInit()
        {
            if (initDepth > 0 && --initDepth == 0)
            {
                Refresh();
            }
        }

        /// <summary>Applies the filter again.</summary>
        public void RefreshFilter()
        {
            Refresh();
        }

        /// <summary>Reads the source again and re-applies filter, sort and grouping.</summary>
        public void Refresh()
        {
            if (initDepth > 0)
            {
                return;
            }
            // A pending row edit must be closed first, or the collection view refuses to refresh.
            if (view.IsAddingNew)
            {
                view.CommitNew();
            }
            if (view.IsEditingItem)
            {
                view.CommitEdit();
            }
            view.Refresh();
        }

        #region Helpers
        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    Watch(item, false);
                }
            }
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    Watch(item, true);
                }
            }
        }

        private void Watch(object item, bool add)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= Record_PropertyChanged;
                if (add)
                {
                    notifying.PropertyChanged += Record_PropertyChanged;
                }
            }
        }

        private void Record_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RecordPropertyChanged?.Invoke(sender, e);
        }

        private static void Flatten(IEnumerable entries, List<NodeEntry> elements)
        {
            foreach (object entry in entries)
            {
                if (entry is CollectionViewGroup group)
                {
                    elements.Add(new Group(group.Name, new List<NodeEntry>()));
                    Flatten(group.Items, elements);
                }
                else
                {
                    elements.Add(new RecordEntry(entry));
                }
            }
        }
        #endregion
    }

    /// <summary>The records of a view, read on demand.</summary>
    public class RecordsList : IReadOnlyList<RecordEntry>
    {
        private readonly ListCollectionView view;

        internal RecordsList(ListCollectionView view)
        {
            this.view = view;
        }

        public int Count => view.Count;

        public RecordEntry this[int index] => new RecordEntry(view.GetItemAt(index));

        public IEnumerator<RecordEntry> GetEnumerator()
        {
            foreach (object item in view)
            {
                yield return new RecordEntry(item);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
