/*
 * Declares an empty serializable class that carries no data.
 */
using System;

namespace rensatro.Models.Ebay
{
    [System.SerializableAttribute()]
    public class FeedbackInfoType
    {
    }
}
