using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    /// <summary>
    /// Represents all saved data relative to achievements
    /// </summary>
    [Serializable]
    public class AchievementsData
    {
        public List<AchievementState> states = new List<AchievementState>();
    }

    /// <summary>
    /// Represents an achievement state.
    /// </summary>
    [Serializable]
    public class AchievementState
    {
        public string id;
        public int progress;
    }
}
