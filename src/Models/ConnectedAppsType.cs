using rensatro.Models.Shippinglabel;
using System;

namespace rensatro.Models
{
    /// <summary>
    /// The apps the user has connected, and the data each app keeps.
    /// </summary>
    [Serializable]
    public class ConnectedAppsType
    {
        public ConnectedAppsType()
        {
            ShippinglabelDetails = new ShippinglabelDetailsType();
        }

        public bool Shippinglabel { get; set; }
        public ShippinglabelDetailsType ShippinglabelDetails { get; set; }
    }
}
