/*
 * Serializable measurement: a double value with a unit string and a measurement-system enum.
 */
using rensatro.Models.Ebay.Trading;
using System;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class MeasureType
    {
        public string Unit { get; set; }

        public MeasurementSystemCodeType MeasurementSystem { get; set; }

        public double Value { get; set; }
    }
}
