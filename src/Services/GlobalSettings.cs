using System;
using System.Collections.Generic;
using System.Globalization;
using rensatro.Models;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the program as a whole.
    /// </summary>
    [Serializable]
    public class GlobalSettings
    {
        #region Constructors

        public GlobalSettings()
        {
            FirstStart = true;
            AppLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? "de-DE" : "en-US";
            Tasks = new List<UserTaskType>();
        }

        #endregion

        #region Properties

        public bool DarkMode { get; set; }

        public bool LoggedIn { get; set; }

        public bool FirstStart { get; set; }

        /// <summary>
        /// "de-DE" or "en-US".
        /// </summary>
        public string AppLanguage { get; set; }

        /// <summary>
        /// When set, an item opened with no given source is fetched from the server rather than
        /// read from the local store.
        /// </summary>
        public bool PreferOnlineMode { get; set; }

        public List<UserTaskType> Tasks { get; set; }

        public double ManageItemWindowTop { get; set; }

        public double ManageItemWindowLeft { get; set; }

        public double ManageItemWindowWidth { get; set; }

        public double ManageItemWindowHeight { get; set; }

        public bool ManageItemWindowMaximized { get; set; }

        #endregion

        #region Methods

        public bool IsGerman()
        {
            return AppLanguage == "de-DE";
        }

        #endregion
    }
}
