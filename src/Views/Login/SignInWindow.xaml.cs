using MahApps.Metro.Controls;
using rensatro.Services;
using rensatro.Services.Data;
using System.Windows;

namespace rensatro.Views.Login
{
    /// <summary>
    /// Signs in with the account's e-mail and password: the first sign-in when no user is signed in,
    /// otherwise it renews the stored user's back-end session. The back-end's answer decides: a
    /// renewal by another user is refused and the stored token stays.
    /// </summary>
    public partial class SignInWindow : MetroWindow
    {
        public SignInWindow()
        {
            InitializeComponent();
        }

        private async void SignIn_Click(object sender, RoutedEventArgs e)
        {
            BtnSignIn.IsEnabled = false;
            TbFailed.Visibility = Visibility.Collapsed;

            if (await ManageData.Client.UpdateRensatroToken(TbEmail.Text.Trim(), PbPassword.Password,
                    !SettingsHelper.Settings.GlobalSettings.LoggedIn))
            {
                DialogResult = true;
                return;
            }

            TbFailed.Visibility = Visibility.Visible;
            BtnSignIn.IsEnabled = true;
        }
    }
}
