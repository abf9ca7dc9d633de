/*
 * Describes an offer: buyer, timestamps, status and type codes, a revision string, and the same
 * OfferDuration and OfferedItem shapes used by CreateOffersRequest.
 */
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    public class Offer
    {
        public bool AllowCounterOffer { get; set; }
        public User Buyer { get; set; }
        public DateTime CreationDate { get; set; }
        public string InitiatedBy { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string Message { get; set; }
        public TimeDuration OfferDuration { get; set; }
        public List<OfferedItem> OfferedItems { get; set; }
        public string OfferId { get; set; }
        public OfferStatusCode OfferStatus { get; set; }
        public OfferTypeCode OfferType { get; set; }
        public string Revision { get; set; }
    }

    public class User
    {
        /// <summary>
        /// Only a masked username is kept for the buyer.
        /// </summary>
        public string MaskedUsername { get; set; }
    }
}
