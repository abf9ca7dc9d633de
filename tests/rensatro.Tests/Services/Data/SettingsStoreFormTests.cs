/*
 * Checks the JSON form of the settings: group values survive a round trip, account settings are
 * left out, and keys start in lower case. It also checks how export file names are built.
 */
using rensatro.Models;
using rensatro.Services;
using rensatro.Services.Utils;
using Newtonsoft.Json;
using Xunit;

namespace rensatro.Tests.Services.Data
{
    /// <summary>
    /// The form in which the settings are stored (settings.settings_data and
    /// ebay_account.account_settings, both written through Utilities.ConvertObjectToJson).
    /// </summary>
    public class SettingsStoreFormTests
    {
        [Fact]
        public void SettingsJsonKeepsTheGroupsAndLeavesOutAccountSettings()
        {
            var settings = new Settings();
            settings.GlobalSettings.DarkMode = true;
            settings.MngItemSettings.SuggestedTitles.Add("Bremsscheibe vorne");
            settings.AccountSettings.SiteID = 3;

            string json = Utilities.ConvertObjectToJson(settings);
            var stored = JsonConvert.DeserializeObject<Settings>(json, Utilities.JsonSerializerDefaultSettings);

            Assert.DoesNotContain("accountSettings", json);
            Assert.True(stored.GlobalSettings.DarkMode);
            Assert.Equal(new[] { "Bremsscheibe vorne" }, stored.MngItemSettings.SuggestedTitles);
            // Since account settings are not written, the SiteID of 3 is lost and the object read
            // back holds 77.
            Assert.Equal(77, stored.AccountSettings.SiteID);
        }

        [Fact]
        public void AccountSettingsJsonHasTheFormTheSyncResetReplaces()
        {
            var accountSettings = new AccountSettings { AccountFirstStart = false };

            string json = Utilities.ConvertObjectToJson(accountSettings);

            // The key is camel case, and the false value is written out rather than omitted.
            Assert.Contains("\"accountFirstStart\":false", json);
        }

        [Fact]
        public void ExportFileNameJoinsNameKindAndTimeAndDropsForbiddenCharacters()
        {
            var settings = new ImportExportSettings();

            // The slash becomes an underscore, and then name, kind and the current time in the
            // given pattern are joined by underscores, with .csv added: eBay_Export_Item_ plus the
            // year.
            string name = settings.GetConvertedFileName("eBay/Export", "yyyy", "Item");

            Assert.Equal("eBay_Export_Item_" + DateTime.Now.Year + ".csv", name);
        }
    }
}
