namespace rensatro.Services
{
    /// <summary>
    /// Holds the settings of the program. The start replaces them with the stored ones; until
    /// then every group holds its defaults, so Settings is never null.
    /// </summary>
    public static class SettingsHelper
    {
        #region Properties

        public static Settings Settings { get; set; } = new Settings();

        #endregion
    }
}
