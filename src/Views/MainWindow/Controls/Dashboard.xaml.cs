/*
 * Shows the main dashboard: a greeting, a sales line chart, the five newest orders, an open-task
 * tile and a rotating seller-performance line. The control is its own DataContext, so the chart,
 * axes and order list are bound straight from these properties. CalculateChartsAndOrders fills
 * four bucket lists from OrderService.Orders and then calls the tab-selection handler. That
 * handler copies one bucket list into the collection the single line series draws, and swaps the
 * axis labels and the shown total. ChartsLoaded keeps the handler idle until the buckets and label
 * arrays exist. InitDashboard creates the two-second timer whose Tick cycles performance entries,
 * and the remaining handlers hand clicks to the main window's navigation or Orders view.
 */
using rensatro.Models;
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using Notification.Wpf;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;

namespace rensatro.Views.MainWindow.Controls
{
    public partial class Dashboard : UserControl, INotifyPropertyChanged
    {
        #region Properties/Variables

        /// <summary>
        /// Backing field for ChartTotalSum, which holds the currency-formatted sum of the range the
        /// chart currently shows.
        /// </summary>
        private string _ChartTotalSum;

        /// <summary>
        /// The same instance is cleared and refilled rather than replaced, so anything bound to it
        /// sees the Clear and Add changes.
        /// </summary>
        public ObservableCollection<OrderRowType> LastOrders { get; set; }

        /// <summary>
        /// The values LineSeriesSellings draws. The series keeps this exact instance, so every tab
        /// switch refills it in place rather than assigning a new collection.
        /// </summary>
        private ObservableCollection<ObservableValue> Sellings { get; set; }
        
        /// <summary>
        /// Twenty-four hourly totals for today, indexed by local hour from 0 to 23.
        /// </summary>
        private List<double> SellingsToday { get; set; }
        
        /// <summary>
        /// Twenty-four hourly totals for yesterday, indexed like SellingsToday.
        /// </summary>
        private List<double> SellingsYesterday { get; set; }
        
        /// <summary>
        /// Seven daily totals, where index 0 is six days ago and index 6 is today, lined up with
        /// SevenDaysLabels.
        /// </summary>
        private List<double> SellingsLast7Days { get; set; }
        
        /// <summary>
        /// Thirty daily totals, where index 29 is today, lined up with ThirtyDaysLabels.
        /// </summary>
        private List<double> SellingsLast30Days { get; set; }
        
        /// <summary>
        /// The one series on the chart. Its Name and values change with the selected tab instead of
        /// swapping series.
        /// </summary>
        private LineSeries<ObservableValue> LineSeriesSellings { get; set; }

        public ISeries[] Series { get; set; }
        
        public Axis[] XAxes { get; set; }
        
        public Axis[] YAxes { get; set; }

        /// <summary>
        /// Kept as fields so the tab handler can swap XAxis.Labels and SetChartColor can repaint
        /// both axes.
        /// </summary>
        public Axis XAxis { get; set; }
        public Axis YAxis { get; set; }

        /// <summary>
        /// Labels in "day.month" form without padding, for example "5.3". The bucketing loop
        /// matches order dates against these strings.
        /// </summary>
        private string[] SevenDaysLabels { get; set; }
        
        private string[] ThirtyDaysLabels { get; set; }
        
        /// <summary>
        /// Labels "0h" to "23h", shared by the today and yesterday tabs.
        /// </summary>
        private string[] OneDayLabels { get; set; }

        /// <summary>
        /// Index of the next performance entry Tick shows.
        /// </summary>
        public int Ticker { get; set; }

        /// <summary>
        /// Created once in InitDashboard, with Tick as its handler.
        /// </summary>
        public DispatcherTimer TransitionTimer { get; set; }

       

        /// <summary>
        /// Set after the first calculation. Before that the label arrays are null and the tab
        /// handler returns at once.
        /// </summary>
        private bool ChartsLoaded { get; set; }

