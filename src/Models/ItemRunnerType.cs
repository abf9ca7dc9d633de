/*
 * Data model for an item runner, split into three parts. The first is an ID. The second is a
 * details part with creation and update times, item counts, a status and a kind. The third is a
 * config part naming the user, the account, a list of item IDs or an all-items flag, and a delay
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using static System.IO.File;

namespace rensatro.Models
{
    public class ItemRunnerType
    {
        public string ID { get; set; }
        public ItemRunnerDetailsType Details { get; set; }
        public ItemRunnerConfigType Config { get; set; }

        public ItemRunnerType()
        {
        }
    }

    public class ItemRunnerDetailsType
    {
        public DateTime Created { get; set; }
        public DateTime LastUpdate { get; set; }
        public int Items { get; set; }
        public int ManagedItems { get; set; }
        public RunnerStatusCodeType RunnerStatus { get; set; }
        public RunnerTypeCodeType RunnerType { get; set; }

        public ItemRunnerDetailsType()
        {
        }
    }

    public class ItemRunnerConfigType
    {
        public int UserID { get; set; }
        public int AccountID { get; set; }
        public List<string> ItemIds { get; set; }
        /// <summary>
        /// A separate flag stored beside ItemIds; nothing in this model checks one against the
        /// other.
        /// </summary>
        public bool AllItems { get; set; }
        public int DelayTimer { get; set; }

        public ItemRunnerConfigType()
        {
        }
    }
}
