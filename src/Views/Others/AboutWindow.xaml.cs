using MahApps.Metro.Controls;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace rensatro.Views.Others
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : MetroWindow
    {
        /// <summary>
        /// Plain property without change notification, so it is filled before DataContext is set;
        /// replacing it afterwards would not refresh existing bindings.
        /// </summary>
        public ObservableCollection<LibraryType> Libraries { get; set; }
        public AboutWindow()
        {
            // Initialize components
            // ---------------------------------------------------------
            InitializeComponent();
            TbVersion.Text = $"{Assembly.GetExecutingAssembly().GetName().Version}";

            // Initialize List Library
            // ---------------------------------------------------------
            Libraries = new ObservableCollection<LibraryType>
            {
                new("AngleSharp", "AngleSharp"),
                new("AvalonEdit", "AvalonEdit Contributors"),
                new("CsvHelper", "Josh Close"),
                new("GongSolutions.WPF.DragDrop", "Jan Karger, Steven Kirk, mitchell.jon"),
                new("HtmlAgilityPack", "ZZZ Projects,Simon Mourrier,Jeff Klawiter,Stephan Grell"),
                new("LiveCharts2", "Beto Rodriguez"),
                new("MahApps.Metro", "Jan Karger, MahApps"),
                new("NewtonSoft.Json", "James Newton-King"),
                new("Notification.Wpf", "Platonenkov"),
                new("MagicScaler", "Clinton Ingram"),
                new("Sentry .NET", "Sentry Team and Contributors"),
                new("StackExchange.Redis", "Stack Exchange, Inc.,marc.gravell"),
            };
            // Set last so bindings evaluate against the already filled Libraries collection.
            DataContext = this;
        }

        /// <summary>
        /// Preview events tunnel from the window down, so Enter closes the window even while a
        /// child control has keyboard focus.
        /// </summary>
        private void MetroWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Close();
            }
        }
    }

    /// <summary>
    /// Row holder for one library entry; its properties raise no change notification, so later
    /// edits do not reach the bound view.
    /// </summary>
    public class LibraryType
    {
        public string Name { get; set; }
        public string Copyright { get; set; }
        public LibraryType(string name, string copyright)
        {
            Name = name;
            Copyright = copyright;
        }
    }
}