        #endregion Properties/Variables

        #region Constructor

        public Dashboard()
        {
            InitializeComponent();
            this.DataContext = this;

            LastOrders = new ObservableCollection<OrderRowType>();
            SellingsToday = new List<double>();
            SellingsYesterday = new List<double>();
            SellingsLast7Days = new List<double>();
            SellingsLast30Days = new List<double>();
            Sellings = new ObservableCollection<ObservableValue>();

            // Geometry size 0 hides point markers and smoothness 0 draws straight segments. The
            // tooltip shows the series name with the value as currency, and the fill is the stroke
            // blue at alpha 60.
            LineSeriesSellings = new LineSeries<ObservableValue>
            {
                Values = Sellings,
                GeometrySize = 0,
                LineSmoothness = 0,
                YToolTipLabelFormatter = (chartPoint) =>
                    $"{chartPoint.Context.Series.Name}: {chartPoint.Coordinate.PrimaryValue:C2}",
                Stroke = new SolidColorPaint(new SKColor(0, 110, 163))
                {
                    StrokeThickness = 2
                },
                Fill = new SolidColorPaint(new SKColor(0, 110, 163, 60))
            };

            Series = new ISeries[]
            {
                LineSeriesSellings
            };

            XAxis = new Axis
            {
                TextSize = 14
            };
            XAxes = new[] { XAxis };
            // MinLimit 0 keeps the sales axis from starting below zero.
            YAxis = new Axis()
            {
                Name = ManageData.FindResource("bruttosales"),
                NameTextSize = 14,
                TextSize = 14,
                MinLimit = 0,
            };
            YAxes = new[] { YAxis };
                
            // Has to run after both axes are built, because it assigns paints to XAxis and YAxis.
            SetChartColor();
        }

        #endregion Constructor 

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises no notification when the new value equals the old one, so
        /// setting the same total string twice notifies only once.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public string ChartTotalSum
        {
            get { return _ChartTotalSum; }
            set { SetField(ref _ChartTotalSum, value); }
        }

        #region Load

