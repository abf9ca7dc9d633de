/*
 * A serializable type with no members, so its instances carry no data.
 */
using System;

namespace rensatro.Models
{
    [Serializable]
    public class EbayUpdateDataHelperType
    {
    }
}
