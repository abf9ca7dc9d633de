using System;
using System.Collections.Generic;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the item editor.
    /// </summary>
    [Serializable]
    public class MngItemSettings
    {
        #region Constructors

        public MngItemSettings()
        {
            LastImageDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            SuggestedTitles = new List<string>();
            ShowEditorWarning = true;
            EnableAutoLoadingOfSuggestedSpecifics = true;
            AutomaticSearchForSuggestedCategories = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The folder the last picture was picked from.
        /// </summary>
        public string LastImageDirectoryPath { get; set; }

        /// <summary>
        /// Titles offered again in the title box.
        /// </summary>
        public List<string> SuggestedTitles { get; set; }

        public bool ShowEditorWarning { get; set; }

        public bool SetSKUAsRequired { get; set; }

        public bool HideInformationMessages { get; set; }

        public bool EnableAutoLoadingOfSuggestedSpecifics { get; set; }

        public bool AutomaticSearchForSuggestedCategories { get; set; }

        #endregion
    }
}
