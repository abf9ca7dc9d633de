/*
 * Serializable video references: a list of video ID strings and a local path.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class VideoDetailsType
    {
        public List<string> VideoID { get; set; }
        public string LocalPath { get; set; }
    }
}
