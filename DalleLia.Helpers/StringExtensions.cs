/*
 * Parses a string into a nullable int, with null or empty text meaning no value.
 */
using System;

namespace DalleLia.Helpers
{
    public static class StringExtensions
    {
         public static int? ToNullableInt(this string str)
        {
            if (string.IsNullOrEmpty(str)) return null;

            int myInt = 0;
            if (int.TryParse(str, out myInt))
            {
                return myInt;
            }
            else
            {
                // Other text that does not parse, including whitespace only, throws instead of
                // returning null.
                throw new Exception("Is not a number");
            }
       }
    }
}
