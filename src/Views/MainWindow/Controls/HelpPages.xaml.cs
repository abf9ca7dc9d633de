/*
 * Loads the help page into the embedded browser in the app's language.
 */
using System;
using rensatro.Services;
using rensatro.Services.Http;

namespace rensatro.Views.MainWindow.Controls;

public partial class HelpPages : System.Windows.Controls.UserControl
{
    public HelpPages()
    {
        this.InitializeComponent();

        // Registers the help address with Browser before InitView sets any URL.
        Browser.SetAllowedHost(ApiClient.FrontendURL + "/client-help");
    }

    public void InitView()
    {
        try
        {
            // Repeated calls set no new URL once Browser reports IsReady.
            if (this.Browser.IsReady)
            {
                return;
            }

            // Only "de-DE" maps to "de"; any other value, null included, falls back to "en".
            string language = SettingsHelper.Settings.GlobalSettings.AppLanguage == "de-DE" ? "de" : "en";
            this.Browser.SetURL(ApiClient.FrontendURL + "/client-help?lang=" + language);
        }
        catch (Exception ex)
        {
            // Failures are reported here and not rethrown to the caller.
            App.CaptureException(ex);
        }
    }
}
