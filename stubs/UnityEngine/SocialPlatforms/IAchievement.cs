// Stand-in for UnityEngine.SocialPlatforms.IAchievement: a platform achievement handle.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
    }
}