        public void InitDashboard()
        {
            try
            {
                // The null check means repeated InitDashboard calls reuse one timer instead of
                // stacking several that each call Tick.
                if (TransitionTimer == null)
                {
                    TransitionTimer = new DispatcherTimer(TimeSpan.FromSeconds(2), DispatcherPriority.Normal,
                        Tick, Dispatcher);
                }


                var welcomemessage = "";

                // Greeting thresholds: after 19:00 it is evening, after 10:00 it is day, otherwise
                // morning. For example 10:30 gives TotalHours 10.5 and "goodday", while exactly
                // 10:00 gives 10.0, which is not above 10, so "goodmorning".
                if (DateTime.Now.TimeOfDay.TotalHours > 19)
                {
                    welcomemessage = ManageData.FindResource("goodevening");
                }
                else if (DateTime.Now.TimeOfDay.TotalHours > 10)
                {
                    welcomemessage = ManageData.FindResource("goodday");
                }
                else
                {
                    welcomemessage = ManageData.FindResource("goodmorning");
                }

                // The label and star changes are queued on the UI dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    lblWelcome.Text =
                        $"{welcomemessage} {UserData.UserInformation.FirstName} {UserData.UserInformation.LastName}";

                    // If any link in the account chain is null, the expression yields null, which
                    // is not "none", so the block runs and the inner catch absorbs the failure.
                    if (UserData.AccountInformation?.AccountData?.User?.FeedbackRatingStar.ToString().ToLower() != "none")
                    {
                        try
                        {
                            // Removing "Shooting" leaves the colour part of the rating name, which
                            // BrushConverter parses as a WPF colour. If the name is not a known
                            // colour, the converter throws and the star keeps its current brush.
                            rctStar.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString(UserData
                                .AccountInformation.AccountData!.User!.FeedbackRatingStar.ToString()
                                .Replace("Shooting", ""))!;
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                }), Array.Empty<object>());

                UpdateTasks();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void SetChartColor()
        {
            try
            {
                if (SettingsHelper.Settings.GlobalSettings.DarkMode)
                {
                    var paint = new SolidColorPaint(SKColors.White);
                    YAxis.NamePaint = paint;
                    YAxis.LabelsPaint = paint;
                    XAxis.LabelsPaint = paint;
                }
                else
                {
                    var paint = new SolidColorPaint(SKColors.Black);
                    YAxis.NamePaint = paint;
                    YAxis.LabelsPaint = paint;
                    XAxis.LabelsPaint = paint;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void UpdateTasks()
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Counts tasks whose Done is false; a null Done fails the cast and the outer
                    // catch drops the update. If Tasks is null, the count is null, so Replace
                    // removes "%COUNT%" and the title shows no number.
                    TileTasks.Title = ManageData.FindResource("dash_task_tasks")
                        .Replace("%COUNT%",
                            SettingsHelper.Settings.GlobalSettings.Tasks?.Count(x => (bool)!x.Done!).ToString());
                }), Array.Empty<object>());
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion

        public void CalculateChartsAndOrders()
        {
            try
            {
                // The lists are emptied and refilled with zeros so that every recalculation starts
                // from a clean slate rather than adding onto earlier totals.
                SellingsToday.Clear();
                SellingsYesterday.Clear();
                SellingsLast7Days.Clear();
                SellingsLast30Days.Clear();

                OneDayLabels = new string[24];
                for (var i = 0; i < 24; i++)
                {
                    OneDayLabels[i] = i + "h";
                    SellingsToday.Add(0);
                    SellingsYesterday.Add(0);
                }

                SevenDaysLabels = new string[7];
                for (var i = 0; i < 7; i++)
                {
                    // For i = 0 the label is six days ago and for i = 6 it is today. On 5 March
                    // this gives "27.2" through "5.3".
                    SevenDaysLabels[i] = DateTime.Now.AddDays(i - 6).Day + "." + DateTime.Now.AddDays(i - 6).Month;
                    SellingsLast7Days.Add(0);
                }

                ThirtyDaysLabels = new string[30];
                for (var i = 0; i < 30; i++)
                {
                    ThirtyDaysLabels[i] = DateTime.Now.AddDays(i - 29).Day + "." + DateTime.Now.AddDays(i - 29).Month;
                    SellingsLast30Days.Add(0);
                }
                
                // Orders older than 31 days are skipped, so a matching day of year or a
                // "day.month" label from an earlier month or year cannot pick them up.
                foreach (var order in OrderService.Orders.Where(x => x.CreatedTime > DateTime.UtcNow.AddDays(-31)))
                {
                    var orderCreated = order.CreatedTime.ToLocalTime();
                    var val = order.TotalValue;

                    // Compares only the day of year, and the 31-day filter above keeps other years
                    // out. On 1 January, an order from 31 December still lands in the yesterday
                    // buckets.
                    if (orderCreated.DayOfYear == DateTime.Today.DayOfYear)
                    {
                        // Each order adds its TotalValue to the bucket of its local hour. For
                        // example an order at 14:20 goes to index 14.
                        SellingsToday[orderCreated.ToLocalTime().Hour] += val;
                    }

                    if (orderCreated.DayOfYear == DateTime.Today.AddDays(-1).DayOfYear)
                    {
                        SellingsYesterday[orderCreated.ToLocalTime().Hour] += val;
                    }

                    // This test passes for nearly every past order. The real selection is the
                    // label loop, which adds the value only when the order's "day.month" equals
                    // one of the seven labels. For example an order on 3 March, seen on 5 March,
                    // matches "3.3" at index 4.
                    if (orderCreated.AddDays(-7) < DateTime.Today)
                    {
                        for (var i = 0; i < 7; i++)
                        {
                            if (SevenDaysLabels[i] == orderCreated.Day + "." + orderCreated.Month)
                            {
                                SellingsLast7Days[i] += val;
                                break;
                            }
                        }
                    }

                    // Same label matching as the seven-day block, over the thirty labels, so
                    // orders outside the window find no label and add nothing.
                    if (orderCreated.AddDays(-30) < DateTime.Today)
                    {
                        for (var i = 0; i < 30; i++)
                        {
                            if (ThirtyDaysLabels[i] == orderCreated.Day + "." + orderCreated.Month)
                            {
                                SellingsLast30Days[i] += val;
                                break;
                            }
                        }
                    }
                }

                // Set before the queued work, so the handler called inside it does not return
                // early.
                ChartsLoaded = true;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Calls the selection handler directly with nulls to redraw whichever tab
                        // is selected using the new buckets.
                        TabControlCharts_SelectionChanged(null, null);

                        // The five newest orders by creation time. The list is only replaced when
                        // orders exist, so an empty order source leaves the previous rows showing.
                        var orders = OrderService.Orders.OrderByDescending(x => x.CreatedTime).Take(5);
                        if (orders.Any())
                        {
                            LastOrders.Clear();

                            foreach (var order in orders)
                            {
                                LastOrders.Add(order);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }), Array.Empty<object>());
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds one "site : status" entry for every site of every performance record, then shows
        /// the entry at Ticker and advances. With three entries, Ticker 0, 1 and 2 show entries 0,
        /// 1 and 2. At Ticker 3 entry 0 is shown and Ticker is reset to 0 and then incremented to
        /// 1, so the next tick shows entry 1.
        /// </summary>
        public void Tick(object sender, EventArgs e)
        {
            if (UserData.AccountInformation.AccountData?.PerformanceList == null) return;

            List<string> performanceList = new List<string>();
            foreach (var performance in UserData.AccountInformation.AccountData.PerformanceList)
            {
                foreach (var site in performance.Site)
                {
                    performanceList.Add($"{site} : {performance.Status}");
                }
            }

            if (performanceList.Count == 0) return;
            
            if (Ticker < performanceList.Count)
            {
                // A new TextBlock is assigned on every tick, so the content object changes each
                // time even when the text does not.
                TransSellerPerformance.Content = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Right, Text = performanceList[Ticker],
                    SnapsToDevicePixels = true
                };
            }
            else
            {
                TransSellerPerformance.Content = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Right, Text = performanceList[0],
                    SnapsToDevicePixels = true
                };

                Ticker = 0;
            }

            Ticker++;
        }

