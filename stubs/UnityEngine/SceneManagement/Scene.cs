// Stand-in for UnityEngine.SceneManagement.Scene: a scene known by name, valid once loaded.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool IsValid()
        {
            return name != null;
        }
    }
}
