// Stand-in for Unity's Gizmos (engine not available here): editor drawing, so nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Drawing calls: the editor view does not exist here.
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
