using rensatro.Models;
using rensatro.Models.Events;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for MessageInformationControl.xaml: hints for the item, each leading to
    /// the tab it concerns, and the switch to variations.
    /// </summary>
    public partial class MessageInformationControl : UserControl
    {
        public event EventHandler<SetTabControlEventArgs> SetTabControlEvent;
        public event EventHandler<SetVariationStatusEventArgs> ManageVariationStatusEvent;

        #region Properties

        /// <summary>
        /// Key is the hint text, Value the index of the tab it leads to.
        /// </summary>
        public ObservableCollection<KeyValueType> Messages { get; set; } = new ObservableCollection<KeyValueType>();

        #endregion Properties

        public MessageInformationControl()
        {
            InitializeComponent();

            DataContext = this;
        }

        #region Methods

        public void AddMessage(string message, int tabIndex)
        {
            Messages.Add(new KeyValueType(message, tabIndex));
        }

        public void ClearMessages()
        {
            Messages.Clear();
        }

        #endregion Methods

        #region Event Handlers

        private void Message_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement { DataContext: KeyValueType message } && message.Value is int index)
                SetTabControlEvent?.Invoke(this, new SetTabControlEventArgs { SelectionIndex = index });
        }

        private void EnableVariations_Click(object sender, RoutedEventArgs e)
        {
            ManageVariationStatusEvent?.Invoke(this, new SetVariationStatusEventArgs { VariationEnabled = true });
        }

        #endregion Event Handlers
    }
}
