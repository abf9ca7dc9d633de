/*
 * Value content kinds; Integer is 0 and the default value, then Numeric 1 and String 2.
 */
using System;

namespace rensatro.Models.Helper
{
    public enum ContentTypeCodeType
    {
        Integer,
        Numeric,
        String
    }

}
