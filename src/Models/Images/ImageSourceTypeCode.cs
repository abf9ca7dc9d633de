/*
 * Two image source forms; String is 0 and the default value, and Binary is 1.
 */
using System;

namespace rensatro.Models.Images
{
    public enum ImageSourceTypeCode
    {
        String,
        Binary
    }

}
