// Stand-in for Unity's UnityEngine.Video namespace (engine not available here): the game imports it but uses none of its types.
namespace UnityEngine.Video
{
    internal static class NamespaceMarker
    {
    }
}
