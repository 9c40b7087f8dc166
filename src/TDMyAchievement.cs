/*
 * Row class for TDMyAchievementTable; an empty list cell throws, because int.Parse then gets an
 * empty string.
 */
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class TDMyAchievement
    {
        public int topLevel;
        public List<int> RequirementList;
        public List<int> RewardList;
    }
}
