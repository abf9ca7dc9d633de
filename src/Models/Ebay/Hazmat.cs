/*
 * Serializable hazardous-material data: a component, a signal word, and pictograms and statements,
 * each wrapped in a class holding a string list; RegulatoryType's ProductSafetyType reuses both
 * wrappers.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class Hazmat
    {
        public string Component { get; set; }
        public Pictograms Pictograms { get; set; }
        public string SignalWord { get; set; }
        public Statements Statements { get; set; }
    }

    [Serializable]
    public class Pictograms
    {
        public List<string> Pictogram { get; set; }
    }

    [Serializable]
    public class Statements
    {
        public List<string> Statement { get; set; }
    }
}
