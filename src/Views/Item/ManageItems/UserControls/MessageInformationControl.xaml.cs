using rensatro.Models.Events;
using System;
using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for MessageInformationControl.xaml: the switch to variations.
    /// </summary>
    public partial class MessageInformationControl : UserControl
    {
        /// <summary>
        /// Subscribed by the item window to open a tab; no hint of this tab leads to another tab
        /// yet, so it is not raised here.
        /// </summary>
        public event EventHandler<SetTabControlEventArgs> SetTabControlEvent;
        public event EventHandler<SetVariationStatusEventArgs> ManageVariationStatusEvent;

        public MessageInformationControl()
        {
            InitializeComponent();
        }

        #region Event Handlers

        private void EnableVariations_Click(object sender, RoutedEventArgs e)
        {
            ManageVariationStatusEvent?.Invoke(this, new SetVariationStatusEventArgs { VariationEnabled = true });
        }

        #endregion Event Handlers
    }
}
