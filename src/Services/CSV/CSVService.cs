using rensatro.Models;
using rensatro.Models.CSV;
using rensatro.Services.CSV;
using rensatro.Services.Data;
using rensatro.Services.DB;
using rensatro.Services.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services
{
    /// <summary>
    /// The CSV profiles, the log of the CSV runs of this session and the scheduled exports.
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

        /// <summary>
        /// Writes the records to the file at path, which is overwritten. Listings are written with
        /// the profile's mapping, or in eBay's parts-compatibility format for a
        /// vehicle-compatibility profile; orders (order and shipping-label profiles) with the order
        /// writer.
        /// </summary>
        public static async Task Export(RensatroCSVProfileType profile, List<string> ids, ItemSourceCodeType source, string path)
        {
            if (profile.ProfileSpecific != CSVSpecificTypeCodeType.Item)
            {
                await Task.Run(() => CSVEngine.WriteOrders(ids, path, profile));
            }
            else if (profile.ProfileType == CSVProfileTypeCodeType.VehicleCompatibility)
            {
                await CSVEngine.SaveExportFile(path, profile, ids, source);
            }
            else
            {
                await CSVEngine.WriteItems(ids, path, profile, source);
            }
        }

        private static bool RunningExportOperations;

        /// <summary>
        /// Runs the stored export operations that are due. CanExecute expects to be asked at least
        /// once a minute, so the main window calls this every minute. The listings of an
        /// operation come from the list they were exported from. Each run is logged, and its time
        /// stored whether it succeeded or not, so a failing operation waits for its next turn.
        /// The time is the start of the minute the run was due in, taken before the export: CanExecute
        /// counts whole intervals from it, so a later stamp would put the next run a minute (or,
        /// with a start time, an interval) late.
        /// </summary>
        public static async Task RunDueExportOperations()
        {
            if (RunningExportOperations)
            {
                return;
            }

            try
            {
                RunningExportOperations = true;
                var store = new CSVStore();

                foreach (var operation in store.GetExportOperations().Where(x => x.CanExecute()))
                {
                    var log = new CSVLogType(operation.FilePath, CSVEngineOperatorCodeType.Export) { ProfileName = operation.ProfileName };
                    operation.UpdateExecTime();
                    operation.LastExecutionTime = operation.LastExecutionTime.AddTicks(-(operation.LastExecutionTime.Ticks % TimeSpan.TicksPerMinute));

                    try
                    {
                        var profile = CSVProfiles.FirstOrDefault(x => x.ProfileID == operation.ProfileID);
                        if (!operation.Validate(out string error) || profile == null)
                        {
                            throw new InvalidOperationException(ManageData.FindResource(error ?? "nocsvprofileselected"));
                        }

                        var status = ItemService.GetRow(operation.ItemIDs.FirstOrDefault())?.ItemStatus ?? ItemStatusCodeType.Active;
                        await Export(profile, operation.ItemIDs, Utilities.ConvertItemStatusToSource(status), operation.FilePath);
                        log.AddLogEntry(ManageData.FindResource("csvrecordsexported").Replace("%COUNT%", operation.ItemIDs.Count.ToString()).Replace("%PATH%", operation.FilePath), MessageStatusCodeType.Success);
                    }
                    catch (Exception ex)
                    {
                        log.AddLogEntry(ex.Message, MessageStatusCodeType.Error);
                    }

                    AddLog(log);
                    store.UpsertExportOperation(operation);
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
            finally
            {
                RunningExportOperations = false;
            }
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
