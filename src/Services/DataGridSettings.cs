using System;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the item grids.
    /// </summary>
    [Serializable]
    public class DataGridSettings
    {
        #region Properties

        /// <summary>
        /// What a double click on a queued item does.
        /// </summary>
        public GridDoubleClickActionCodeType DraftDoubleClickAction { get; set; } = GridDoubleClickActionCodeType.ReviseItem;

        #endregion
    }
}
