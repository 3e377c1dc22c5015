/*
 * Asset holding the achievement definitions that the controller scans by condition type and id.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TORVEVIK.UnityToolkit.Achievements
{
    public class AchievementsDef<AchievementDefType, ConditionType> : ScriptableObject
        where AchievementDefType : AchievementDef<ConditionType>
        where ConditionType : struct
    {
        public List<AchievementDefType> achievements;
    }
}
