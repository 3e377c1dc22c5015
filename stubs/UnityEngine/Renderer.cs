// Stand-in for UnityEngine.Renderer: draws nothing; keeps a copy of the property block set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.colors = new Dictionary<string, Color>(colors);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            colors = new Dictionary<string, Color>(properties.colors);
        }
    }
}
