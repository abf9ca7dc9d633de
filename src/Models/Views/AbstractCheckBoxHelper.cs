using System.ComponentModel;

namespace rensatro.Models.Views
{
    /// <summary>
    /// One checkbox of a list: its text, the value it stands for (e.g. a payment method) and its
    /// state. A three-state box may also be null.
    /// </summary>
    public class AbstractCheckBoxHelper : INotifyPropertyChanged
    {
        private bool? _IsChecked;

        public AbstractCheckBoxHelper(bool isThreeState)
        {
            IsThreeState = isThreeState;
        }

        public bool IsThreeState { get; }

        public string DisplayName { get; set; }

        public object TagCodeType { get; set; }

        public bool? IsChecked
        {
            get => _IsChecked;
            set
            {
                _IsChecked = IsThreeState ? value : value ?? false;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
