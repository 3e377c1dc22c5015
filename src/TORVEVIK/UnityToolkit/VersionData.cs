/*
 * Holds a version string, and GetVersionLongName prefixes a v, so 1.0 gives v1.0.
 */
namespace TORVEVIK.UnityToolkit
{
    public class VersionData
    {
        public string version;

        public string GetVersionLongName()
        {
            return "v" + version;
        }
    }
}
