using rensatro.ViewModels;
using Sentry;
using System.Diagnostics;
using System.Runtime.InteropServices;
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

        public const string ApplicationName = "rensatro";
        public static ProductionCode Production { get; set; } = ProductionCode.PRODUCTION;
        /// <summary>
        /// The setup installs under Program Files; anywhere else the program runs as the portable exe.
        /// </summary>
        public static bool IsPortable { get; } = !AppContext.BaseDirectory.StartsWith(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringComparison.OrdinalIgnoreCase);
        #endregion

        #region Methods
        public static bool IsARMCPU()
        {
            return RuntimeInformation.OSArchitecture == Architecture.Arm64;
        }

        /// <summary>
        /// The error hook: writes the exception to the debug log and hands it to Sentry while
        /// capture is active. With no DSN set Sentry sends nothing.
        /// </summary>
        public static void CaptureException(Exception ex)
        {
            Debug.WriteLine(ex);
            if (ExceptionCaptureACtive)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ExceptionCaptureACtive = true;
            DispatcherUnhandledException += (s, args) => CaptureException(args.Exception);

            MainWindow = new MainWindow();
            Current.MainWindow = MainWindow;
            MainWindow.Show();
        }
        #endregion




    }
