using System;
using System.Collections.Generic;

namespace rensatro.Models
{
    /// <summary>
    /// The back-end's answer to the client update check (/v2/updates/client).
    /// </summary>
    public class ClientUpdateType
    {
        #region Properties

        /// <summary>
        /// The newest client version; null when no update is available.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// When set, the update cannot be skipped.
        /// </summary>
        public bool Required { get; set; }

        public List<ClientChangelogType> Changelog { get; set; } = new List<ClientChangelogType>();

        public string X86Url { get; set; }

        public string X86SetupUrl { get; set; }

        public string X64Url { get; set; }

        public string X64SetupUrl { get; set; }

        public string ARM64Url { get; set; }

        public string ARM64SetupUrl { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Brings the version into the form the program shows ("1.4.2"): a leading "v" and
        /// surrounding blanks are dropped, and so is a fourth part of 0.
        /// </summary>
        public void CleanVersion()
        {
            if (string.IsNullOrWhiteSpace(Version))
            {
                return;
            }

            Version = Version.Trim().TrimStart('v', 'V');

            if (Version.Split('.').Length == 4 && Version.EndsWith(".0"))
            {
                Version = Version.Remove(Version.Length - 2);
            }
        }

        #endregion
    }
}
