using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Services.DB;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace rensatro.Services
{
    /// <summary>
    /// The CSV profiles and the log of the CSV runs of this session.
    /// </summary>
    public static class CSVService
    {
        #region Properties

        private static List<RensatroCSVProfileType> _CSVProfiles;

        /// <summary>
        /// The stored profiles, read from the profile store on first use. A predefined profile
        /// that the store does not hold yet is created with its fixed mapping and stored.
        /// </summary>
        public static List<RensatroCSVProfileType> CSVProfiles
        {
            get
            {
                return _CSVProfiles ??= LoadProfiles();
            }
        }

        /// <summary>
        /// One entry per import or export, newest first.
        /// </summary>
        public static ObservableCollection<CSVLogType> CSVLogs { get; } = new ObservableCollection<CSVLogType>();

        #endregion

        #region Methods

        public static void AddLog(CSVLogType log)
        {
            CSVLogs.Insert(0, log);
        }

        public static void ClearLogs()
        {
            CSVLogs.Clear();
        }

        private static List<RensatroCSVProfileType> LoadProfiles()
        {
            var store = new CSVStore();
            var profiles = store.GetProfiles();

            var predefined = new[]
            {
                CSVProfileTypeCodeType.RensatroItem,
                CSVProfileTypeCodeType.EbayCSVManagerFormat,
                CSVProfileTypeCodeType.Inventory,
                CSVProfileTypeCodeType.VehicleCompatibility,
                CSVProfileTypeCodeType.RensatroOrder,
                CSVProfileTypeCodeType.CompleteSale,
                CSVProfileTypeCodeType.Shippinglabel
            };

            foreach (var type in predefined)
            {
                if (profiles.Any(x => x.IsPredefined && x.ProfileType == type))
                {
                    continue;
                }

                var profile = new RensatroCSVProfileType(type) { ProfileName = type.ToString() };
                store.UpsertProfile(profile);
                profiles.Add(profile);
            }

            return profiles;
        }

        #endregion
    }
}
