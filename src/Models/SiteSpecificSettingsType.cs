/*
 * Serializable class with no members, so an instance holds no data.
 */
using System;

namespace rensatro.Models
{
    [Serializable]
    public class SiteSpecificSettingsType
    {
    }
}
