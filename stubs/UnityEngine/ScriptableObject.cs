// Stand-in for UnityEngine.ScriptableObject: a data object outside the scene.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T instance = new T();
            ObjectCloner.InitSerializedFields(instance);
            return instance;
        }
    }
}