        /// <summary>
        /// Tab order is 0 today, 1 yesterday, 2 last seven days and 3 last thirty days; any other
        /// index leaves the chart as it is. Each case refills Sellings in place, sets the series
        /// name and total, and swaps the axis labels to the matching array. Unlike most handlers
        /// here, errors are passed to App.CaptureException rather than dropped.
        /// </summary>
        private void TabControlCharts_SelectionChanged(object? sender, SelectionChangedEventArgs? e)
        {
            try
            {
                if (!ChartsLoaded) return;
                if (Series == null) return;

                switch (TabControlCharts.SelectedIndex)
                {
                    case 0:
                        LineSeriesSellings.Name = ManageData.FindResource("today");
                        Sellings.Clear();
                        SellingsToday.ForEach(x => { Sellings.Add(new ObservableValue(x)); });
                        ChartTotalSum = $"{SellingsToday.Sum():C2}";
                        XAxis.Labels = OneDayLabels;
                        break;
                    case 1:
                        LineSeriesSellings.Name = ManageData.FindResource("yesterday");
                        Sellings.Clear();
                        SellingsYesterday.ForEach(x => { Sellings.Add(new ObservableValue(x)); });
                        ChartTotalSum = $"{SellingsYesterday.Sum():C2}";
                        XAxis.Labels = OneDayLabels;
                        break;
                    case 2:
                        LineSeriesSellings.Name = ManageData.FindResource("last7days");
                        Sellings.Clear();
                        SellingsLast7Days.ForEach(x => { Sellings.Add(new ObservableValue(x)); });
                        ChartTotalSum = $"{SellingsLast7Days.Sum():C2}";
                        XAxis.Labels = SevenDaysLabels;
                        break;
                    case 3:
                        LineSeriesSellings.Name = ManageData.FindResource("last30days");
                        Sellings.Clear();
                        SellingsLast30Days.ForEach(x => { Sellings.Add(new ObservableValue(x)); });
                        ChartTotalSum = $"{SellingsLast30Days.Sum():C2}";
                        XAxis.Labels = ThirtyDaysLabels;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        #region Events

        /// <summary>
        /// Passes the same sender and event on, so the Orders view resolves the clicked order
        /// itself.
        /// </summary>
        private void Order_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            App.MainWindow.Orders.Order_MouseDoubleClick(sender, e);
        }

        private void ContactBuyer_ContextClick(object sender, RoutedEventArgs e)
        {
            App.MainWindow.Orders.MiContactBuyer_Click(sender, e);
        }

        private void ShowOrder_ContextClick(object sender, RoutedEventArgs e)
        {
            // Acts only when the clicked element's DataContext is an order row.
            if (sender is FrameworkElement mi && mi.DataContext is OrderRowType order)
            {
                App.MainWindow.Orders.ShowOrder(order);
            }
        }

        private void RctStar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Navigation is queued on the dispatcher. The parent tree item is expanded before its
            // child is selected, a pattern the following tile handlers repeat.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                App.MainWindow.Navigation.TviAdministration.IsExpanded = true;
                App.MainWindow.Navigation.TviFeedback.IsSelected = true;
            }), Array.Empty<object>());
        }

        private void RctStore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                App.MainWindow.Navigation.TviAdministration.IsExpanded = true;
                App.MainWindow.Navigation.TviStore.IsSelected = true;
            }), Array.Empty<object>());
        }

        private void ShowAllOrders_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                App.MainWindow.Navigation.TviOrders.IsSelected = true;
            }), Array.Empty<object>());
        }

        private void TileOrders_OnClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                App.MainWindow.Navigation.TviOrders.IsExpanded = true;
                App.MainWindow.Navigation.TviOrdersAwaitingShipment.IsSelected = true;
            }), Array.Empty<object>());
        }

        private void TileInquiries_OnClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                App.MainWindow.Navigation.TviAdministration.IsExpanded = true;
                App.MainWindow.Navigation.TviResolutionCenter.IsSelected = true;
            }), Array.Empty<object>());
        }

        private void TileQueue_OnClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                App.MainWindow.Navigation.TviItems.IsExpanded = true;
                App.MainWindow.Navigation.TviItemsLocalQueue.IsSelected = true;
            }), Array.Empty<object>());
        }

        private void TileTask_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Errors while opening the task view are dropped.
                App.MainWindow.ShowTasks();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private async void ReloadSubscriptionStatus(object sender, MouseButtonEventArgs e)
        {
            // The shared flag is set before the await, so a second click during a load returns
            // here, before the try whose finally clears the flag.
            if (LoadingInformation.Instance.Default) return;
            try
            {
                LoadingInformation.Instance.Default = true;

                // Reloads the client information, which refreshes the subscription status.
                await ManageData.Client.InitClientInformation(false, false, false);
            }
            catch (RensatroException rensatroException)
            {
                // Application errors show their own message, while any other exception shows a
                // generic one. In both cases the finally block clears the loading flag.
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                    rensatroException.Error.ErrorMessage, NotificationType.Error);
            }
            catch (Exception)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.MainToast,
                    ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
            }
            finally
            {
                LoadingInformation.Instance.Default = false;
            }
        }

        private void RenewSubscriptionClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the subscription page under ApiClient.FrontendURL through
                // ManageData.StartProcess; any failure is dropped.
                ManageData.StartProcess(ApiClient.FrontendURL + "/redirect/member/subscription");
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        #endregion
    }
}
