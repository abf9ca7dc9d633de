/*
 * Works out the app's shared cache and database folders and starts building a WebView2 environment
 * over the cache folder. WebEnv stays null until creation finishes, or for good if it fails,
 * because nothing waits for it.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.IO;

namespace rensatro.Services
{
    public static class Caching
    {
        /// <summary>
        /// Must stay above Cachepath: static initializers run in textual order, so Cachepath would
        /// otherwise be built without the app subfolder.
        /// </summary>
        static string BaseCache { get; set; } = "\\" + App.ApplicationName + "\\cache";
        public static string Cachepath { get; set; } = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)+BaseCache;

        /// <summary>
        /// Fixed from Cachepath's initial value, so later changes to Cachepath don't move it.
        /// </summary>
        public static string DatabasePath { get; set; } = Cachepath + "\\data";

        public static CoreWebView2Environment WebEnv { get; set; } = null;

        static Caching()
        {
            InitWebView();

            if (string.IsNullOrEmpty(Properties.Settings.Default.DatabaseDirectory)==false)
            {
                DatabasePath = Properties.Settings.Default.DatabaseDirectory;
            }

        }

        /// <summary>
        /// Any exception it doesn't catch cannot reach the static constructor.
        /// </summary>
        private static async void InitWebView()
        {
            try
            {
                WebEnv = await CoreWebView2Environment.CreateAsync(null, Cachepath, null);
            }

            catch (WebView2RuntimeNotFoundException)
            {
                //no problem!
            }

            catch (FileNotFoundException)
            {
                //no problem!
            }

            catch (Exception ex)
            {
                App.CaptureException(ex);
            } 
        }
    }
}
