/*
 * Checks whether a character, or every character of a string, lies in printable ASCII from 0x20
 * (space) through 0x7E (tilde); an empty string passes.
 */
using UnityEngine;


namespace Wizard
{
    public class Font
    {
        private const int MIN_TsukuAOldMin = 0x0020;
        private const int MAX_TsukuAOldMin = 0x007E;

        public static bool IsSupported_TsukuAOldMin(string str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                // Stops at the first character outside the range.
                if (!IsSupported_TsukuAOldMin(str[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsSupported_TsukuAOldMin(char ch)
        {
            int code = ch;
            return (MIN_TsukuAOldMin <= code && code <= MAX_TsukuAOldMin);
        }
    }
}
