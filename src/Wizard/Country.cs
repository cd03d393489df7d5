/*
 * Reads column 0 as the country id, trimmed; ++index moves -1 to 0 first.
 */
using System;

namespace Wizard
{
    public class Country
    {
        public string country_id;  // 国ID

        private int index = -1;
        public Country(string[] columns)
        {
            country_id = columns[++index].Trim();
        }
    }
}
