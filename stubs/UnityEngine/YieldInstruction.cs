// Stand-in for UnityEngine.YieldInstruction: what a coroutine yields to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
