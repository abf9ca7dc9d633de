/*
 * Holds one vehicle entry in the UK layout: make, model, variant, type, year, engine and body
 * style. It can be built from a string dictionary or from name/value lists, and
 * ConvertToNameValueList writes it back under the same seven names. Several names differ from the
 * property names: Make is read from "Car Make", Type from "Cars Type" and Year from "Cars Year".
 * Only the first value of each list survives a round trip. KType and KBA from the base class are
 * not read or written.
 */
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models.Ebay
{
    public class VehiclePartUKType : VehiclePartType
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
        public string Variant { get; set; }
        public string Year { get; set; }
        public string Engine { get; set; }
        public string BodyStyle { get; set; }

        public VehiclePartUKType()
        { }

        /// <summary>
        /// Keys must match exactly, case included; "Make" or "Year" on their own are ignored here,
        /// so a US-style dictionary leaves Make, Type and Year null. Unknown keys are skipped.
        /// </summary>
        public VehiclePartUKType(Dictionary<string, string> dict)
        {
            if (dict == null)
                return;

            foreach (var key in dict.Keys)
            {
                switch (key)
                {
                    case "Car Make":
                        this.Make = dict[key];
                        break;

                    case "Model":
                        this.Model = dict[key];
                        break;

                    case "Variant":
                        this.Variant = dict[key];
                        break;

                    case "Cars Type":
                        this.Type = dict[key];
                        break;

                    case "Cars Year":
                        this.Year = dict[key];
                        break;

                    case "Engine":
                        this.Engine = dict[key];
                        break;

                    case "BodyStyle":
                        this.BodyStyle = dict[key];
                        break;
                }
            }
        }

        /// <summary>
        /// Each matching entry sets its property from only the first of its values; a null or empty
        /// value list gives null, and a repeated name lets the later entry overwrite the earlier
        /// one.
        /// </summary>
        public VehiclePartUKType(List<NameValueListType> nvs)
        {
            if (nvs == null)
                return;

            foreach (var nv in nvs)
            {
                switch (nv.Name)
                {
                    case "Car Make":
                        this.Make = nv.Value?.FirstOrDefault();
                        break;

                    case "Model":
                        this.Model = nv.Value?.FirstOrDefault();
                        break;

                    case "Variant":
                        this.Variant = nv.Value?.FirstOrDefault();
                        break;

                    case "Cars Type":
                        this.Type = nv.Value?.FirstOrDefault();
                        break;

                    case "Cars Year":
                        this.Year = nv.Value?.FirstOrDefault();
                        break;

                    case "Engine":
                        this.Engine = nv.Value?.FirstOrDefault();
                        break;

                    case "BodyStyle":
                        this.BodyStyle = nv.Value?.FirstOrDefault();
                        break;
                }
            }
        }

        /// <summary>
        /// Always returns all seven entries in this fixed order, nulls included, under the same
        /// names the constructors read, so "Car Make" rather than "Make".
        /// </summary>
        public override List<NameValueListType> ConvertToNameValueList()
        {
            return new List<NameValueListType>()
            {
            new NameValueListType("Car Make", this.Make),
            new NameValueListType("Model", this.Model),
            new NameValueListType("Variant", this.Variant),
            new NameValueListType("Cars Type", this.Type),
            new NameValueListType("Cars Year", this.Year),
            new NameValueListType ("Engine", this.Engine),
            new NameValueListType ("BodyStyle", this.BodyStyle),
            };
        }
    }
}
