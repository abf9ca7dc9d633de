/*
 * Event data to show or hide a full-screen message, with an optional sub-message.
 */
using System;

namespace rensatro.Models.Events
{
    public class SetFullScreenMessageEventArgs : EventArgs
    {
        public bool Visible { get; set; }
        public string Message { get; set; }
        public string SubMessage { get; set; }
    }
}
