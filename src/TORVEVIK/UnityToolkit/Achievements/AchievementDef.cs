using System;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    /// <summary>
    /// Represents an achievements, linked to an event type conditionning the achievement.
    /// </summary>
    [Serializable]
    public class AchievementDef<ConditionType> where ConditionType : struct
    {
        public string id;
        public string platformId;
        public ConditionType conditionType;
        public int targetCount;
    }
}
