using System.Windows.Forms;

namespace Probe_API.Utils
{
    /// <summary>
    /// Holds the mouse while the program is busy: between Start and Stop every mouse message of
    /// this application (client and non-client area) but the button releases is dropped before it
    /// reaches a window, so a press made before Start still ends.
    /// </summary>
    public static class MouseHook
    {
        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCXBUTTONDBLCLK = 0x00AD;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;
        // WM_NCLBUTTONUP, WM_NCRBUTTONUP, WM_NCMBUTTONUP, WM_NCXBUTTONUP and their client-area kin.
        private static readonly int[] buttonUps = { 0x00A2, 0x00A5, 0x00A8, 0x00AC, 0x0202, 0x0205, 0x0208, 0x020C };

        private class MouseFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                return System.Array.IndexOf(buttonUps, m.Msg) < 0 && ((m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST)
                    || (m.Msg >= WM_NCMOUSEMOVE && m.Msg <= WM_NCXBUTTONDBLCLK));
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
