// Stand-in for Unity's UnityEngine.UI namespace (engine not available here): the game imports it but uses none of its types.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}
