// Stand-in for UnityEngine.Social: no platform sign-in service; achievements are plain local objects.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static IAchievement CreateAchievement() => new Achievement();

        private class Achievement : IAchievement
        {
            public string id { get; set; }
        }
    }
}
