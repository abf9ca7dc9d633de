using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using rensatro.Models;
using rensatro.Models.Ebay;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace rensatro.Services.Utils
{
    /// <summary>
    /// Small conversions shared by the stores and views.
    /// </summary>
    public static class Utilities
    {
        #region Properties

        /// <summary>
        /// camelCase and unindented: the form every JSON column of the databases is written in.
        /// </summary>
        public static JsonSerializerSettings JsonSerializerDefaultSettings { get; } = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Formatting = Formatting.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        #endregion

        #region Methods

        /// <summary>
        /// Serialises an object with the default settings. On failure the error is reported with
        /// the context text and null is returned.
        /// </summary>
        public static string ConvertObjectToJson(object value, string context = null)
        {
            try
            {
                return JsonConvert.SerializeObject(value, JsonSerializerDefaultSettings);
            }
            catch (Exception exception)
            {
                if (context != null)
                {
                    exception.Data.Add("Context", context);
                }
                ReportError(exception);
                return null;
            }
        }

        /// <summary>
        /// Converts a Unix time stamp in seconds to a DateTime, in local time or in UTC.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(string unixTimeStamp, bool toLocalTime)
        {
            var dateTime = DateTimeOffset.FromUnixTimeSeconds((long)double.Parse(unixTimeStamp, System.Globalization.CultureInfo.InvariantCulture));
            return toLocalTime ? dateTime.LocalDateTime : dateTime.UtcDateTime;
        }

        /// <summary>
        /// Returns the shipping discount profile with the given ID, or null.
        /// </summary>
        public static DiscountProfileType GetDiscountProfile(string profileID, List<DiscountProfileType> profiles)
        {
            return profiles?.FirstOrDefault(x => x.DiscountProfileID == profileID);
        }

        /// <summary>
        /// Turns an eBay picture URL into the URL of its largest size (s-l1600, or $_57 for the
        /// older form). Other URLs are returned unchanged.
        /// </summary>
        public static string EnlargeEbayImageURL(string url)
        {
            if (string.IsNullOrEmpty(url) || !url.Contains("ebayimg.com"))
            {
                return url;
            }

            url = Regex.Replace(url, @"s-l\d+\.", "s-l1600.");
            return Regex.Replace(url, @"\$_\d+\.", "$$_57.");
        }

        /// <summary>
        /// Drafts and queued items are local; the Sync states live on the server; every other
        /// status has no fixed source.
        /// </summary>
        public static ItemSourceCodeType ConvertItemStatusToSource(ItemStatusCodeType status)
        {
            switch (status)
            {
                case ItemStatusCodeType.Draft:
                case ItemStatusCodeType.Queue:
                    return ItemSourceCodeType.Local;
                case ItemStatusCodeType.SyncDraft:
                case ItemStatusCodeType.SyncQueue:
                case ItemStatusCodeType.SyncScheduled:
                    return ItemSourceCodeType.Sync;
                default:
                    return ItemSourceCodeType.None;
            }
        }

        /// <summary>
        /// Kept apart so that the methods above name no WPF type.
        /// </summary>
        private static void ReportError(Exception exception)
        {
            App.CaptureException(exception);
        }

        #endregion
    }
}
