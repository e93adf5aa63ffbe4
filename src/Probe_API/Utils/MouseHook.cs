using System.Windows.Forms;

namespace Probe_API.Utils
{
    /// <summary>
    /// Holds the mouse while the program is busy: between Start and Stop every mouse message of
    /// this application (client and non-client area) is dropped before it reaches a window.
    /// </summary>
    public static class MouseHook
    {
        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCXBUTTONDBLCLK = 0x00AD;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;

        private class MouseFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                return (m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST)
                    || (m.Msg >= WM_NCMOUSEMOVE && m.Msg <= WM_NCXBUTTONDBLCLK);
            }
        }

        private static readonly MouseFilter filter = new MouseFilter();
        private static bool isStarted = false;

        public static void Start()
        {
            if (!isStarted)
            {
                Application.AddMessageFilter(filter);
                isStarted = true;
            }
        }

        /// <summary>
        /// Lets the mouse through again; does nothing when not started.
        /// </summary>
        public static void Stop()
        {
            if (isStarted)
            {
                Application.RemoveMessageFilter(filter);
                isStarted = false;
            }
        }
    }
}
