using System.Collections.Generic;

namespace rensatro.Models
{
    /// <summary>
    /// An error reported by the back-end (or by eBay through it). ErrorMessage is the text shown to
    /// the user; Messages holds every message when there are several.
    /// </summary>
    public class RensatroErrorType
    {
        #region Properties

        public string ErrorMessage { get; set; }

        public List<string> Messages { get; set; }

        #endregion
    }
}
