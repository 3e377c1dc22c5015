// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer colour overrides, kept by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default(Color);
    }
}
