/*
 * Supplies the ManageItem window's PropertyChanged event, fulfilling its INotifyPropertyChanged
 * contract so WPF bindings can track changes to its properties.
 */
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Media;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Helper;
using rensatro.Models.Images;
using rensatro.Models.Interfaces;
using rensatro.Services.Data;
using MahApps.Metro.Controls;
using Microsoft.Web.WebView2.Core;
using Notification.Wpf.Controls;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using static System.Net.Mime.MediaTypeNames;
using Path = System.IO.Path;

namespace rensatro.Views.Item.ManageItems
{
    public partial class ManageItem : MetroWindow, INotifyPropertyChanged, IImageControl, IItemControl, IPriceFormatControl
    {
        /// <summary>
        /// Stays null until a handler subscribes, so any code raising it needs a null check such as
        /// ?.Invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
