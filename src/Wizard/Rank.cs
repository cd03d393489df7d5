/*
 * Builds a rank record from a string row read in order: rank_id parsed as an integer, then
 * rank_name and rank_path.
 */
using System;

namespace Wizard
{
    public class Rank
    {
        public int rank_id;
        public string rank_name;
        public string rank_path;

        private int index = 0;

        public Rank(String[] columns)
        {
            rank_id = Int32.Parse(columns[index++]);
            rank_name = columns[index++];
            rank_path = columns[index++];
        }
    }
}
