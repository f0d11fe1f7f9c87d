// Stand-in for a plugin namespace that the game only imports (library not available here).
namespace Libs
{
    internal static class NamespaceMarker
    {
    }
}
