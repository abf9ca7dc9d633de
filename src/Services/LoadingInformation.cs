using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace rensatro.Services
{
    /// <summary>
    /// The busy flags of the long-running actions. A flag is set while its action runs, so a second
    /// click returns at once, and the views can bind to it to show progress.
    /// </summary>
    public class LoadingInformation : INotifyPropertyChanged
    {
        #region Properties
        public static LoadingInformation Instance { get; } = new LoadingInformation();

        private bool _Default;
        private bool _Feedback;
        private bool _SyncItems;
        private bool _Queue;
        private bool _InlineEdit;
        private bool _Orders;

        /// <summary>
        /// Client information and subscription refreshes.
        /// </summary>
        public bool Default
        {
            get => _Default;
            set => SetField(ref _Default, value);
        }

        public bool Feedback
        {
            get => _Feedback;
            set => SetField(ref _Feedback, value);
        }

        public bool SyncItems
        {
            get => _SyncItems;
            set => SetField(ref _SyncItems, value);
        }

        /// <summary>
        /// The upload queue: set by the queue view when a run starts, cleared by the upload handler
        /// when the run ends.
        /// </summary>
        public bool Queue
        {
            get => _Queue;
            set => SetField(ref _Queue, value);
        }

        public bool InlineEdit
        {
            get => _InlineEdit;
            set => SetField(ref _InlineEdit, value);
        }

        public bool Orders
        {
            get => _Orders;
            set => SetField(ref _Orders, value);
        }
        #endregion

        #region Property changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
