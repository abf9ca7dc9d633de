/*
 * Holds one vehicle entry in the US layout: make, model, year, trim and engine. It can be built
 * from a string dictionary or from name/value lists, and ConvertToNameValueList writes it back
 * under the same five names, which match the property names. Only the first value of each list
 * survives a round trip, and KType and KBA from the base class are not included.
 */
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models.Ebay
{
    public class VehiclePartUSType : VehiclePartType
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public string Year { get; set; }
        public string Trim { get; set; }
        public string Engine { get; set; }

        public VehiclePartUSType()
        { }

        /// <summary>
        /// Keys must match exactly, case included; unknown keys are skipped and any missing key
        /// leaves its property null.
        /// </summary>
        public VehiclePartUSType(Dictionary<string, string> dict)
        {
            if (dict == null)
                return;

            foreach (var key in dict.Keys)
            {
                switch (key)
                {
                    case "Make":
                        this.Make = dict[key];
                        break;

                    case "Model":
                        this.Model = dict[key];
                        break;

                    case "Year":
                        this.Year = dict[key];
                        break;

                    case "Trim":
                        this.Trim = dict[key];
                        break;

                    case "Engine":
                        this.Engine = dict[key];
                        break;
                }
            }
        }

        /// <summary>
        /// Each matching entry takes only the first of its values; a null or empty value list gives
        /// null, and a repeated name lets the later entry win.
        /// </summary>
        public VehiclePartUSType(List<NameValueListType> nvs)
        {
            if (nvs == null)
                return;

            foreach (var nv in nvs)
            {
                switch (nv.Name)
                {
                    case "Make":
                        this.Make = nv.Value?.FirstOrDefault();
                        break;

                    case "Model":
                        this.Model = nv.Value?.FirstOrDefault();
                        break;

                    case "Year":
                        this.Year = nv.Value?.FirstOrDefault();
                        break;

                    case "Trim":
                        this.Trim = nv.Value?.FirstOrDefault();
                        break;

                    case "Engine":
                        this.Engine = nv.Value?.FirstOrDefault();
                        break;
                }
            }
        }

        /// <summary>
        /// Always returns all five entries in this fixed order, including those whose property is
        /// null.
        /// </summary>
        public override List<NameValueListType> ConvertToNameValueList()
        {
            return new List<NameValueListType>()
            {
                new NameValueListType("Make", this.Make),
                new NameValueListType("Model", this.Model),
                new NameValueListType("Year", this.Year),
                new NameValueListType("Trim", this.Trim),
                new NameValueListType("Engine", this.Engine)
            };
        }
    }
}
