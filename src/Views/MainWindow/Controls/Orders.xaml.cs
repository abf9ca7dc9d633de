using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Utils;
using rensatro.Views.Messages;
using rensatro.Views.Order;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;

namespace rensatro.Views.MainWindow.Controls
{
    /// <summary>
    /// The order list of the main window: the stored orders of the account, their sync from the
    /// back-end, the buyer filter and the combining of orders of one buyer.
    /// </summary>
    public partial class Orders : UserControl
    {
        #region Constructor
        public Orders()
        {
            InitializeComponent();

            try
            {
                // Orders is filled from background syncs too, so the grid reads it under its lock.
                BindingOperations.EnableCollectionSynchronization(OrderService.Orders, OrderService.OrdersLock);
                dgOrders.ItemsSource = OrderService.Orders;
                DataGridHelper.InitGrid(dgOrders, GridTypeCodeType.Orders);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }
        #endregion

        #region Methods
        private List<OrderRowType> SelectedOrders()
        {
            return dgOrders.SelectedItems?.OfType<OrderRowType>().ToList() ?? new List<OrderRowType>();
        }

        /// <summary>
        /// Shows the order list without filters and selects the order in it.
        /// </summary>
        public void ShowOrder(OrderRowType order)
        {
            if (order == null)
            {
                return;
            }

            App.MainWindow.Navigation.TviOrders.IsSelected = true;
            dgOrders.ClearFilters();

            OrderRowType row = OrderService.Orders.FirstOrDefault(x => x.OrderID == order.OrderID);
            if (row != null)
            {
                dgOrders.ClearSelections(false);
                dgOrders.SelectedItem = row;
            }
        }

        /// <summary>
        /// Shows the order list filtered to the orders of one buyer.
        /// </summary>
        public void SearchBuyer(string buyerUserId)
        {
            if (string.IsNullOrEmpty(buyerUserId))
            {
                return;
            }

            App.MainWindow.Navigation.TviOrders.IsSelected = true;
            dgOrders.ClearFilters();
            dgOrders.Columns["BuyerUserID"].FilterPredicates.Add(new FilterPredicate
            {
                FilterType = FilterType.Equals,
                FilterValue = buyerUserId
            });
        }

        /// <summary>
        /// The orders that are paid and not yet shipped.
        /// </summary>
        public void ShowAwaitingShipment()
        {
            dgOrders.ClearFilters();
            dgOrders.Columns["PaidTimeSpecified"].FilterPredicates.Add(new FilterPredicate
            {
                FilterType = FilterType.Equals,
                FilterValue = true
            });
            dgOrders.Columns["ShippedTimeSpecified"].FilterPredicates.Add(new FilterPredicate
            {
                FilterType = FilterType.Equals,
                FilterValue = false
            });
        }

        public void RemoveFilters()
        {
            dgOrders.ClearFilters();
        }
        #endregion

        #region Events
        /// <summary>
        /// Double click on an order, in this list or in the dashboard's recent orders, shows it in
        /// the order list.
        /// </summary>
        public void Order_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                OrderRowType row = sender switch
                {
                    SfDataGrid => DataGridHelper.GetDataRowFromGrid<OrderRowType>(sender, e),
                    DataGrid grid => grid.SelectedItem as OrderRowType,
                    _ => null
                };

                ShowOrder(row);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private void ShowOrder_Click(object sender, RoutedEventArgs e)
        {
            ShowOrder(dgOrders.SelectedItem as OrderRowType);
        }

        private void SearchBuyer_Click(object sender, RoutedEventArgs e)
        {
            SearchBuyer((dgOrders.SelectedItem as OrderRowType)?.BuyerUserID);
        }

        private void RemoveFilters_Click(object sender, RoutedEventArgs e)
        {
            RemoveFilters();
        }

        /// <summary>
        /// Exports the selected orders, or all orders when none is selected, with an order profile.
        /// </summary>
        private void ExportAsCSV_Click(object sender, RoutedEventArgs e)
        {
            DataGridHelper.ExportAsCSV(dgOrders);
        }

        /// <summary>
        /// Opens the question to the buyer of the order: the menu entry's order (dashboard) or the
        /// selected order of this list.
        /// </summary>
        public void MiContactBuyer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OrderRowType row = (sender as FrameworkElement)?.DataContext as OrderRowType ?? dgOrders.SelectedItem as OrderRowType;
                if (row == null || string.IsNullOrEmpty(row.BuyerUserID))
                {
                    return;
                }

                var openWindow = Application.Current.Windows.OfType<AskCustomerQuestion>().FirstOrDefault(x => x.ItemID == row.ItemID && x.RecipientID == row.BuyerUserID);
                if (openWindow != null)
                {
                    ManageData.BringWindowToTop(openWindow);
                    return;
                }

                new AskCustomerQuestion(row.ItemID, row.BuyerUserID) { Owner = App.MainWindow }.Show();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
            }
        }

        /// <summary>
        /// Combines the selected orders; they must be at least two and all of one buyer.
        /// </summary>
        private void CombineOrders_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<OrderRowType> selected = SelectedOrders();

                if (selected.Count < 2)
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("combineordersselecttwo"), NotificationType.Warning);
                    return;
                }

                if (selected.Select(x => x.BuyerUserID).Distinct().Count() > 1)
                {
                    ManageData.ShowErrorMessage(App.MainWindow, ManageData.FindResource("combineordersdifferentbuyers"));
                    return;
                }

                new CombineOrders(selected.Select(x => x.OrderID).ToList()) { Owner = App.MainWindow }.Show();
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ManageData.ShowErrorMessage(App.MainWindow, ex.Message);
            }
        }

        private async void SynchronizeOrders_Click(object sender, RoutedEventArgs e)
        {
            if (LoadingInformation.Instance.Orders)
            {
                return;
            }

            try
            {
                LoadingInformation.Instance.Orders = true;
                // The back-end first fetches the orders from eBay again.
                await OrderService.OrderAPI.UpdateOrders();
                await OrderService.SynchronizeOrders();
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("successfullysynchronised"), NotificationType.Success);
            }
            catch (RensatroException ex)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ex.Error.ErrorMessage, NotificationType.Error);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
            }
            finally
            {
                LoadingInformation.Instance.Orders = false;
            }
        }
        #endregion
    }
}
