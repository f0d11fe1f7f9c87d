using System;

namespace Doodle
{
    /// <summary>
    /// How a window is shown and hidden: what happens to the other windows when it shows, its kind,
    /// its background collider and whether it is destroyed once hidden.
    /// </summary>
    [Serializable]
    public class WindowCoreData
    {
        public UIWindowShowMode showMode = UIWindowShowMode.DoNothing;
        public UIWindowType windowType = UIWindowType.Normal;
        public UIWindowColliderMode colliderMode = UIWindowColliderMode.None;
        public bool destroyAfterHide = false;
    }
}
