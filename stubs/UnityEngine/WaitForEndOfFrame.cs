// Stand-in for UnityEngine.WaitForEndOfFrame: resumes after the frame's rendering.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
