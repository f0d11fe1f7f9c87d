using System.Collections.Generic;

namespace Doodle
{
    /// <summary>
    /// One step of window navigation: the Normal window that was shown and the windows it hid.
    /// UIManagerBase.GoPreWindow hides the window again and shows the hidden ones back.
    /// </summary>
    public class WindowNavigationData
    {
        public UIWindowBase targetWindow;
        public List<UIWindowBase> hiddenWindows = new List<UIWindowBase>();
    }
}
