/*
 * Event data carrying a window title and the chosen replace-value option.
 */
using rensatro.Models.Helper;
using System;

namespace rensatro.Models.Events
{
    public class ReplaceValueOptionsEventArgs : EventArgs
    {
        public string WindowTitle { get; set; }
        public ReplaceValueOptionsType ReplaceValueOption { get; set; }
    }
}
