// Stand-in for Unity's Behaviour (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Unity's Behaviour also offers isActiveAndEnabled, which this stub does not have; only
    /// enabled is here.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                PlayerLoop.OnEnabledChanged(this);
            }
        }
    }
}
