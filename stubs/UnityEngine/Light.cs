// Stand-in for UnityEngine.Light: lights nothing; only its transform is read.
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
