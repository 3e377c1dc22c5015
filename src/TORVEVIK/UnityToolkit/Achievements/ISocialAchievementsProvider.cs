using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    public abstract class ISocialAchievementsProvider : MonoBehaviour
    {
        public abstract void Load(System.Action onLoaded);
        public abstract void ReportAchievement(string id, double progress);
    }
}
