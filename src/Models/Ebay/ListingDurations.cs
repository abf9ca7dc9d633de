using System;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// A site default listing duration set. Nothing reads its content, so it has no members and
    /// any content under its element is not kept.
    /// </summary>
    [Serializable]
    public class ListingDurations
    {

    }
}
