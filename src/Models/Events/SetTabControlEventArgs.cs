/*
 * Event data carrying the index of the tab to select.
 */
using System;

namespace rensatro.Models.Events
{
    public class SetTabControlEventArgs : EventArgs
    {
        public int SelectionIndex { get; set; }
    }
}
