using rensatro.Models;
using rensatro.Models.EventArguments;
using rensatro.Resources.Languages;
using rensatro.Services;
using rensatro.Services.CSV;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.DB.Item;
using rensatro.Services.DB.Setting;
using rensatro.Services.Helper;
using rensatro.Services.Helpers;
using rensatro.Services.Images;
using rensatro.Services.Security;
using rensatro.ViewModels;
using rensatro.ViewModels.Settings;
using rensatro.Views;
using rensatro.Views.Browser;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Microsoft.Web.WebView2.Core;
using System.Data.Common;
using System.Diagnostics;
using System.Linq.Dynamic.Core;
using System.Net.Http;
using System.Runtime;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using System.Windows;

namespace rensatro;


public partial class App : Application
    {

        #region Properties
        /// <summary>
        /// Shared static references that other classes read without locks. MainWindow is compared
        /// by reference in the dialog helpers to choose which HTML view to hide.
        /// </summary>
        public static SynchronizeViewModel SyncWindow { get; set; }
        public static MainWindow MainWindow { get; set; }
        public static Process UpdateToolProcess { get; set; }
        /// <summary>
        /// Flag read elsewhere to decide whether exception capture is active.
        /// </summary>
        public static bool ExceptionCaptureACtive { get; set; }
        #endregion




    }
