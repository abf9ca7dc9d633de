/*
 * Serializable picture settings: gallery type, photo display mode, picture source, and PictureURL
 * and ExternalPictureURL string lists.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    [Serializable]
    public class PictureDetailsType
    {
        public PictureDetailsType()
        {
            // Defaults PhotoDisplay to SuperSize rather than the enum's default value; both URL
            // lists remain null.
            PhotoDisplay = PhotoDisplayCodeType.SuperSize;
        }

        public GalleryTypeCodeType GalleryType { get; set; }

        public PhotoDisplayCodeType PhotoDisplay { get; set; }

        public List<string> PictureURL { get; set; }
        public PictureSourceCodeType PictureSource { get; set; }

        public List<string> ExternalPictureURL { get; set; }
    }
}
