using System;

namespace SELBENOR.Utilities
{    
    public class StringUtil
    {
        /// <summary>
        /// Verify if two strings are the same.
        /// </summary>        
        /// <param name="string1">The first string.</param>
        /// <param name="string2">The second string,</param>
        /// <returns>True if they are the same.</returns>
        public static bool SameStrings(string string1, string string2)
        {
            return String.Compare(string1, string2, StringComparison.InvariantCultureIgnoreCase) == 0;
        }
    }
}
