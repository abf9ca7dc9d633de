/*
 * Holds one vehicle entry in the DE layout: make, model, type, platform, production period and
 * engine. It can be built from a string dictionary or from name/value lists.
 * ConvertToNameValueList writes the fields back out under the same six names, so they survive a
 * round trip, but only the first value of each list is kept. KType and KBA from the base class are
 * neither read nor written here.
 */
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Models.Ebay
{
    public class VehiclePartDEType : VehiclePartType
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
        public string Platform { get; set; }
        public string ProductionPeriod { get; set; }
        public string Engine { get; set; }

        public VehiclePartDEType()
        { }

        /// <summary>
        /// Keys must match exactly, case included; unknown keys are ignored and a missing key
        /// leaves its property null. The dictionary key is "Production Period" with a space, while
        /// the property name has none.
        /// </summary>
        public VehiclePartDEType(Dictionary<string, string> dict)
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

                    case "Platform":
                        this.Platform = dict[key];
                        break;

                    case "Type":
                        this.Type = dict[key];
                        break;

                    case "Production Period":
                        this.ProductionPeriod = dict[key];
                        break;

                    case "Engine":
                        this.Engine = dict[key];
                        break;
                }
            }
        }

        /// <summary>
        /// Each matching entry sets its property from only the first of its values; a null or empty
        /// value list gives null. If a name appears twice, the later entry wins because the loop
        /// overwrites the earlier value.
        /// </summary>
        public VehiclePartDEType(List<NameValueListType> nvs)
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

                    case "Platform":
                        this.Platform = nv.Value?.FirstOrDefault();
                        break;

                    case "Type":
                        this.Type = nv.Value?.FirstOrDefault();
                        break;

                    case "Production Period":
                        this.ProductionPeriod = nv.Value?.FirstOrDefault();
                        break;

                    case "Engine":
                        this.Engine = nv.Value?.FirstOrDefault();
                        break;
                }
            }
        }

        /// <summary>
        /// Always returns all six entries in this fixed order, including those whose property is
        /// null, using the same names the constructors read.
        /// </summary>
        public override List<NameValueListType> ConvertToNameValueList()
        {
            return new List<NameValueListType>()
            {
                new NameValueListType("Make", this.Make),
                new NameValueListType("Model", this.Model),
                new NameValueListType("Platform", this.Platform),
                new NameValueListType("Type", this.Type),
                new NameValueListType("Production Period", this.ProductionPeriod),
                new NameValueListType("Engine", this.Engine)
            };
        }
    }
}
