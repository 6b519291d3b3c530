// Stand-in for UnityEngine.LayerMask: the project's layer names with fixed indices.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "AI", "Map", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", ""
        };

        // -1 for a name that is not a layer, as Unity.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return System.Array.IndexOf(layerNames, layerName);
        }
    }
}
