/*
 * Hosts the general-info part of an item view and hands its clicks to the ShowItem window that
 * contains it, which is resolved once the control has loaded. Variations and vehicles open as
 * child windows covering the whole host and receive its RensatroItem. Other handlers copy an
 * element's Tag to the clipboard, show the item description or reset the host's error message.
 */
using MahApps.Metro.SimpleChildWindow;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using rensatro.Services.Data;
using rensatro.Views.Item.ManageItems.ChildWindows;

namespace rensatro.Views.Item
{
    /// <summary>
    /// Interaction logic for ShowItemGenerals.xaml
    /// </summary>
    public partial class ShowItemGenerals : UserControl
    {
        /// <summary>
        /// Stays null until Loaded fires, and every handler returns early while it is null.
        /// </summary>
        private ShowItem? ParentWindow;

        public ShowItemGenerals()
        {
            InitializeComponent();

            Loaded += (a, e) =>
            {
                // The cast throws if the containing window is not a ShowItem.
                ParentWindow = (ShowItem)Window.GetWindow(this);
            };
        }

        private async void ShowVariationsClicked(object sender, RoutedEventArgs e)
        {
            // Inside an async void handler, an uncaught exception would reach the dispatcher, so
            // failures are caught and logged here.
            try
            {
                if (ParentWindow == null) return;
                await ChildWindowManager.ShowChildWindowAsync(ParentWindow,
                    new VariationsChildWindow(ParentWindow.RensatroItem),
                    ChildWindowManager.OverlayFillBehavior.FullWindow);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(ParentWindow, ex.Message);
            }
        }

        private void CopyItemIDClicked(object sender, MouseButtonEventArgs e)
        {
            try
        {
            // The var pattern also matches a null Tag, so ToString would throw; the empty catch
            // discards that and any clipboard failure.
            if (sender is FrameworkElement { Tag: var ID })
                Clipboard.SetDataObject(ID.ToString());
        }
            catch (Exception)
            {
            }
        }

        private void ShowItemDescriptionClicked(object sender, RoutedEventArgs e)
        {
            if (ParentWindow == null) return;
            ParentWindow.ShowItemDescription();
        }

        private void ResetErrorMessages_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ParentWindow == null) return;
            ParentWindow.ResetErrorMessage();
        }

        private async void ShowVehicles_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWindow == null) return;
            // Passes the host's item the same way as the variations handler, but without its
            // try/catch.
            await ChildWindowManager.ShowChildWindowAsync(ParentWindow,
                 new VehiclesChildWindow(ParentWindow.RensatroItem),
                 ChildWindowManager.OverlayFillBehavior.FullWindow);
        }
    }
}
