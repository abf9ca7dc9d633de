/*
 * Merges several stored orders into one combined order and submits it. The constructor binds the
 * window to itself and queues InitView until the window has loaded. InitView loads each order
 * through OrderService, gathers its transactions, adds up the order totals and collects the
 * distinct payment and shipping options as pre-checked rows, then publishes a display-only
 * TempOrder. ExecuteAddOrder_Click builds a separate request order from Orders, the checked rows
 * and TotalPriceProperty, sends it with AddOrderRequest, stores the result and closes the window.
 * The other handlers copy address fields, open item, buyer-message, help and country views, and
 * show or hide the fullscreen progress overlay.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Input;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Exceptions;
using rensatro.Models.Helper;
using rensatro.Models.Views;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Services.Utils;
using rensatro.Views.Item;
using rensatro.Views.Item.ManageItems.ChildWindows;
using rensatro.Views.Messages;
using ICSharpCode.AvalonEdit.Document;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.IconPacks;
using MahApps.Metro.SimpleChildWindow;
using Notification.Wpf;

namespace rensatro.Views.Order
{
    public partial class CombineOrders : INotifyPropertyChanged
    {
        /// <summary>
        /// Source orders that loaded and were processed in InitView; ExecuteAddOrder_Click reads
        /// their transaction IDs and currency from here. Stays null if InitView returned early on
        /// an empty or null ID list.
        /// </summary>
        List<RensatroOrderType> Orders;
        /// <summary>
        /// Running sum used only while InitView runs; at the end it is copied into
        /// TotalPriceProperty and the display order's total.
        /// </summary>
        double TotalPrice;

        /// <summary>
        /// Full location list handed to every ShowCountriesChildWindow, alongside the locations of
        /// the clicked shipping row.
        /// </summary>
        List<ShippingLocationDetailsType> ShipToLocationList;

        private ObservableCollection<AbstractCheckBoxHelper> _PaymentMethods;
        /// <summary>
        /// One check box per distinct payment code found in the loaded orders, all checked at
        /// first. Only the rows still checked at submit time go into the request.
        /// </summary>
        public ObservableCollection<AbstractCheckBoxHelper> PaymentMethods
        {
            get { return _PaymentMethods; }
            set { SetField(ref _PaymentMethods, value); }
        }
        private ObservableCollection<ShippingServiceDatagridHelper> _ShippingMethods;
        /// <summary>
        /// One row per distinct shipping service code across all loaded orders, domestic and
        /// international mixed; IsIntlShipping decides which request list a checked row goes into.
        /// </summary>
        public ObservableCollection<ShippingServiceDatagridHelper> ShippingMethods
        {
            get { return _ShippingMethods; }
            set { SetField(ref _ShippingMethods, value); }
        }

        private double _TotalPriceProperty;
        /// <summary>
        /// Bound total of the combined order; whatever value it holds when the submit button is
        /// clicked becomes the request's Total.Value.
        /// </summary>
        public double TotalPriceProperty
        {
            get { return _TotalPriceProperty; }
            set { SetField(ref _TotalPriceProperty, value); }
        }

        private RensatroOrderType _TempOrder;
        /// <summary>
        /// Display-only combined order built by InitView; the copy, contact, mail and buyer-search
        /// handlers read it, but the submitted order is built separately. Null until InitView
        /// finishes.
        /// </summary>
        public RensatroOrderType TempOrder
        {
            get { return _TempOrder; }
            set { SetField(ref _TempOrder, value); }
        }
        private string _TitleMessage;
        /// <summary>
        /// Text shown on the fullscreen overlay; FullScreenMessage sets it on every call.
        /// </summary>
        public string TitleMessage
        {
            get { return _TitleMessage; }
            set { SetField(ref _TitleMessage, value); }
        }

        /// <summary>
        /// DataContext = this lets the XAML bindings resolve against the properties above. InitView
        /// is queued at Loaded priority, so it runs after the constructor returns and after the
        /// dispatcher's loading work, not inside the constructor.
        /// </summary>
        public CombineOrders(List<string> orderIds)
        {
            InitializeComponent();
            DataContext = this;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                InitView(orderIds);
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Runs as async void, so nothing waits for it; it awaits only the error dialogs for
        /// missing orders. A null or empty list leaves every collection and TempOrder unset.
        /// </summary>
        public async void InitView(List<string> orderIds)
        {
            if (orderIds is null || !orderIds.Any())
            {
                return;
            }

            // Orders and both option collections are recreated here, so a second call starts from
            // empty rather than appending.
            Orders = new List<RensatroOrderType>();
            // A local copy of the site's location list; the countries child window gets this list.
            // Without loaded site details the list stays empty.
            ShipToLocationList = new List<ShippingLocationDetailsType>(ManageData.EbayDetails.ShippingLocationCollection ?? new List<ShippingLocationDetailsType>());

            PaymentMethods = new ObservableCollection<AbstractCheckBoxHelper>();
            ShippingMethods = new ObservableCollection<ShippingServiceDatagridHelper>();

            // Built only for display. Total is created up front so the loop can assign CurrencyID
            // into it.
            var createdOrder = new OrderType()
            {
                TransactionArray = new List<TransactionType>(),
                Total = new AmountType()
            };
            TotalPrice = 0.00;

            foreach (var orderId in orderIds)
            {
                var tempOrder = OrderService.GetOrder(orderId);
                // A missing order, or one without an EbayOrder, shows an error and is skipped.
                // Because the dialog is awaited, the remaining IDs are not loaded until it is
                // dismissed.
                if (tempOrder?.EbayOrder == null)
                {
                    await ShowDefaultMessage(ManageData.FindResource("error"), ManageData.FindResource("ordernotfound"));
                    continue;
                }

                // A failure inside one order is logged through CaptureException and the loop moves
                // on. Transactions already added to createdOrder before the failure stay there.
                try
                {
                    if (tempOrder.EbayOrder.TransactionArray != null)
                    {
                        foreach (var transaction in tempOrder.EbayOrder.TransactionArray)
                        {
                            // Each transaction's TotalPrice is its unit price times the quantity,
                            // for example 4.50 × 3 = 13.50. Transactions without a
                            // TransactionPrice are left out of the displayed list.
                            if (transaction.TransactionPrice != null)
                            {
                                transaction.TotalPrice = new AmountType()
                                {
                                    CurrencyID = transaction.TransactionPrice.CurrencyID,
                                    Value = (transaction.TransactionPrice.Value * transaction.QuantityPurchased)
                                };

                                createdOrder.TransactionArray.Add(transaction);
                            }
                        }
                    }

                    Orders.Add(tempOrder);

                    // The combined total adds up order totals, not transaction totals: orders of
                    // 10.00 and 7.50 give 17.50. Each order that has a total overwrites the
                    // currency, so the last one wins.
                    if (tempOrder.EbayOrder.Total != null)
                    {
                        createdOrder.Total.CurrencyID = tempOrder.EbayOrder.Total.CurrencyID;
                        TotalPrice += tempOrder.EbayOrder.Total.Value;
                    }

                    // Address and buyer are overwritten by each order, so the display shows those
                    // of the last order processed.
                    createdOrder.ShippingAddress = tempOrder.EbayOrder.ShippingAddress;
                    createdOrder.BuyerUserID = tempOrder.EbayOrder.BuyerUserID;

                    //PaymentMethods
                    if (tempOrder.EbayOrder.PaymentMethods != null && tempOrder.EbayOrder.PaymentMethods.Any())
                    {
                        // Each of the order's payment codes is looked up in the site's
                        // PaymentOptionCollection. Codes not in that collection are dropped, and a
                        // code already present in PaymentMethods is skipped, so each code appears
                        // once.
                        foreach (var paymentType in tempOrder.EbayOrder.PaymentMethods)
                        {
                            foreach (var item in ManageData.EbayDetails.PaymentOptionCollection)
                            {
                                if (paymentType == item.PaymentOption)
                                {
                                    if (PaymentMethods.Any(e => (rensatro.Models.Ebay.Trading.BuyerPaymentMethodCodeType)e.TagCodeType == paymentType))
                                    {
                                        continue;
                                    }

                                    PaymentMethods.Add(new AbstractCheckBoxHelper(false)
                                    {
                                        DisplayName = item.Description,
                                        TagCodeType = item.PaymentOption,
                                        IsChecked = true
                                    });
                                }
                            }
                        }
                    }

                    //ShippingMethods
                    if (tempOrder.EbayOrder.ShippingDetails?.ShippingServiceOptions != null && tempOrder.EbayOrder.ShippingDetails.ShippingServiceOptions.Any())
                    {
                        // Domestic services are matched by comparing the row's code string with
                        // the order's service string. Only services that are listed in
                        // ShippingServiceCollection with ValidForSellingFlow set are added. The
                        // first order offering a service fixes its costs; later orders with the
                        // same service do not change them.
                        foreach (var shippingService in tempOrder.EbayOrder.ShippingDetails.ShippingServiceOptions)
                        {
                            if (!ShippingMethods.Any(e => e.ShippingCodeType.ToString() == shippingService.ShippingService))
                            {
                                ShippingServiceHelperType temp = ManageData.EbayDetails.ShippingServiceCollection.FirstOrDefault(x => x.ValidForSellingFlow && x.ShippingServiceOption == shippingService.ShippingService);

                                if (temp != null)
                                {
                                    var item = new ShippingServiceDatagridHelper()
                                    {
                                        IsChecked = true,
                                        Description = temp.Description,
                                        ShippingCodeType = temp.ShippingServiceOption,
                                        ShippingCost = shippingService.ShippingServiceCost?.Value ?? 0.0,
                                        ShippingAdditionalCost = shippingService.ShippingServiceAdditionalCost?.Value ?? 0.0,
                                        Currency = tempOrder.EbayOrder.Total?.CurrencyID.ToString()
                                    };
                                    ShippingMethods.Add(item);
                                }
                            }
                        }
                    }
                    // International services follow the same rules but are flagged IsIntlShipping
                    // and keep their ship-to locations. The duplicate check covers all rows, so a
                    // code already added as domestic is not added again as international.
                    if (tempOrder.EbayOrder.ShippingDetails?.InternationalShippingServiceOption != null
                        && tempOrder.EbayOrder.ShippingDetails.InternationalShippingServiceOption.Any())
                    {
                        foreach (var shippingService in tempOrder.EbayOrder.ShippingDetails.InternationalShippingServiceOption)
                        {
                            if (!ShippingMethods.Any(e => e.ShippingCodeType.ToString() == shippingService.ShippingService))
                            {
                                ShippingServiceHelperType? temp = ManageData.EbayDetails.ShippingServiceCollection.FirstOrDefault(x => x.ValidForSellingFlow && x.ShippingServiceOption == shippingService.ShippingService);

                                if (temp != null)
                                {
                                    // ToArray().ToList() gives the row its own list of locations.
                                    // Currency is taken from the order's total and is null when
                                    // that order has no total.
                                    var item = new ShippingServiceDatagridHelper()
                                    {
                                        IsChecked = true,
                                        IsIntlShipping = true,
                                        Description = temp.Description,
                                        ShippingCodeType = temp.ShippingServiceOption,
                                        ShippingCost = shippingService.ShippingServiceCost?.Value ?? 0.0,
                                        ShippingAdditionalCost = shippingService.ShippingServiceAdditionalCost?.Value ?? 0.0,
                                        ShipToLocations = shippingService.ShipToLocation?.ToArray().ToList(),
                                        Currency = tempOrder.EbayOrder.Total?.CurrencyID.ToString()
                                    };
                                    ShippingMethods.Add(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.CaptureException(ex);
                }
            }

            // Runs after all orders are loaded and outside the per-order try. Each transaction
            // whose item has a gallery URL gets a PictureDetails holding just that URL; otherwise
            // its existing picture details stay.
            for (int i = 0; i < createdOrder.TransactionArray.Count; i++)
            {
                var temp = ItemService.GetGalleryURL(createdOrder.TransactionArray[i].Item.ItemID);

                if (temp != null)
                {
                    createdOrder.TransactionArray[i].Item.PictureDetails = new PictureDetailsType()
                    {
                        PictureURL = new List<string> { temp }
                    };
                }
            }

            // The summed total is published to the binding and written into the display order
            // before TempOrder is set.
            TotalPriceProperty = TotalPrice;
            createdOrder.Total.Value = TotalPrice;

            // TempOrder is assigned last, so the bindings receive the finished order in a single
            // change notification.
            TempOrder = new RensatroOrderType(createdOrder);
        }

        #region FULLSCREEN MESSAGE
        /// <summary>
        /// Shows an OK-only accented dialog with animations turned off; the returned task completes
        /// when the user dismisses it.
        /// </summary>
        public async Task ShowDefaultMessage(string title, string message)
        {
            await this.ShowMessageAsync(title, message, MessageDialogStyle.Affirmative, new MetroDialogSettings()
            {
                ColorScheme = MetroDialogColorScheme.Accented,
                AnimateHide = false,
                AnimateShow = false
            });
        }
        /// <summary>
        /// Fades the overlay in or out over 0.2 s, starting from its current opacity because From
        /// is unset. FillBehavior.Stop returns Opacity to its local value when the animation ends,
        /// so the Completed handlers set the final opacity themselves. TitleMessage is updated even
        /// when the call returns early, so calling it while the overlay is already visible only
        /// changes the text.
        /// </summary>
        public void FullScreenMessage(bool visible, string title = null)
        {
            TitleMessage = title;

            // This placeholder is replaced in both branches before the animation starts.
            DoubleAnimation opacityAnimation = new DoubleAnimation();
            if (visible)
            {
                // Already visible: the fade is not restarted.
                if (FullscreenMessage.Visibility == Visibility.Visible)
                {
                    return;
                }

                // The overlay must be visible before fading in, or the fade would not be seen.
                FullscreenMessage.Visibility = Visibility.Visible;

                opacityAnimation = new DoubleAnimation
                {
                    To = 1.0,
                    BeginTime = TimeSpan.FromSeconds(0.0),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.Stop
                };

                opacityAnimation.Completed += (s, a) => FullscreenMessage.Opacity = 1.0;
            }
            else
            {
                // Already collapsed: nothing to fade out.
                if (FullscreenMessage.Visibility == Visibility.Collapsed)
                {
                    return;
                }

                opacityAnimation = new DoubleAnimation
                {
                    To = 0.0,
                    BeginTime = TimeSpan.FromSeconds(0.0),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = FillBehavior.Stop
                };

                opacityAnimation.Completed += (s, a) => FullscreenMessage.Opacity = 0.0;
                // Collapsing only after the fade keeps the overlay on screen while its opacity
                // goes to zero.
                opacityAnimation.Completed += (s, a) => FullscreenMessage.Visibility = Visibility.Collapsed;
            }

            FullscreenMessage.BeginAnimation(OpacityProperty, opacityAnimation);
        }
        #endregion

        #region MAIN
        /// <summary>
        /// Builds the request from scratch instead of sending TempOrder: each transaction carries
        /// only its transaction ID and item ID, the creating role is Seller, and the total is
        /// TotalPriceProperty. The overlay is shown first and hidden in the finally block on every
        /// path.
        /// </summary>
        private async void ExecuteAddOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FullScreenMessage(true, ManageData.FindResource("combineorderprocess"));

                var createdOrder = new OrderType()
                {
                    TransactionArray = new List<TransactionType>(),
                    CreatingUserRole = rensatro.Models.Ebay.Trading.TradingRoleCodeType.Seller,
                    Total = new AmountType()
                    {
                        Value = TotalPriceProperty
                    }
                };

                // If InitView returned early, Orders is null and the resulting exception reaches
                // the general catch, which shows its message.
                foreach (var order in Orders)
                {
                    // Every transaction of every order is sent, including ones without a
                    // TransactionPrice that were left out of the displayed list.
                    foreach (var transaction in order.EbayOrder.TransactionArray ?? new List<TransactionType>())
                    {
                        createdOrder.TransactionArray.Add(new TransactionType()
                        {
                            TransactionID = transaction.TransactionID,
                            Item = new ItemType
                            {
                                ItemID = transaction.Item.ItemID,
                            },
                        });
                    }

                    // The currency comes from the last order in Orders that has a total.
                    createdOrder.Total.CurrencyID = order.EbayOrder.Total?.CurrencyID ?? createdOrder.Total.CurrencyID;
                }

                #region EbayOrder PaymentMethods
                // Checked payment rows are cast back to payment codes. When none is checked or the
                // collection is null, the request offers CreditCard alone.
                if (PaymentMethods != null && PaymentMethods.Any(methods => methods.IsChecked == true))
                {
                    createdOrder.PaymentMethods = new List<rensatro.Models.Ebay.Trading.BuyerPaymentMethodCodeType>();

                    foreach (AbstractCheckBoxHelper paymentMethod in PaymentMethods)
                    {
                        if (paymentMethod.IsChecked == true)
                        {
                            createdOrder.PaymentMethods.Add((rensatro.Models.Ebay.Trading.BuyerPaymentMethodCodeType)paymentMethod.TagCodeType);
                        }
                    }
                }
                else
                {
                    createdOrder.PaymentMethods = new List<rensatro.Models.Ebay.Trading.BuyerPaymentMethodCodeType>() { rensatro.Models.Ebay.Trading.BuyerPaymentMethodCodeType.CreditCard };
                }
                #endregion
                #region EbayOrder ShippingDetails
                // If no shipping row is checked, ShippingDetails stays unset. Checked rows become
                // flat-rate options priced in the order's currency, not in each row's own
                // Currency.
                if (ShippingMethods != null)
                {
                    var checkForMethods = ShippingMethods.Any(methods => methods.IsChecked == true);

                    if (checkForMethods)
                    {
                        createdOrder.ShippingDetails = new ShippingDetailsType()
                        {
                            ShippingType = rensatro.Models.Ebay.Trading.ShippingTypeCodeType.Flat,
                        };

                        var service = new List<ShippingServiceOptionsType>();
                        var intlService = new List<ShippingServiceOptionsType>();

                        // Priorities count separately within each list, in row order. For example,
                        // checked rows domestic A, international B and domestic C get A = 1, C = 2
                        // and B = 1.
                        foreach (ShippingServiceDatagridHelper shippingDetails in ShippingMethods)
                        {
                            if (shippingDetails.IsChecked == true)
                            {
                                if (shippingDetails.IsIntlShipping)
                                {
                                    intlService.Add(new ShippingServiceOptionsType()
                                    {
                                        ShippingServiceCost = new AmountType()
                                        {
                                            CurrencyID = createdOrder.Total.CurrencyID,
                                            Value = shippingDetails.ShippingCost
                                        },
                                        ShippingService = shippingDetails.ShippingCodeType.ToString(),
                                        ShippingServiceAdditionalCost = new AmountType()
                                        {
                                            CurrencyID = createdOrder.Total.CurrencyID,
                                            Value = shippingDetails.ShippingAdditionalCost
                                        },
                                        ShipToLocation = shippingDetails.ShipToLocations,
                                        ShippingServicePriority = intlService.Count + 1,
                                    });
                                }
                                else
                                {
                                    service.Add(new ShippingServiceOptionsType()
                                    {
                                        ShippingServiceCost = new AmountType()
                                        {
                                            CurrencyID = createdOrder.Total.CurrencyID,
                                            Value = shippingDetails.ShippingCost
                                        },
                                        ShippingService = shippingDetails.ShippingCodeType.ToString(),
                                        ShippingServiceAdditionalCost = new AmountType()
                                        {
                                            CurrencyID = createdOrder.Total.CurrencyID,
                                            Value = shippingDetails.ShippingAdditionalCost
                                        },
                                        ShippingServicePriority = service.Count + 1,
                                    });
                                }
                            }
                        }

                        // An empty list is not assigned, so that property stays null rather than
                        // becoming an empty list.
                        if (service.Count > 0)
                        {
                            createdOrder.ShippingDetails.ShippingServiceOptions = service;
                        }
                        if (intlService.Count > 0)
                        {
                            createdOrder.ShippingDetails.InternationalShippingServiceOption = intlService;
                        }
                    }
                }
                #endregion

                // The request targets the site ID from the account settings and the current
                // account. Errors from Execute arrive as exceptions and are handled by the catch
                // blocks below.
                var request = new AddOrderRequest(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));
                var response = await request.Execute(createdOrder);

                // The response's ID and time are copied onto the order that was sent, which is then
                // stored locally. The stored order holds only the fields built here.
                createdOrder.OrderID = response.OrderID;
                createdOrder.CreatedTime = response.CreatedTime;

                var combinedOrder = new RensatroOrderType(createdOrder);

                // The combined order is saved locally, a success toast is shown on the main
                // window, and this window closes.
                OrderService.SetOrder(combinedOrder);

                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, ManageData.FindResource("orderssuccessfullymerged"), NotificationType.Success);

                Close();
            }
            catch (RensatroException rensatroException)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), rensatroException.Error.ErrorMessage);
                return;
            }
            catch (Exception ex)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), ex.Message);
                return;
            }
            finally
            {
                FullScreenMessage(false);
            }
        }

        /// <summary>
        /// The clicked element's DataContext is a transaction row. The locally stored item is used
        /// when there is one; otherwise a stub holding only the item ID is passed with doDownload
        /// set.
        /// </summary>
        private async void ShowItem_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var txtBox = (FrameworkElement)sender;
                var transaction = (TransactionType)txtBox.DataContext;

                string itemId = transaction.Item.ItemID;

                var item = ItemService.GetLocalItem(itemId) ?? new RensatroItemType(new ItemType { ItemID = itemId });

                // Opening the item window is queued on the dispatcher, and the await waits for
                // that queued call to run.
                await Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowItem.OpenWindow(item, doDownload: true);
                }));
            }
            catch (Exception ex)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), ex.Message);
            }
        }
        /// <summary>
        /// The Tag of the clicked icon picks which field is copied, and an unknown tag copies
        /// nothing. The icon switches to a check glyph and fades to half opacity as feedback; the
        /// Completed handler keeps that opacity after the animation stops. Every case except UserId
        /// reads from a text box; UserId comes from TempOrder.
        /// </summary>
        private void Copy_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not PackIconMaterial)
            {
                return;
            }

            var icon = (PackIconMaterial)sender;
            icon.Kind = PackIconMaterialKind.ClipboardCheck;

            var opacityAnimation = new DoubleAnimation
            {
                To = 0.5,
                BeginTime = TimeSpan.FromSeconds(0.0),
                Duration = TimeSpan.FromSeconds(0.2),
                FillBehavior = FillBehavior.Stop
            };

            opacityAnimation.Completed += (s, a) => icon.Opacity = 0.5;
            icon.BeginAnimation(OpacityProperty, opacityAnimation);

            switch (icon.Tag.ToString())
            {
                case "Name":
                    Clipboard.SetDataObject(tbShippingAddressName.Text.ConvertNullStrings());
                    break;
                case "Street1":
                    Clipboard.SetDataObject(tbShippingAddressStreet1.Text.ConvertNullStrings());
                    break;
                case "Street2":
                    Clipboard.SetDataObject(tbShippingAddressStreet2.Text.ConvertNullStrings());
                    break;
                case "PostalCodeCityName":
                    Clipboard.SetDataObject(tbShippingAddressPostalCodeCityName.Text.ConvertNullStrings());
                    break;
                case "CountryName":
                    Clipboard.SetDataObject(tbShippingAddressCountryName.Text.ConvertNullStrings());
                    break;
                case "Mail":
                    Clipboard.SetDataObject(tbMail.Text.ConvertNullStrings());
                    break;
                case "UserId":
                    Clipboard.SetDataObject(TempOrder.EbayOrder.BuyerUserID.ConvertNullStrings());
                    break;
                case "VATID":
                    Clipboard.SetDataObject(TbVAT.Text.ConvertNullStrings());
                    break;
            }
        }
        /// <summary>
        /// Builds a multi-line address with one line per non-empty part; Name is always appended.
        /// The city line appears only when both postal code and city are present. With a state it
        /// reads "City, ST 12345"; without one it reads "12345 City". A VAT number from the text
        /// box is added last. Any exception shows a generic error.
        /// </summary>
        private async void CopyAll_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StringBuilder sB = new StringBuilder();

                sB.AppendLine(TempOrder.EbayOrder.ShippingAddress.Name);
                if (!string.IsNullOrEmpty(TempOrder.EbayOrder.ShippingAddress.Street1))
                {
                    sB.AppendLine(TempOrder.EbayOrder.ShippingAddress.Street1);
                }
                if (!string.IsNullOrEmpty(TempOrder.EbayOrder.ShippingAddress.Street2))
                {
                    sB.AppendLine(TempOrder.EbayOrder.ShippingAddress.Street2);
                }
                if (!string.IsNullOrEmpty(TempOrder.EbayOrder.ShippingAddress.PostalCode) && !string.IsNullOrEmpty(TempOrder.EbayOrder.ShippingAddress.CityName))
                {
                    if (!string.IsNullOrEmpty(TempOrder.EbayOrder.ShippingAddress.StateOrProvince))
                    {
                        sB.AppendLine($"{TempOrder.EbayOrder.ShippingAddress.CityName}, {TempOrder.EbayOrder.ShippingAddress.StateOrProvince} {TempOrder.EbayOrder.ShippingAddress.PostalCode}");
                    }
                    else
                    {
                        sB.AppendLine($"{TempOrder.EbayOrder.ShippingAddress.PostalCode} {TempOrder.EbayOrder.ShippingAddress.CityName}");
                    }
                }
                if (!string.IsNullOrEmpty(TempOrder.EbayOrder.ShippingAddress.CountryName))
                {
                    sB.AppendLine(TempOrder.EbayOrder.ShippingAddress.CountryName);
                }
                if (!string.IsNullOrEmpty(TbVAT.Text))
                {
                    sB.AppendLine(TbVAT.Text);
                }

                Clipboard.SetDataObject(sB.ToString());
            }
            catch (Exception)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), ManageData.FindResource("somethingwentwrong"));
            }
        }
        /// <summary>
        /// Filters the main window's order list by this buyer and brings the main window to the
        /// front.
        /// </summary>
        private void ShowAllOrders_Click(object sender, RoutedEventArgs e)
        {
            App.MainWindow.Orders.SearchBuyer(TempOrder.EbayOrder.BuyerUserID);
            ManageData.BringWindowToTop(App.MainWindow);
        }
        /// <summary>
        /// Uses the first transaction's item as the subject. A question window that is already open
        /// for the same item and buyer is brought forward instead of opening a second one.
        /// </summary>
        private async void ContactBuyer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string itemId = TempOrder.EbayOrder.TransactionArray[0].Item.ItemID;
                string buyerUserId = TempOrder.EbayOrder.BuyerUserID;

                // We have already a window open -> show this one
                var tempWindow = Application.Current.Windows.OfType<AskCustomerQuestion>().FirstOrDefault(x => x.ItemID == itemId && x.RecipientID == buyerUserId);
                if (tempWindow != null)
                {
                    ManageData.BringWindowToTop(tempWindow);
                    return;
                }

                // Owner = this ties the question window to this window.
                AskCustomerQuestion askCustomerQuestion = new AskCustomerQuestion(itemId, buyerUserId)
                {
                    Owner = this
                };
                askCustomerQuestion.Show();
            }
            catch (Exception ex)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), ManageData.FindResource("somethingwentwrong"));
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Escape closes the window; marking the key handled stops it from reaching other handlers.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }
        /// <summary>
        /// Opens the default mail client with the first transaction's buyer email. The specific
        /// placeholder value checked here is treated as having no address, and nothing is opened.
        /// </summary>
        private void SendMail(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var item = TempOrder.EbayOrder.TransactionArray[0];
                string mail = item.Buyer.Email;
                if (mail == "Invalid Request")
                {
                    return;
                }

                ManageData.StartProcess($"mailto:{mail}");
            }
            catch (Exception ex)
            {
                ManageData.ShowErrorMessage(this, ex.Message);
            }
        }
        /// <summary>
        /// Opens the German help page when the app language is de-DE and the English page
        /// otherwise. Any failure to start the browser is ignored.
        /// </summary>
        private void HelpPagesClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var url = SettingsHelper.Settings.GlobalSettings.AppLanguage == "de-DE" ? "https://help.vendor.example/de/bestellungen/bestellungen-zusammenfassen/" : "https://help.vendor.example/en/orders/combine-orders/";
                ManageData.StartProcess(url);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The button's Tag holds the clicked row's ship-to locations, shown against the full
        /// location list in a child window that covers the whole window. The list returned by the
        /// child window is not used.
        /// </summary>
        private async void ShowCountries_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> list = (sender as System.Windows.Controls.Button).Tag as List<string>;
                await this.ShowChildWindowAsync<List<string>>(new ShowCountriesChildWindow(false, ShipToLocationList, list), ChildWindowManager.OverlayFillBehavior.FullWindow);
            }
            catch (Exception ex)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), ManageData.FindResource("somethingwentwrong"));
                App.CaptureException(ex);
            }
        }
        /// <summary>
        /// Handled in the preview phase, so Ctrl+H reaches the help page before focused child
        /// controls can react to it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.H)
                {
                    e.Handled = true;
                    HelpPagesClick(null, null);
                }
            }
        }
        /// <summary>
        /// Copies the SKU of the transaction bound to the clicked icon; a failed cast or missing
        /// item shows the exception message.
        /// </summary>
        private async void CopySKUFromGrid_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var icon = (PackIconMaterial)sender;
                var transaction = (TransactionType)icon.DataContext;
                Clipboard.SetDataObject(transaction.Item.SKU.ConvertNullStrings());
            }
            catch (Exception ex)
            {
                await ShowDefaultMessage(ManageData.FindResource("error"), ex.Message);
            }
        }
        #endregion

        #region PROPERTY CHANGED
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters do not pass it
        /// themselves.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses the type's default equality comparer. Setting an equal value raises no notification
        /// and returns false; otherwise the field is stored, PropertyChanged is raised and true is
        /// returned.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
