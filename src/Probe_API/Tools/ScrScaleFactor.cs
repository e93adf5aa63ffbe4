using System.Windows.Forms;

namespace Probe_API.Tools
{
    /// <summary>
    /// How much bigger or smaller the screen is than the screen the forms were laid out for.
    /// </summary>
    public static class ScrScaleFactor
    {
        public enum EnumResCtrl
        {
            LEFT_X_SCALING,
            TOP_Y_SCALING
        }

        /// <summary>
        /// The forms were designed on a 1920 x 1080 screen (MainActivity2 is 1444 x 845 there,
        /// with room for the title bar and the task bar).
        /// </summary>
        private const float DESIGN_SCREEN_WIDTH = 1920f;
        private const float DESIGN_SCREEN_HEIGHT = 1080f;

        /// <summary>
        /// The primary screen's width (LEFT_X_SCALING) or height (TOP_Y_SCALING) divided by the
        /// design screen's.
        /// </summary>
        public static float GetScrResFactor(EnumResCtrl item)
        {
            if (item == EnumResCtrl.LEFT_X_SCALING)
            {
                return Screen.PrimaryScreen.Bounds.Width / DESIGN_SCREEN_WIDTH;
            }
            return Screen.PrimaryScreen.Bounds.Height / DESIGN_SCREEN_HEIGHT;
        }
    }
}
