// Stand-in for Unity's TrailRenderer (engine not available here): keeps its settings; draws nothing.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        [SerializeField] private float m_Time = 5f;
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;
        [SerializeField] private bool m_Emitting = true;
        [SerializeField] private bool m_Autodestruct;
        [SerializeField] private float m_MinVertexDistance = 0.1f;

        public int clearCount { get; private set; }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
        public bool emitting { get { return m_Emitting; } set { m_Emitting = value; } }
        public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
        public float minVertexDistance { get { return m_MinVertexDistance; } set { m_MinVertexDistance = value; } }

        /// <summary>
        /// Unity's Clear removes all points of the trail; here it only counts calls.
        /// </summary>
        public void Clear()
        {
            clearCount++;
        }
    }
}
