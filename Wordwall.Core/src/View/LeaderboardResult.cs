/*
 * Data shapes for a leaderboard: one entry per player with a name, four result texts and three
 * rank numbers, plus a set of headings with the entries.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.View
{
    public class LeaderboardResult
    {
        public LeaderboardResult()
        {
            // Text fields start empty rather than null; Player stays null and the ranks zero until
            // set.
            Name = Result1 = Result2 = Result3 = Result4 = String.Empty;
        }
        public Player Player { get; set; }
        public int Id { get; set; }
        public String Name { get; set; }
        public String Result1 { get; set; }
        public String Result2 { get; set; }
        public String Result3 { get; set; }
        public String Result4 { get; set; }
        public int PrimaryRank { get; set; }
        public int SecondaryRank { get; set; }
        public int TertiaryRank { get; set; }
    }

    public class LeaderboardResults
    {
        public String[] Headings { get; set; }
        public List<LeaderboardResult> PlayerResults { get; set; }
    }
}
